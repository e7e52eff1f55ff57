/*
 * Holds an integer Cita with an Empleado text; no logic.
 */
namespace DaldaZa.Models
{
    public class CitaActiva
    {
        public int Cita { get; set; }
        public string Empleado { get; set; }          
    }
}
