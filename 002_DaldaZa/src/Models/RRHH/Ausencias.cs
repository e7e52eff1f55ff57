/*
 * Holds one absence record with a nullable date range, day and hour totals, year, reason and type.
 * It also gives short-date text for the two range ends.
 */
using System;

namespace DaldaZa.Models.RRHH
{
    public class Ausencias
    {
        public DateTime? REP_DESDE { get; set; }
        public DateTime? REP_HASTA { get; set; }
        public decimal? REP_DIAS { get; set; }
        public decimal? REP_HORAS { get; set; }
        public int? REP_ANIO { get; set; }
        public string REP_MOTIVO { get; set; }
        public string REP_TIPO { get; set; }

        /// <summary>
        /// Reads .Value, so a null REP_DESDE or REP_HASTA throws InvalidOperationException instead
        /// of producing empty text.
        /// </summary>
        public string FeDesde { get { return string.Format("{0:d}", REP_DESDE.Value); } }
        public string FeHasta { get { return string.Format("{0:d}", REP_HASTA.Value); } }
        public string Año { get { return string.Format("{0}", REP_ANIO); } }


    }
}
