/*
 * Plain record of two integer codes and two text fields, with no logic.
 */
namespace DaldaZa.Models
{
    public class AlasdormitoriosEstudiantes
    {
        public int Codigo { get; set; }
        public int CodigoDorm { get; set; }
        public string CodAla { get; set; }
        public string Nombre { get; set; }
    }
}
