/*
 * Holds one row with nullable dates and times, text fields and a Xamarin.Forms Color, and builds
 * three display strings from them.
 */
using System;
using Xamarin.Forms;

namespace DaldaZa.Models
{
    public class ConsultaMed
    {
        public string Codigo { get; set; }
        public string Tipo { get; set; }
        public string cns_codigo { get; set; }
        public DateTime? Fecha { get; set; }
        public DateTime? FechaEntrada { get; set; }
        public DateTime? FechaSalida{ get; set; }
        public TimeSpan? HoraEntrada { get; set; }
        public TimeSpan? HoraSalida { get; set; }
        public string CodigoMEdico { get; set; }
        public string NombreMedico { get; set; }
        public string Estado { get; set; }
        public string EstadoFull { get; set; }
        public Color AlertColor { get; set; }

        public string fechaEnt {
            get
            {
                // Needs FechaEntrada set, because .Value on null throws InvalidOperationException;
                // fechaSal has the same requirement for FechaSalida.
                return string.Format("Entrada:{0:d}", FechaEntrada.Value);
            }
        }
        public string fechaSal {
            get
            {
                return string.Format("Salida:{0:d}", FechaSalida.Value);

            }
        }
        public string Medico {
            get
            {
                // Calling ToString on a null NombreMedico throws NullReferenceException, unlike
                // passing the null string straight to Format.
                return string.Format("{0}", NombreMedico.ToString());

            }
        }

    }
}
