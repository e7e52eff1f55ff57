/*
 * Holds one contribution row of nullable amounts and turns each amount into display text. Every
 * *Dec getter, and SumTotal, applies the same two-way rule. A value at or below zero returns the
 * literal "0.00". Anything else goes through the "N" numeric format, which adds the culture's
 * group separators and two decimals. Amounts are decimal? except Dividendo and Total, which are
 * double?, and the format treats both alike.
 */
using System;

namespace DaldaZa.Models
{
    public class AportacionesZalvotia
    {
        public int Codigo { get; set; }
        public string Nombres { get; set; }
        public string Mes { get; set; }
        public int Quincena { get; set; }
        public int? Año { get; set; }
        public string Descripción { get; set; }
        public DateTime? IngresoZALVOTIA { get; set; }
        public decimal? Empleado { get; set; }
        public decimal? Escuela { get; set; }
        public double? Dividendo { get; set; }
        public decimal? Prestamo { get; set; }
        public decimal? Farmacia { get; set; }
        public decimal? Varios { get; set; }
        public decimal? TreCato { get; set; }
        public double? Total { get; set; }
        public string EmpleadoDec
        {
            get
            {
                // A lifted comparison with null is false, so a null Empleado skips this branch and
                // string.Format renders it as an empty string, not "0.00"; the other getters
                // behave the same.
                if ((Empleado <= 0))
                {
                    return "0.00";
                }
                // Only positive values reach here: 1234.5 becomes "1,234.50" under a culture with
                // comma grouping and a period decimal point.
                return string.Format("{0:N}", Empleado);
            }
        }
        public string EscuelaDec
        {
            get
            {
                if ((Escuela <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0:N}", Escuela);
            }
        }
        public string DividendoDec
        {
            get
            {
                if ((Dividendo <= 0))
                {
                    return "0.00";
                }
                // Dividendo is a double, yet the same pattern applies: 2.5 prints as "2.50".
                return string.Format("{0:N}", Dividendo);
            }
        }
        public string PrestamoDec
        {
            get
            {
                if ((Prestamo <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0:N}", Prestamo);
            }
        }
        public string FarmaciaDec
        {
            get
            {
                if ((Farmacia <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0:N}", Farmacia);
            }
        }
        public string VariosDec
        {
            get
            {
                if ((Varios <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0:N}", Varios);
            }
        }
        public string TotalDec
        {
            get
            {
                // Total is stored, not computed from the other amounts here; this only formats
                // what was set.
                if ((Total <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0:N}", Total);
            }
        }
        public string TreCatoDec
        {
            get
            {
                if ((TreCato <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0:N}", TreCato);
            }
        }
        public string SumTotal
        {
            get
            {
                // Reads TreCato, so this returns exactly the same text as TreCatoDec.
                if ((TreCato <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0:N}", TreCato);
            }
        }
        public string IngresoaZalvotia
        {
            get
            {
                // IngresoZALVOTIA must have a value, since .Value throws InvalidOperationException on
                // null. "{0:d}" is the culture's short date.
                return string.Format("Fecha de Ingreso a la ZALVOTIA {0:d}", IngresoZALVOTIA.Value);
            }
        }
    }
}
