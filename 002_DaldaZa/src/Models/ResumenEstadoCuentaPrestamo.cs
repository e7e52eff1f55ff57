/*
 * Summarizes one loan statement row for an employee. Balance, principal paid, interest, SSD and
 * total paid are all strings and would need parsing before any arithmetic.
 */
namespace DaldaZa.Models
{
    public class ResumenEstadoCuentaPrestamo
    {
        public int Cod_Prestamo { get; set; }
        public string Nombres { get; set; }
        public int Codigo_Empleado { get; set; }
        public string Saldo { get; set; }
        public string codigo { get; set; }
        public string AbonoCapital { get; set; }
        public string Interes { get; set; }
        public string SSD { get; set; }
        public string TotalPagado { get; set; }
    }
}
