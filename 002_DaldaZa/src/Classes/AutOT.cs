/*
 * Plain data holder of string codes plus the nullable integers s_solicitud and i_otrabajo. It has
 * no behaviour, so callers fill and read every property directly.
 */
using System;

namespace DaldaZa.Classes
{
    public class AutOT
    {
        public string i_operacion { get; set; }
        public string i_year { get; set; }
        public Nullable<int> s_solicitud { get; set; }
        public Nullable<int> i_otrabajo { get; set; }
        public string i_mov_accion { get; set; }
        public string i_mov_detalle { get; set; }
        public string i_username { get; set; }
        public string i_Opcion { get; set; }
    }
}
