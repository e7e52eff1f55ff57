/*
 * Holds one notification with its id, header, message and a color value, all as plain settable
 * properties.
 */
namespace DaldaZa.Models
{
    public class Notificaciones
    {

        public int Id_notificacion { set; get; }
        public string Encabezado { get; set; }
        public string Mensaje { get; set; }
        public string Color { get; set; }

    }
}
