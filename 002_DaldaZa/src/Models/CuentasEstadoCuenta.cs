/*
 * Plain account row with a nullable balance and dates; it keeps both a text Codigo and an integer
 * Codigo_Empleado, with no logic.
 */
using System;

namespace DaldaZa.Models
{
    public class CuentasEstadoCuenta
    {
        public int NumeroFila { get; set; }
        public string Producto { get; set; }
        public int NumCuenta { get; set; }
        public decimal? Saldo { get; set; }
        public DateTime? FechaApertura { get; set; }
        public DateTime? Fecha_UltAct { get; set; }
        public string Codigo { get; set; }
        public int Codigo_Empleado { get; set; }

    }
}
