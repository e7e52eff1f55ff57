/*
 * Plain data holder with fourteen text fields and one nullable integer; it has no behaviour, so
 * nothing is parsed or validated here.
 */
using System;

namespace DaldaZa.Models
{
    public class AprobSolicitudCompra
    {
        public string i_operacion { get; set; }
        public string i_year { get; set; }
        public string i_mes { get; set; }
        public string i_fondo { get; set; }
        public string i_subfondo { get; set; }
        public string i_area { get; set; }
        public string i_centro { get; set; }
        public string i_seccion { get; set; }
        /// <summary>
        /// The only typed member; i_year, i_mes and i_fecha stay text like the rest.
        /// </summary>
        public Nullable<int> i_solicitud { get; set; }
        public string i_estado { get; set; }
        public string i_origen { get; set; }
        public string i_fecha { get; set; }
        public string s_empresa { get; set; }
        public string s_usuario { get; set; }
        public string i_mdeniega { get; set; }
    }
}
