/*
 * Plain data holder of string fields plus ImageArray, a byte buffer carried beside the i_urlImage
 * string.
 */
namespace DaldaZa.Classes
{
    public class SolicitudEdificios
    {
        public string i_codigoSalon { get; set; }
        public string i_descripcion { get; set; }
        public string i_urlImage { get; set; }
        public string i_usrname { get; set; }
        public string codigoSolicitante { get; set; }
        public byte[] ImageArray { get; set; }
    }
}
