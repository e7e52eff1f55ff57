/*
 * Describes a supervisor contact tied to a permission id and derives a photo path from the
 * employee code.
 */
namespace DaldaZa.Models
{
    public class JefesEmpleadoEmail
    {
        public int? Codemp { get; set; }
        public string Nombres { get; set; }
        public string Puesto { get; set; }
        public string CorreoEAP { get; set; }
        public int idPermiso { get; set; }

        public string FullImageEmpl
        {
            get
            {
                // A null Codemp prints as an empty string, so the placeholder name ic_usuario.png
                // is used. Otherwise a leading zero and .jpg are added, e.g. code 57 becomes
                // 057.jpg on the remote photo path.
                if (string.IsNullOrEmpty(Codemp.ToString()))
                    return "ic_usuario.png";
                else
                    return string.Format("https://empleados.example/DesktopModules/Upload/FotosExpedientes/0{0}", Codemp.ToString() + ".jpg");
            }
        }
    }
}
