/*
 * Holds one section's code and name as returned by the sections request.
 */
namespace DaldaZa.Models
{
    public class SeccionReqInv
    {
        public string CodSeccion { get; set; }

        public string SEC_NOMBRE { get; set; }
    }
}
