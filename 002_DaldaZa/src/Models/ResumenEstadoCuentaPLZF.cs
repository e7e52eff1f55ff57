/*
 * Summarizes one account for an employee. The deposit amount, start and end dates and the rate are
 * nullable typed values, while saldo and interes stay as strings.
 */
using System;

namespace DaldaZa.Models
{
    public class ResumenEstadoCuentaPLZF
    {
        public int Cod_CuentaPlazoFijo { get; set; }
        public string Nombres { get; set; }
        public int Codigo_Empleado { get; set; }
        public string saldo { get; set; }
        public string codigo { get; set; }
        public string interes { get; set; }
        public decimal? Cantidad_Deposito { get; set; }
        public string Moneda { get; set; }
        public DateTime? Fecha_Inicio { get; set; }
        public DateTime? Fecha_Vencimineto { get; set; }
        public decimal? TasaInteres { get; set; }
    }
}
