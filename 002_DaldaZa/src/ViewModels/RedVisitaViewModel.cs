/*
 * Reuses the parent's send command, services and IsRunning flag, adding visitor name, date, hour
 * and device count. Overriding Revisar and Solicitud makes that same send post a visitor body
 * instead of a device one.
 */
using System;
using System.Globalization;
using DaldaZa.Classes;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Request for visitor-network access: visitor, date, hour, devices and comments. It is sent as
    /// the mobile-network request is, with its own fields.
    /// </summary>
    public class RedVisitaViewModel : RedMobileViemModel
    {
        #region Properties
        private string _txtNombre;
        public string TxtNombre
        {
            get { return _txtNombre; }
            set
            {
                if (!Equals(_txtNombre, value))
                {
                    _txtNombre = value;
                    OnPropertyChanged(nameof(TxtNombre));
                }
            }
        }
        /// <summary>
        /// Holds default(DateTime) until the page writes a date; the hook sends whatever value is
        /// here.
        /// </summary>
        private DateTime _fechaOcupa;
        public DateTime FechaOcupa
        {
            get { return _fechaOcupa; }
            set
            {
                if (!Equals(_fechaOcupa, value))
                {
                    _fechaOcupa = value;
                    OnPropertyChanged(nameof(FechaOcupa));
                }
            }
        }
        private TimeSpan _horaOcupa;
        public TimeSpan HoraOcupa
        {
            get { return _horaOcupa; }
            set
            {
                if (!Equals(_horaOcupa, value))
                {
                    _horaOcupa = value;
                    OnPropertyChanged(nameof(HoraOcupa));
                }
            }
        }
        /// <summary>
        /// Zero-based picker position, not a count; Solicitud adds one.
        /// </summary>
        private int _cantidadDisp;
        public int CantidadDisp
        {
            get { return _cantidadDisp; }
            set
            {
                if (!Equals(_cantidadDisp, value))
                {
                    _cantidadDisp = value;
                    OnPropertyChanged(nameof(CantidadDisp));
                }
            }
        }
        #endregion

        #region Methods
        protected override string Revisar()
        {
            // Replaces the base check entirely, so brand and model are not required here; only the
            // visitor name is.
            return string.IsNullOrEmpty(TxtNombre) ? "Debe ingresar el nombre de la persona." : null;
        }

        /// <summary>
        /// CantidadDisp is the picker's position; its options are "1" to "3".
        /// </summary>
        protected override ServiciosRed Solicitud()
        {
            // The date goes out as year/month/day with two-digit month and day. Invariant culture
            // keeps "/" as the separator whatever the device culture. The hour goes as a TimeSpan.
            // Picker position 0 sends 1 device and position 2 sends 3.
            return new ServiciosRed
            {
                i_operacion = "VIS",
                i_nombrePersona = TxtNombre,
                i_feha = FechaOcupa.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture),
                i_hora = HoraOcupa,
                i_cantidadDispositivos = CantidadDisp + 1
            };
        }
        #endregion
    }
}
