/*
 * Plain data holder that mixes string fields with a nullable TimeSpan i_hora and a nullable
 * integer i_cantidadDispositivos. The i_feha and i_limiteTiempo values stay strings, so any
 * parsing falls to callers.
 */
using System;

namespace DaldaZa.Classes
{
    public class ServiciosRed
    {
        public string i_marcaTel { get; set; }
        public string i_modelo { get; set; }
        public string i_nombrePersona { get; set; }
        public string i_Desripcion { get; set; }
        public string i_feha { get; set; }
        public string i_limiteTiempo { get; set; }
        public Nullable<TimeSpan> i_hora { get; set; }
        public Nullable<int> i_cantidadDispositivos { get; set; }
        public string i_operacion { get; set; }
        public string Codigo { get; set; }
        public string username { get; set; }
    }
}
