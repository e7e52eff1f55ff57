/*
 * Pairs a building code with its name, both text; no logic.
 */
namespace DaldaZa.Models
{
    public class Edificios
    {
        public string CodigoEdificio { get; set; }
        public string NombreEdificio { get; set; }
    }
}
