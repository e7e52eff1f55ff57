/*
 * Holds one statement row with text amounts and derives colours, a date and labelled strings from
 * them. It also notifies listeners when IsVisible changes. Cantidad_Trans and Saldo_Total are
 * strings parsed on every read of the colour getters, so their format decides whether those
 * getters work.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DaldaZa.Models
{
    public class EstadoCuentaPLZF : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public long? Numero { get; set; }
        public DateTime? FechaTrans { get; set; }
        public string Interes_Ganado { get; set; }
        public string Cantidad_Trans { get; set; }
        public string Observacion { get; set; }
        public string Saldo_Total { get; set; }
        private bool _isVisible { get; set; }
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // The change check keeps repeated assignments of the same value from firing
                // PropertyChanged.
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public string Color
        {
            get
            {
                // decimal.Parse uses the current culture: "150.00" or "0" give the green code, and
                // "-75.50" gives the red one. A null string throws ArgumentNullException and
                // non-numeric text throws FormatException.
                if (decimal.Parse(Cantidad_Trans) >= 0)
                {
                    return "#2E9632";
                }
                return string.Format("#F44336");
            }
        }

        public string ColorSaldo
        {
            get
            {
                // Same rule applied to Saldo_Total, independently of the transaction colour.
                if (decimal.Parse(Saldo_Total) >= 0)
                {
                    return "#2E9632";
                }
                return string.Format("#F44336");
            }
        }


        public string FechaT
        {
            get
            {
                // A null FechaTrans yields only the trailing space.
                return string.Format("{0:d} ", FechaTrans);
            }
        }

        public string NumTransaccion
        {
            get
            {
                // Numero 42 gives "Transacción: 42 "; a null Numero leaves the number blank.
                return string.Format("Transacción: {0} ", Numero);
            }
        }

        public string Fecha
        {
            get
            {
                // Interes_Ganado is a string, so "N" has no effect and the interest appears as
                // received. Monto shows Saldo_Total unformatted for the same reason.
                return string.Format("Fecha: {0:d}\nIneteres: {1:N}\nObservacion:{2} ", FechaTrans, Interes_Ganado,Observacion);
            }
        }
        public string Monto
        {
            get
            {
                return string.Format("Saldo: {0:N} ", Saldo_Total);
            }
        }



    }
}
