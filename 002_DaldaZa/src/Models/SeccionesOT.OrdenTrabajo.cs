/*
 * Pairs a section code with a section name, both stored as strings.
 */
namespace DaldaZa.Models
{
    public partial class SeccionesOT
    {
        public string Codigo { get; set; }
        public string seccion { get; set; }
    }
}
