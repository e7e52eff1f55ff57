/*
 * Carries one row of an employee list: numeric code, image path, name, surname and job title.
 */
using System;

namespace DaldaZa.Models
{
    public class ListaEmpleados
    {
        public Int32 Codigo { get; set; }
        public string ImagenUrl { get; set; }
        public string nombre { get; set; }
        public string Apellido { get; set; }
        public string puesto { get; set; }      
    }
}
