/*
 * Plain data holder of eight string properties. i_MesIni, i_MesFin and i_anio are strings as well,
 * so any numeric checks fall to callers.
 */
namespace DaldaZa.Classes
{
    public class SolicitudesInfo
    {
        public string username { get; set; }
        public string comentario { get; set; }
        public string TipoSolicitud { get; set; }
        public string Opcion { get; set; }
        public string i_MesIni { get; set; }
        public string i_MesFin { get; set; }
        public string i_anio { get; set; }
        public string i_seccion { get; set; }
    }
}
