/*
 * Plain data holder of seven string properties, including i_year and i_mes, with no behaviour.
 */
namespace DaldaZa.Classes
{
    public class PostAsientoDiario
    {
        public string i_motivo { get; set; }
        public string i_year { get; set; }
        public string i_mes { get; set; }
        public string i_partida { get; set; }
        public string i_moneda { get; set; }
        public string s_usuario { get; set; }
        public string opcion { get; set; }
    }
}
