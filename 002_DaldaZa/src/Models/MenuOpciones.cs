/*
 * Describes one menu entry: a numeric option code, display text, a logo reference and a string
 * code.
 */
namespace DaldaZa.Models
{
    public class MenuOpciones
    {
        public int Cod_Opcion { get; set; }
        public string DisplayName { get; set; }
        public string Logo { get; set; }
        public string Codigo { get; set; }
    }
}
