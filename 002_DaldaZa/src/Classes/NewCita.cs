/*
 * Plain data holder whose values are all nullable or strings. An unset start, type or programada
 * flag stays null rather than taking a default.
 */
using System;

namespace DaldaZa.Classes
{
    public class NewCita
    {

        /// <summary>
        /// Fecha y Hora Inicio
        /// </summary>
        public Nullable<System.DateTime> inicio { get; set; }
        public Nullable<int> tipo { get; set; }
        public Nullable<bool> programada { get; set; }
        
        public Nullable<int> userID { get; set; }
        public string usuario { get; set; }
    }
}
