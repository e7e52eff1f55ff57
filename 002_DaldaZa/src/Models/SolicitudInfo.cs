/*
 * Pairs a request id, held as a string, with its description.
 */
namespace DaldaZa.Models
{
    public class SolicitudInfo
    {
        public string Id_Solicitud { get; set; }
        public string Descripcion { get; set; }
    }
}
