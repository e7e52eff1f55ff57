/*
 * Holds one vacation summary per employee with nullable period bounds and day balances, and shows
 * the bounds as short dates.
 */
using System;

namespace DaldaZa.Models
{
    public class Vacaciones
    {
        public string Empresa { get; set; }
        public string Planilla { get; set; }
        public string TipoVac { get; set; }
        public int? Cod { get; set; }
        public string Nombre { get; set; }
        public DateTime? Desde { get; set; }
        public DateTime? Hasta { get; set; }
        public decimal? Calculadas { get; set; }
        public decimal? Gozadas { get; set; }
        public decimal? Disponibles { get; set; }
        public decimal? Causados { get; set; }
        public decimal? Pendientes { get; set; }

        /// <summary>
        /// Both read .Value, so a null Desde or Hasta throws InvalidOperationException when the
        /// text is requested.
        /// </summary>
        public string FeDesde { get { return string.Format("{0:d}", Desde.Value); }}
        public string FeHasta { get { return string.Format("{0:d}", Hasta.Value); } }
    }
}
