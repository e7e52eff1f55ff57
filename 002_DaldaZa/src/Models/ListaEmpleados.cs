/*
 * Plain data class for one employee list entry as returned by the web API, holding five string
 * fields.
 */
namespace DaldaZa.Models
{
   public  class ListaEmpleados
    {

        public string Apellido { get; set; }
        public string Codigo { get; set; }
        public string ImagenUrl { get; set; }
        public string nombre { get; set; }
        public string puesto { get; set; }



    }
}
