/*
 * Summarizes one contributions account for an employee. The saldo and the other amount-like fields
 * are strings, not numbers, so no arithmetic is done on them here.
 */
namespace DaldaZa.Models
{
    public class ResumenAportaciones
    {
        public int Codigo_Cuenta { get; set; }
        public string Nombres { get; set; }
        public int Codigo_Empleado { get; set; }
        public string saldo { get; set; }
        public string codigo { get; set; }
        public string Estraordinaria { get; set; }
        public string Excedentes { get; set; }
        public string EAP { get; set; }
        public string Deduccion { get; set; }
    }
}
