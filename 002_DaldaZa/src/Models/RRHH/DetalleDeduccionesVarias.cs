/*
 * Holds one deduction line per payroll period with employee and employer amounts, and exposes
 * formatted text versions of its date and amounts.
 */
using System;

namespace DaldaZa.Models.RRHH
{
    public class DetalleDeduccionesVarias
    {
        public string tpl_codigo_visual { get; set; }
        public string ppl_codigo_planilla { get; set; }
        public short tdc_codigo { get; set; }
        public string tdc_descripcion { get; set; }
        public decimal dss_valor { get; set; }
        public decimal dss_valor_patronal { get; set; }
        public decimal? Total { get; set; }
        public string Moneda { get; set; }
        public DateTime ppl_fecha_fin { get; set; }
        public int? Anio { get; set; }
        public int? Mes { get; set; }

        public string Fefecha_fin
        {
            get { return $"{ppl_fecha_fin.Date:d}"; }
        }
        /// <summary>
        /// The N format gives grouped two-decimal text, e.g. 1234.5 becomes 1,234.50 under an en-US
        /// culture. A null Total leaves only the trailing space.
        /// </summary>
        public string Total_F
        {
            get { return $"{Total:N} "; }
        }
        public string dss_valor_patronal_F
        {
            get { return $"{dss_valor_patronal:N} "; }
        }
        public string dss_valor_F
        {
            get { return $"{dss_valor:N} "; }
        }

    }
}
