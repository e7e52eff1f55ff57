/*
 * Carries the same contribution fields as a summary row and turns each amount into display text,
 * plus one numeric total. The *Dec getters and SumTotal share one rule. Values at or below zero
 * return the literal "0.00", null falls through and formats as an empty string, and positive
 * values take the custom pattern. TotalSuma is the only member that yields a number rather than
 * text.
 */
using System;

namespace DaldaZa.Models
{
    /// <summary>
    /// Same amounts as AportacionesZalvotia, but formatted with the custom pattern " 0.00" instead of
    /// "{0:N}".
    /// </summary>
    public class AportacionesZalvotiaResumen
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
                if ((Empleado <= 0))
                {
                    return "0.00";
                }
                // For 1234.5 the pattern gives " 1234.50": a literal leading space, no group
                // separator, and two fixed decimals using the culture's decimal mark. The "0.00"
                // branch has no leading space, so the two cases differ by one character.
                return string.Format("{0: 0.00}", Empleado);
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
                return string.Format("{0: 0.00}", Escuela);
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
                return string.Format("{0: 0.00}", Dividendo);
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
                return string.Format("{0: 0.00}", Prestamo);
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
                return string.Format("{0: 0.00}", Farmacia);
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
                return string.Format("{0: 0.00}", Varios);
            }
        }
        public string TotalDec
        {
            get
            {
                if ((Total <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0: 0.00}", Total);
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
                return string.Format("{0: 0.00}", TreCato);
            }
        }
        public string SumTotal
        {
            get
            {
                // Reads TreCato, so the result matches TreCatoDec.
                if ((TreCato <= 0))
                {
                    return "0.00";
                }
                return string.Format("{0: 0.00}", TreCato);
            }
        }
        public double TotalSuma
        {
            get
            {
                // Starts from zero, so the result is just Total's value.
                double sumaTotal = 0;

                // Round-trips Total through text in the current culture: 350.75 becomes "350.75"
                // and parses back to 350.75. A null Total gives an empty string and double.Parse
                // throws FormatException, so this property needs Total set.
                sumaTotal = double.Parse(sumaTotal.ToString()) + double.Parse(Total.ToString());
                return sumaTotal;
            }
        }
    }
}
