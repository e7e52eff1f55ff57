/*
 * Represents one inventory requisition with its fon, Sub, DIV, DEP and SEC codes, warehouse,
 * state, requester and totals, plus authorization, delivery and cancellation stamps. Read-only
 * properties turn selected fields into text with a caption before each value. Autorizar and Anular
 * are independent settable flags.
 */
using System;

namespace DaldaZa.Models
{
    public class SolicitudesReqInventario
    {
        public string fon_codigo { get; set; }
        public string Sub_codigo { get; set; }
        public string DIV_CODIGO { get; set; }
        public string DEP_CODIGO { get; set; }
        public string SEC_CODIGO { get; set; }
        public string Seccion { get; set; }
        public string req_correlativo { get; set; }
        /// <summary>
        /// bod_alterno and the request date are nullable. The authorization, delivery and
        /// cancellation dates are non-nullable DateTime, so they read as DateTime.MinValue until
        /// assigned.
        /// </summary>
        public int? bod_alterno { get; set; }
        public string bod_descripcion { get; set; }
        public string req_descripcion { get; set; }
        public DateTime? req_fechaSolicitud { get; set; }
        public string req_estado { get; set; }
        public string DescEstado { get; set; }
        public string emp_codigo { get; set; }
        public string Nombres { get; set; }
        public string req_tipo { get; set; }
        public string usu_codigo { get; set; }
        public double TotLps { get; set; }
        public double TotDollar { get; set; }
        public string usu_autoriza { get; set; }
        public DateTime req_fAutoriza { get; set; }
        public string usu_entrega { get; set; }
        public DateTime req_fEntrega { get; set; }
        public string emp_codigoRecibe { get; set; }
        public string cod_ordenTrabajo { get; set; }
        public string usu_anula { get; set; }
        public DateTime fecha_anula { get; set; }

        public string Solicitud
        {
            get { return $"Solicitud: {req_correlativo}"; }
        }
        public string Bodega
        {
            // A null bod_alterno yields Bodega: with an empty slot before the hyphen, followed by
            // the description.
            get { return $"Bodega: {bod_alterno} - {bod_descripcion}"; }
        }
        public string FechaSolicitud
        {
            // Format d on a null date prints nothing, leaving Fecha: alone.
            get { return $"Fecha: {req_fechaSolicitud:d}"; }
        }
        public string Estado
        {
            get { return $"Estado: {DescEstado}"; }
        }
        public string Tipo
        {
            get { return $"Tipo: {req_tipo}"; }
        }
        public string Descripcion
        {
            get { return $"Descripción: {req_descripcion}"; }
        }
        public string Lps
        {
            // TotLps and TotDollar are doubles shown with N, e.g. 1500 gives 1,500.00 under an
            // en-US culture.
            get { return $"Lps: {TotLps:N}"; }
        }
        public string Dlr
        {
            get { return $"$: {TotDollar:N}"; }
        }
        public bool Autorizar { get; set; }
        public bool Anular { get; set; }
    }
}
