/*
 * Plain data class with five string properties and one nullable int, Condicion, and no logic of
 * its own.
 */
namespace DaldaZa.Models
{
   public class IngresosAportacionesZalvotia
    {

        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string Empleado { get; set; }
        public string Nombres { get; set; }
        public int? Condicion { get; set; }
        public string Filtro { get; set; }


    }
}
