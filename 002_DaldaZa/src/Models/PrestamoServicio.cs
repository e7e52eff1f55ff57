/*
 * Describes a loan service: code, name, nullable rate and a limit held as text.
 */
namespace DaldaZa.Models
{
    public class PrestamoServicio
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public decimal? Tasa { get; set; }
        public string Limite { get; set; }
    }
}
