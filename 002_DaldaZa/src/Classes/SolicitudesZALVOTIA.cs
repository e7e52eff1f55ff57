/*
 * Plain data holder whose numeric values are nullable: a decimal i_NuevaAportacion and integers
 * i_quincena, i_mes and i_anio. An unset value therefore stays null rather than zero.
 */
using System;

namespace DaldaZa.Classes
{
   public class SolicitudesZALVOTIA
    {
        public string i_operaion { get; set; }
        public string i_codigoEmpleado { get; set; }
        public Nullable<decimal> i_NuevaAportacion { get; set; }
        public string i_observacion { get; set; }
        public Nullable<int> i_quincena { get; set; }
        public Nullable<int> i_mes { get; set; }
        public Nullable<int> i_anio { get; set; }
        public string i_usuario { get; set; }
    }
}
