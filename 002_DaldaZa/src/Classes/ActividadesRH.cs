/*
 * Defines two plain data classes that hold values and have no behavior. The first groups the
 * fields of a request: an operation code, identifiers, start and end dates and times, day and hour
 * counts, lunch-time values and user details. The second groups a report with name, code, user and
 * location fields, a comment and an image.
 */
using System;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Net.Http.Headers;

namespace DaldaZa.Classes
{
    /// <summary>
    /// Every value-type property is Nullable, so any number, date or time can stay null instead of
    /// holding 0 or DateTime.MinValue.
    /// </summary>
    public class SolicitudRH
    {
        public string i_operacion { get; set; }
        public Nullable<int> i_actividad { get; set; }
        public Nullable<int> i_codigoEmpleado { get; set; }
        public Nullable<int> i_TipoPermiso { get; set; }
        public Nullable<System.DateTime> i_fechaInicial { get; set; }
        public Nullable<System.DateTime> i_fechaFinal { get; set; }
        public Nullable<int> i_numeroDias { get; set; }
        public string i_observaciones { get; set; }
        public Nullable<int> i_TipoFrecuencia { get; set; }
        public Nullable<int> i_userId { get; set; }
        public string i_userName { get; set; }
        public Nullable<decimal> i_numeroHoras { get; set; }
        public Nullable<System.DateTime> i_FechaDetalle { get; set; }
        public Nullable<int> i_idPermiso { get; set; }
        /// <summary>
        /// Times of day are TimeSpan values kept separate from the date fields, so a full start
        /// moment needs both i_fechaInicial and i_HoraInicial.
        /// </summary>
        public Nullable<TimeSpan> i_HoraInicial { get; set; }
        public Nullable<TimeSpan> i_HoraFinal { get; set; }
        public Nullable<int> i_TipoParentesco { get; set; }
        public Nullable<int> i_ubicacion { get; set; }
        public string i_estado { get; set; }
        public string i_correo { get; set; }
        public Nullable<int> i_opcion { get; set; }
        /// <summary>
        /// i_HoraAlmuerzo is a string while the related i_TiempoAlmuerzo and i_TotalTiempoAlmuerzo
        /// are decimals.
        /// </summary>
        public string i_HoraAlmuerzo { get; set; }
        public Nullable<decimal> i_TiempoAlmuerzo { get; set; }
        public Nullable<decimal> i_TotalTiempoAlmuerzo { get; set; }
        public string i_Password { get; set; }
        public Nullable<int> i_periodo { get; set; }
        public Nullable<int> i_Congoce { get; set; }
    }

    /// <summary>
    /// All fields are strings except ImageArray.
    /// </summary>
    public class SolReporteFallainternet
    {
        public string i_nombre { get; set; }
        public string i_codigo { get; set; }
        public string i_username { get; set; }
        public string i_edificio { get; set; }
        public string i_dormitorio { get; set; }
        public string i_ala { get; set; }
        public string i_cuarto { get; set; }
        public string i_txtComentario { get; set; }
        /// <summary>
        /// The image is carried twice, as the string i_image and as the raw bytes in ImageArray,
        /// and nothing here keeps the two in step.
        /// </summary>
        public string i_image { get; set; }
        public byte[] ImageArray { get; set; }

    }
}
