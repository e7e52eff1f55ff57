/*
 * Represents one subordinate permission request and derives display text, a photo path and three
 * flags from its fields. The flags depend only on Estado. IsEnabledAprovar and IsEnabledDenegar
 * are true only for Ingresada, and IsEnabledAnular only for Aprobado. Every other value, including
 * null, turns all three off.
 */
using System;

namespace DaldaZa.Models
{
    public class SolicitudesSubAlternos
    {
        public int idPermiso { get; set; }
        public int? codigoEmpleado { get; set; }
        public string Nombre { get; set; }
        public DateTime? fecha { get; set; }
        public DateTime? fechaInicial { get; set; }
        public string HoraSalida { get; set; }
        public DateTime? fechaFinal { get; set; }
        public string HoraRegreso { get; set; }
        public int? numeroDias { get; set; }
        public double? numeroHoras { get; set; }
        public string TipoSolicitud { get; set; }
        public string Estado { get; set; }
        public string TipoPermiso { get; set; }
        public string Parentesco { get; set; }
        public string Ubicacion { get; set; }
        public string FechasEmp 
        { 
            // Both dates are nullable, and a missing one prints as empty after its caption.
            get { return $"Salida: {fechaInicial:d} Regreso: {fechaFinal:d}"; }
        }
        public string HorasEmp
        {
            get { return $"Días: {numeroDias}     Horas: {numeroHoras} "; }
        }
        public string TipoSol 
        {
            get { return $"Tipo Solicitud: {TipoSolicitud}"; }
        }

        public string FullImageEmpl
        {
            get
            {
                // A null codigoEmpleado prints as an empty string, so the placeholder name
                // ic_usuario.png is used. Otherwise, e.g., code 57 becomes 057.jpg on the remote
                // photo path.
                if (string.IsNullOrEmpty(codigoEmpleado.ToString()))
                    return "ic_usuario.png";
                else
                    return string.Format("https://empleados.example/DesktopModules/Upload/FotosExpedientes/0{0}", codigoEmpleado.ToString() + ".jpg");
            }
        }

        public bool IsEnabledAprovar
        {
            get
            {
                // The comparisons are exact and case-sensitive, so a value such as ingresada falls
                // through to the last branch and returns false.
                if (Estado == "Aprobado")
                    return false;
                else if (Estado == "Ingresada")
                    return true;
                else if (Estado == "Denegada")
                    return false;
                else if (Estado == "Anulada")
                    return false;
                else
                    return false;
            }
        }
        public bool IsEnabledAnular
        {
            get
            {
                // Only Aprobado turns this flag on, which is the opposite of the other two flags
                // for that state.
                if (Estado == "Aprobado")
                    return true;
                else if (Estado == "Ingresada")
                    return false;
                else if (Estado == "Denegada")
                    return false;
                else if (Estado == "Anulada")
                    return false;
                else
                    return false;
            }
        }
        public bool IsEnabledDenegar
        {
            get
            {
                // Matches IsEnabledAprovar case by case.
                if (Estado == "Aprobado")
                    return false;
                else if (Estado == "Ingresada")
                    return true;
                else if (Estado == "Denegada")
                    return false;
                else if (Estado == "Anulada")
                    return false;
                else
                    return false;
            }
        }
    }
}
