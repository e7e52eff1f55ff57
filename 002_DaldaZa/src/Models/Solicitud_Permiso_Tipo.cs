/*
 * Holds one leave or permission request for an employee, with its dates, hour strings, day and
 * hour counts, state and lunch details. It also builds label strings from these fields.
 */
using System;

namespace DaldaZa.Models
{
    public class Solicitud_Permiso_Tipo
    {
        public int idPermiso { get; set; }
        public int? codigoEmpleado { get; set; }
        public DateTime? fechaInicial { get; set; }
        public DateTime? fechaFinal { get; set; }
        public string EstadoLetra { get; set; }
        public int TipoSolicitud { get; set; }
        string _horaInicial;        
        /// <summary>
        /// The explicit backing fields behave like auto-properties, so no validation or conversion
        /// happens on set.
        /// </summary>
        public string horaInicial
        {
            set { _horaInicial = value; }
            get { return _horaInicial; }
        }
        string _horaFinal;
        public string horaFinal
        {
            set { _horaFinal = value; }
            get { return _horaFinal; }
        }
        public int NumeroDias { get; set; }
        /// <summary>
        /// NumeroHoras is a double, so Hora prints it with default formatting, e.g. 2.5 gives
        /// Horas: 2.5 under a culture that uses a dot.
        /// </summary>
        public double NumeroHoras { get; set; }
        public string estado { get; set; }
        public int? tipoPermiso { get; set; }
        public string observaciones { get; set; }
        public int? tipoFrecuencia { get; set; }
        public string horaAlmuerzo { get; set; }
        public double? tiempoAlmuerzo { get; set; }
        public string CampoAdicional { get; set; }
        public string Dias
        { get
            { return $"Días: {NumeroDias} "; }
        }
        public string Hora
        {
            get
            { return $"Horas: {NumeroHoras}"; }
        }

        public string EstadoLetraCon
        {
            get
            { return $"Estado:{EstadoLetra}"; }
        }
        public string fechaIni
        { 
            // Returns the short date, a newline, then the hour text. fechaInicial must be set,
            // since .Value on null throws InvalidOperationException.
            get { return $"{fechaInicial.Value:d} \n{horaInicial}"; }
        }
        public string fechaFin
        {
            get { return $"{fechaFinal.Value:d} \n{horaFinal}"; }
        }
    }

}
