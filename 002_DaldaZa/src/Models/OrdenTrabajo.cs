/*
 * Represents one work order request row and adds read-only label properties that format selected
 * fields for display. The sol_ fields hold codes, state, and request and authorization dates. The
 * _t fields are string counterparts of the fondo through seccion fields. Each label adds a caption
 * before its value and a trailing space after it. Autorizar and Anular are plain flags with no tie
 * to the other fields.
 */
using System;

namespace DaldaZa.Models
{
    public class OrdenTrabajo
    {
        public string sol_year { get; set; }
        public int sol_solicitud { get; set; }
        public string sol_fondo { get; set; }
        public string sol_subfondo { get; set; }
        public string sol_area { get; set; }
        public string sol_centro { get; set; }
        public string sol_seccion { get; set; }
        public string sol_descripcion { get; set; }
        public string sol_estado { get; set; }
        public DateTime? sol_fsol { get; set; }
        public string sol_usol { get; set; }
        public DateTime? sol_faut { get; set; }
        public string sol_saut { get; set; }
        public string sol_fondo_t { get; set; }
        public string sol_subfondo_t { get; set; }
        public string sol_area_t { get; set; }
        public string sol_centro_t { get; set; }
        public string sol_seccion_t { get; set; }  
        public string sol_empleado { get; set; }
        public string Nombres { get; set; }
        public string sol_totrabajo { get; set; }
        public string DescTotrabajo { get; set; }
        public int bso_bien { get; set; }
        public string bien { get; set; }
        public string Matriz { get; set; }
        public string Seccion { get; set; }

        public string anio
        {
            get { return $"Año: {sol_year} "; }
        }
        public string Solicitud
        {
            get { return $"Solicitud: {sol_solicitud} "; }
        }
        public string solicitante
        {
            get { return $"Solicitante: {sol_empleado} {Nombres} "; }
        }
        public string SeccionOT
        {
            get { return $"Sección: {Seccion} "; }
        }
        public string FechaSoli
        {
            // sol_fsol is nullable, and when it is null the interpolation renders nothing, so the
            // result is Fecha: followed by two spaces.
            get { return $"Fecha: {sol_fsol:d} "; }
        }
        public string servicio
        {
            // Joins the five _t fields with hyphens. A null part leaves an empty slot, e.g. A,
            // null, C, D, E gives A--C-D-E.
            get { return $"Servicio: {sol_fondo_t}-{sol_subfondo_t}-{sol_area_t}-{sol_centro_t}-{sol_seccion_t} "; }
        }
        public bool Autorizar { get; set; }
        public bool Anular { get; set; }
    }
}
