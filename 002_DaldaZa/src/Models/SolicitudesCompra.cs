/*
 * Represents one purchase request row and exposes labels for year, month, SC code and amount, each
 * with a caption before the value.
 */
using System;

namespace DaldaZa.Models
{
    public class SolicitudesCompra
    {
        public string Año { get; set; }
        public string Mes { get; set; }
        /// <summary>
        /// Solicitud is a nullable int while Año, Mes and SC are strings, and none of the labels
        /// below reads Solicitud.
        /// </summary>
        public int? Solicitud { get; set; }
        public string Descripcion { get; set; }
        public string Moneda { get; set; }
        public decimal? Valor { get; set; }
        public string Seccion { get; set; }
        public string Nombre { get; set; }
        public DateTime? FIngreso { get; set; }
        public string Tipo { get; set; }
        public string SC { get; set; }
        public string pro_codigo { get; set; }
        public string pro_nombre { get; set; }
        public string i_modolst { get; set; }
        public string anio
        {
            get { return $"Año: {Año} "; }
        }
        public string mes
        {
            get { return $"Mes: {Mes} "; }
        }
        public string SoC
        {
            get { return $"SC: {SC} "; }
        }

        public string ValorF
        {
            // Moneda comes before Valor in N format. A null Valor leaves only the caption and the
            // currency.
            get
            { return $"Valor: {Moneda} {Valor:N} ";}
        }

    }
}
