/*
 * Represents one treasury payment request row and derives display strings from it, each with a
 * caption before the value. Año, Mes and Solicitud are strings, and the payee and bank details
 * come from the sol_ fields. Every derived property ends with a space.
 */
using System;

namespace DaldaZa.Models
{
    public class SolicitudTesoreria
    {
        public string Año { get; set; }
        public string Mes { get; set; }
        public string F_Pago { get; set; }
        public string Solicitud { get; set; }
        public string Concepto { get; set; }
        public string Fecha { get; set; }
        public string Moneda { get; set; }
        public string Nombre { get; set; }
        public string Letra { get; set; }
        public decimal? Valor { get; set; }
        public string Seccion { get; set; }

        public string sol_anombre { get; set; }
        public string sol_banco { get; set; }
        public string sol_cuenta { get; set; }
        public string sol_direcbanco { get; set; }
        public string sol_entregara { get; set; }
        public string sol_estado { get; set; }
        public string emp_codigo { get; set; }
        public string sol_usuautorizo { get; set; }
        public string sol_motivo { get; set; }
        public DateTime? sol_fecautsec { get; set; }
        public DateTime? sol_fsolentrega { get; set; }

        public string anio
        {
            get { return $"Año: {Año} "; }
        }
        public string mes
        {
            get { return $"Mes: {Mes} "; }
        }
        public string ST
        {
            // Builds the request key by joining year and month with Solicitud zero-padded to four
            // characters, e.g. Solicitud 37 ends in 0037. Longer values are kept whole, and a null
            // Solicitud throws NullReferenceException.
            get { return $"ST: {Año}{Mes}{Solicitud.PadLeft(4, '0')} "; }
        }
        public string t_Pago
        {
            get { return $"F_Pago: {F_Pago} "; }
        }
        
        public string valor_t
        {
            // Letra comes before the amount, which is formatted with N. A null Valor prints
            // nothing after Letra.
            get { return $"Valor: {Letra} {Valor:N} " ; }
        }
        public string anombrede
        {
            get { return $"A nombre de: {sol_anombre} "; }
        }
        public string fecha_st
        {
            get { return $"Fecha: {Fecha:d} "; }
        }
    }

}
