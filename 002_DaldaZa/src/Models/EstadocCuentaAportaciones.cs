/*
 * Holds one contribution statement row and notifies listeners when IsVisible changes. Saldo is a
 * non-nullable decimal, so Monto, Color and Imagen, which all read it, can neither throw nor see
 * null. Cantidad and AportacionEAP have no display getter here.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DaldaZa.Models
{
    public class EstadocCuentaAportaciones : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public long? Numero { get; set; }
        public DateTime? Fecha { get; set; }
        public string Tipo_Transaccion { get; set; }
        public decimal? Cantidad { get; set; }
        public decimal? AportacionEAP { get; set; }
        public decimal Saldo { get; set; }
        public string Observaciones { get; set; }
        private bool _isVisible { get; set; }
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // Setting the same value again raises nothing.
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
                return string.Format("{0:d} ", Fecha);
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
                // Two lines: the label and short date, then the type followed by three spaces.
                return string.Format("Fecha: {0:d}\nTipo Transacción:{1}   ", Fecha, Tipo_Transaccion);
            }
        }
        public string Monto
        {
            get
            {
                // Saldo -120.5 gives "Monto: L -120.50" under a period decimal point; 3400 gives
                // "Monto: L 3,400.00".
                return string.Format("Monto: L {0:N}", Saldo);
            }
        }
        public string Color
        {
            get
            {
                // Zero counts as non-negative, so a zero balance shows green.
                if (Saldo >= 0)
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
                // Same test as Color: -120.5 pairs the red code with the down icon, and 0 pairs
                // green with the up icon.
                if (Saldo>=0)
                {
                    return "https://mobile.example/ImagenesAPP/EstadoCuenta/ic_Upicon.png";
                }
                return string.Format("https://mobile.example/ImagenesAPP/EstadoCuenta/ic_Downicon.png");
            }
        }
    }
}
