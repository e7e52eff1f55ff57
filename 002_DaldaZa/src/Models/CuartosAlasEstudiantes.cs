/*
 * Pairs an integer room code with its text; no logic.
 */
namespace DaldaZa.Models
{
    public class CuartosAlasEstudiantes
    {
        public int CodCuarto { get; set; }
        public string Cuarto { get; set; }
    }
}
