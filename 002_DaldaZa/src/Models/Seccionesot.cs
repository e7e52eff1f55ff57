/*
 * Section code and name pair, declared partial so other declarations can add members.
 */
namespace DaldaZa.Models
{
    public partial class SeccionesOT
    {
        public string CodSeccion { get; set; }

        public string SEC_NOMBRE { get; set; }
    }
}
