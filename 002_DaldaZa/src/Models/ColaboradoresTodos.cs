/*
 * Pairs an integer employee code with a name; no logic.
 */
namespace DaldaZa.Models
{
    public class ColaboradoresTodos
    {
        public int codigoEmpleado { get; set; }
        public string Nombre { get; set; }
    }
}
