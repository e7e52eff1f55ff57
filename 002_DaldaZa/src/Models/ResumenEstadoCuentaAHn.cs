/*
 * Summarizes one account statement row for an employee. The account name, balance, earned interest
 * and total deduction are all carried as strings.
 */
namespace DaldaZa.Models
{
    public class ResumenEstadoCuentaAHn
    {
        public int Codigo_AporAHN { get; set; }
        public string Nombres { get; set; }
        public int Codigo_Empleado { get; set; }
        public string codigo { get; set; }
        public string NombreCuenta { get; set; }
        public string Saldo { get; set; }
        public string Intganado { get; set; }
        public string TotalDeduccion { get; set; }
    }
}
