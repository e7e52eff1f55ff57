/*
 * Holds one request-count summary: a title, a count, a color and an integer option code.
 */
namespace DaldaZa.Models
{
    public class NotificacionesSolicitudes
    {
        public string Titulo { get; set; }
        public int Cantidad { get; set; }
        public string Color { get; set; }
        public int opcion { get; set; }
    }
}
