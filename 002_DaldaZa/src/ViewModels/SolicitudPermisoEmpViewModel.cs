/*
 * Extends the vacation-request view model with permit fields, keeping its dates, hours, lunch
 * pickers and save command. The constructor builds two fixed option lists (permit types 1 to 4,
 * relationships 1 to 5) and preselects the type passed in. Choosing a type sets IsVisibleDueloFam.
 * That flag decides whether place and relationship are shown, validated and sent. The Completar
 * hook adds these fields to the body the base class built and can stop the save with a message.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaZa.Classes;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Permit request, new ("add") or edited ("mod"): the vacation request's dates plus the type of
    /// permit, and for a family bereavement the place and the relationship.
    /// </summary>
    public class SolicitudPermisoEmpViewModel : SolicitudViewModel
    {
        #region Attributes
        /// <summary>
        /// The permit type that asks for the place and the relationship.
        /// </summary>
        const short DueloFamiliar = 2;
        #endregion

        #region Properties
        /// <summary>
        /// Filled once in the constructor; nothing here reassigns it later.
        /// </summary>
        public ObservableCollection<TipoPermisoItemViewModel> OpcionesPermiso { get; set; }

        public ObservableCollection<TipoPermisoItemViewModel> OpcionesPermisoParentesco { get; set; }

        private TipoPermisoItemViewModel _selectedOpcTiPermiso;
        public TipoPermisoItemViewModel SelectedOpcTiPermiso
        {
            get { return _selectedOpcTiPermiso; }
            set
            {
                if (!Equals(_selectedOpcTiPermiso, value))
                {
                    _selectedOpcTiPermiso = value;
                    // No name is passed; the base method's CallerMemberName supplies
                    // "SelectedOpcTiPermiso".
                    OnPropertyChanged();
                    // Choosing "Duelo familiar" (value 2) gives true. Any other type gives false,
                    // and so does null, because null compared with 2 is false.
                    IsVisibleDueloFam = value?.QuestionOptionValue == DueloFamiliar;
                }
            }
        }
        private bool _isVisibleDueloFam;
        public bool IsVisibleDueloFam
        {
            get { return _isVisibleDueloFam; }
            set
            {
                if (!Equals(_isVisibleDueloFam, value))
                {
                    _isVisibleDueloFam = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Defaults to 0 and is always a valid index, so it is never validated. It is sent only for
        /// a bereavement.
        /// </summary>
        private int _ubicacion;
        /// <summary>
        /// 0 "Dentro de Selbenia", 1 "Fuera de Selbenia".
        /// </summary>
        public int Ubicacion
        {
            get { return _ubicacion; }
            set
            {
                if (!Equals(_ubicacion, value))
                {
                    _ubicacion = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Required and sent only while IsVisibleDueloFam is true.
        /// </summary>
        private TipoPermisoItemViewModel _selectedOpcTiPermisoParentesco;
        public TipoPermisoItemViewModel SelectedOpcTiPermisoParentesco
        {
            get { return _selectedOpcTiPermisoParentesco; }
            set
            {
                if (!Equals(_selectedOpcTiPermisoParentesco, value))
                {
                    _selectedOpcTiPermisoParentesco = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region Constructors
        public SolicitudPermisoEmpViewModel(string modo, int idPermiso, DateTime? fechaInicial, DateTime? fechaFinal, int? tipoPermiso, string estado, int? tipoFrecuencia, string horaAlmuerzo, double? tiempoAlmuerzo, string observaciones, string horaInicial, string horaFinal)
            : base(modo, idPermiso, fechaInicial, fechaFinal, tipoPermiso, estado, tipoFrecuencia, horaAlmuerzo, tiempoAlmuerzo, observaciones, horaInicial, horaFinal)
        {
            // QuestionOptionValue holds the permit-type code stored on the request, which the
            // constructor matches against tipoPermiso.
            OpcionesPermiso = new ObservableCollection<TipoPermisoItemViewModel>
            {
                new TipoPermisoItemViewModel { QuestionOptionValue = 1, QuestionOption = "Cita médica" },
                new TipoPermisoItemViewModel { QuestionOptionValue = DueloFamiliar, QuestionOption = "Duelo familiar" },
                new TipoPermisoItemViewModel { QuestionOptionValue = 3, QuestionOption = "Asunto personal" },
                new TipoPermisoItemViewModel { QuestionOptionValue = 4, QuestionOption = "Estudios" },
            };
            OpcionesPermisoParentesco = new ObservableCollection<TipoPermisoItemViewModel>
            {
                new TipoPermisoItemViewModel { QuestionOptionValue = 1, QuestionOption = "Padre o madre" },
                new TipoPermisoItemViewModel { QuestionOptionValue = 2, QuestionOption = "Hijo(a)" },
                new TipoPermisoItemViewModel { QuestionOptionValue = 3, QuestionOption = "Cónyuge" },
                new TipoPermisoItemViewModel { QuestionOptionValue = 4, QuestionOption = "Hermano(a)" },
                new TipoPermisoItemViewModel { QuestionOptionValue = 5, QuestionOption = "Abuelo(a)" },
            };
            // Going through the setter also sets IsVisibleDueloFam, so an edited bereavement
            // request opens with its extra fields shown. A null or unknown tipoPermiso leaves
            // nothing selected, and Completar then blocks the save.
            SelectedOpcTiPermiso = OpcionesPermiso.FirstOrDefault(o => o.QuestionOptionValue == tipoPermiso);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called by Guardar after the base body is filled and before anything is posted; a
        /// non-null return aborts the save.
        /// </summary>
        protected override string Completar(SolicitudRH solicitud)
        {
            if (SelectedOpcTiPermiso == null)
            {
                return "Seleccione el tipo de permiso.";
            }
            // Overwrites the activity 1 the base set, marking the body as a permit.
            solicitud.i_actividad = 2;
            // Replaces the tipoPermiso the base copied from the constructor with the current
            // selection.
            solicitud.i_TipoPermiso = SelectedOpcTiPermiso.QuestionOptionValue;
            // When the type is not a bereavement, place and relationship are left unset even if
            // they were chosen earlier.
            if (IsVisibleDueloFam)
            {
                if (SelectedOpcTiPermisoParentesco == null)
                {
                    return "Seleccione el parentesco.";
                }
                solicitud.i_ubicacion = Ubicacion;
                solicitud.i_TipoParentesco = SelectedOpcTiPermisoParentesco.QuestionOptionValue;
            }
            return null;
        }
        #endregion
    }
}
