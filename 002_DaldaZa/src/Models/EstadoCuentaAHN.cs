/*
 * Holds one statement row whose IsVisible flag notifies listeners when it changes. Only IsVisible
 * raises PropertyChanged. The data properties are plain auto-properties, so changing them after
 * binding does not refresh a bound view.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DaldaZa.Models
{
    public class EstadoCuentaAHN : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public long? Numero { get; set; }
        public DateTime? Fecha_Trans { get; set; }
        public int? Codigo_AporAHN { get; set; }
        public string Tipo_Transaccion { get; set; }
        public decimal? Intereses_Ganados { get; set; }
        public string Cantidad_Trans { get; set; }
        public string Observacion { get; set; }
        public string SaldoTotal { get; set; }
        /// <summary>
        /// Private auto-property backing IsVisible; it starts false.
        /// </summary>
        private bool _isVisible { get; set; }
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // Raises only on a real change, so setting true twice fires one event.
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
                // A null Fecha_Trans formats as a blank, leaving just the trailing space.
                return string.Format("{0:d} ", Fecha_Trans);
            }
        }

    }
}
