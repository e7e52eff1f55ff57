/*
 * Holds one tracking step and formats its date.
 */
using System;

namespace DaldaZa.Models
{
    public class DetTrackingCompra
    {
        public string het_descripcion { get; set; }
        public string ord_comentarios { get; set; }
        public DateTime? ord_fHistorico { get; set; }
        public int dias { get; set; }

        public string fecha {
            get {
                // Blank for a null date or one equal to the date parsed from the literal, which
                // reads alike in day-first and month-first cultures.
                if(ord_fHistorico.HasValue && ord_fHistorico!=DateTime.Parse("1/1/1900"))
                {
                    return string.Format("{0:d}",ord_fHistorico.Value);
                }
                return string.Format("{0}","");
            } }
    }
}
