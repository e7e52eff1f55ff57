/*
 * Plain data holder of eight string properties with no behaviour. Even i_year and i_mes are
 * strings, so callers format and parse them.
 */
namespace DaldaZa.Classes
{
    public class AutTesoreira
    {
        public string i_operacion { get; set; }
        public string i_autoriza { get; set; }
        public string i_year { get; set; }
        public string i_mes { get; set; }
        public string i_tiposol { get; set; }
        public string i_solicitud { get; set; }
        public string i_motivo { get; set; }
        public string i_usuario { get; set; }
    }
}
