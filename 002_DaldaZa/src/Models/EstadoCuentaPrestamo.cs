/*
 * Holds one statement row with text amounts and notifies listeners when IsVisible changes. Monto,
 * Color and Imagen all read OtrosCargos only. Otorgado, AbonoCapital, Intereses and SSD are not
 * shown by any getter here.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DaldaZa.Models
{
    public class EstadoCuentaPrestamo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public long? Numero { get; set; }
        public DateTime? FechaTrans { get; set; }
        public string Tipo_Transaccion { get; set; }
        public string Otorgado { get; set; }
        public string AbonoCapital { get; set; }
        public string Intereses { get; set; }
        public string OtrosCargos { get; set; }
        public string SSD { get; set; }
        public string Observacion { get; set; }
        private bool _isVisible { get; set; }
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // Raises only when the value actually changes.
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public string FechaT
        {
            get
            {
                return string.Format(" {0:d} ", FechaTrans);
            }
        }

        public string NumTransaccion
        {
            get
            {
                return string.Format("Transacción: {0}", Numero);
            }
        }
        public string FechaTipo
        {
            get
            {
                // Two lines: the short date, then the type text followed by three spaces; a null
                // date leaves the first line blank after the label.
                return string.Format("Fecha: {0:d}\nTipo Transacción:{1}   ", FechaTrans, Tipo_Transaccion);
            }
        }

        public string Monto
        {
            get
            {
                // No numeric format: OtrosCargos is text and appears as stored, e.g. "1500.00"
                // gives "Monto: L 1500.00".
                return string.Format("Monto: L {0}", OtrosCargos);
            }
        }
        public string Color
        {
            get
            {

                // Parses in the current culture on every read, and zero counts as green. Null
                // throws ArgumentNullException and non-numeric text throws FormatException.
                if (decimal.Parse(OtrosCargos) >= 0)
                {
                    return "#2E9632";
                }
                return string.Format("#F44336");
            }
        }

        public string Imagen
        {
            get
            {

                // Uses the same sign test as Color, so "-250.00" picks the down icon alongside the
                // red code, and the two always agree.
                if (decimal.Parse(OtrosCargos) >= 0)
                {
                    return "https://mobile.example/ImagenesAPP/EstadoCuenta/ic_Upicon.png";
                }
                return string.Format("https://mobile.example/ImagenesAPP/EstadoCuenta/ic_Downicon.png");
            }
        }
    }


}
