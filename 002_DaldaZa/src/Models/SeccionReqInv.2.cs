/*
 * Pairs a section code with the section name held in SEC_NOMBRE.
 */
namespace DaldaZa.Models
{
    public class SeccionReqInv
    {
        public string CodSeccion { get; set; }
        public string SEC_NOMBRE { get; set; }
    }
}
