/*
 * Turns a nullable start date into a time-only display string.
 */
using System;

namespace DaldaZa.Models
{
    public class HorasDisponibles
    {
        public long? UniqueID { get; set; }
        public DateTime? FechaInicio { get; set; }
        public string HoraCita
        {
            get
            {
                // "T" is the culture's long time pattern; a null FechaInicio throws on .Value.
                return string.Format("{0:T}", FechaInicio.Value);
            }
        }

    }
}
