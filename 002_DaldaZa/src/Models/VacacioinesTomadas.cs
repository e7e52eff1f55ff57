/*
 * Holds one vacation balance or taken-period row per employee and payroll, and formats the period,
 * date range and day count as text.
 */
using System;

namespace DaldaZa.Models
{
    public class VacacioinesTomadas
    {
        public string Empresa { get; set; }
        public string planilla { get; set; }
        public string Periodo_Vacaciones { get; set; }
        public DateTime? Periodo_desde { get; set; }
        public DateTime? Periodo_hasta { get; set; }
        public int? Dias_periodo_anterior { get; set; }
        public int? Vacaciones_periodo_actual { get; set; }
        public int? Vacaciones_Calculadas { get; set; }
        /// <summary>
        /// Vacaciones_Tomadas is a float while Dias is decimal?, so combining the two needs an
        /// explicit conversion.
        /// </summary>
        public float? Vacaciones_Tomadas { get; set; }
        public int? Vacaciones_Pendientes { get; set; }
        public string Tipo_vacacion { get; set; }
        public int? rep_codemp { get; set; }
        public string rep_nomemp { get; set; }
        public string periodo { get; set; }
        public DateTime? rep_fecha_ingreso { get; set; }
        public DateTime? Desde { get; set; }
        public DateTime? Hasta { get; set; }
        public decimal? Dias { get; set; }
        public decimal? Antiguedad { get; set; }
        public string  Periodos
        {
            get
            { return $"{periodo} "; }
        }
        public string DesdeVac
        {
            // Returns the short date with a trailing space. A null Desde leaves just the space.
            get
            { return $"{Desde:d} "; }
        }

        public string HastaVac
        {
            get
            { return $"{Hasta:d} "; }
        }

        public string Dias2
        {
            // N gives two grouped decimals, e.g. 15 becomes 15.00, and a null Dias gives an empty
            // string.
            get
            { return $"{Dias:N}"; }
        }
    }
}
