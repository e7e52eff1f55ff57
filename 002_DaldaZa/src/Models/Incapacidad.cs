/*
 * Plain record with non-nullable start and end dates, hour fields kept as text, and a
 * Xamarin.Forms Color; it has no logic.
 */
using System;
using Xamarin.Forms;

namespace DaldaZa.Models
{
    public class Incapacidad
    {
        public string exp_codigo { get; set; }
        public string cns_codigo { get; set; }
        public DateTime rep_fdesde { get; set; }
        public DateTime rep_fhasta { get; set; }
        public string rep_hdesde { get; set; }
        public string rep_hhasta { get; set; }
        public string rep_indicado_por_medico { get; set; }
        public Color AlertColor { get; set; }

    }
}
