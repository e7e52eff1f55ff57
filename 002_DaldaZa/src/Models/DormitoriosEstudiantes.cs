/*
 * Plain record of an integer code and four text fields, with no logic.
 */
namespace DaldaZa.Models
{
    public class DormitoriosEstudiantes
    {
        public int CodigoDorm { get; set; }
        public string EdificioDormitorio { get; set; }
        public string CodDormitorio { get; set; }
        public string Nombre { get; set; }
        public string Estado { get; set; }
    }
}
