/*
 * Plain record of three text fields for a building; no logic.
 */
namespace DaldaZa.Models
{
    public class EdificiosEstudiantes
    {
        public string CodigoEdificio { get; set; }
        public string CodigoTipoEdificio { get; set; }
        public string NombreEdificios { get; set; }

    }
}
