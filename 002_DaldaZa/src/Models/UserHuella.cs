/*
 * Matches User field for field but uses its own SQLite table, UserHuella, with the same derived
 * name and image paths.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace DaldaZa.Models
{
    [Table("UserHuella")]
    public class UserHuella
    {
        /// <summary>
        /// Unlike in User, the key is not auto-incremented, so the caller must assign Cod_Usuario.
        /// Inserting a second row with the same key violates the primary key.
        /// </summary>
        [PrimaryKey]
        public int Cod_Usuario { get; set; }
        public string UserName { get; set; }

        public string Email { get; set; }

        public string Nombres { get; set; }

        public string Apellidos { get; set; }

        public string DisplayName { get; set; }

        public Guid? TokenId { get; set; }

        public string Cod_Rol { get; set; }

        public int CodigoEmpleado { get; set; }

        public string AccessToken { get; set; }

        public string TokenType { get; set; }

        public DateTime TokenExpires { get; set; }

        public string Password { get; set; }

        public bool IsRemembered { get; set; }
        public bool IsRememberedHuella { get; set; }

        public string FullName
        {
            // string.Format prints null parts as empty, e.g. Nombres A with a null Apellidos
            // yields A and a trailing space.
            get { return string.Format("{0} {1}", Nombres, Apellidos); }
        }

        public string FullPicture
        {
            get
            {
                if (string.IsNullOrEmpty(Email))
                    return "ic_usuario.png";
                else
                    return string.Format("ic_usuario.png");
            }
        }

        public string FullImageUsuario
        {
            get
            {
                // A CodigoEmpleado of 0 selects the placeholder. Otherwise a leading zero and .jpg
                // are added, e.g. 45 becomes 045.jpg.
                if (CodigoEmpleado == 0)
                    return "ic_usuario.png";
                else
                    return string.Format("https://empleados.example/DesktopModules/Upload/FotosExpedientes/0{0}", CodigoEmpleado.ToString() + ".jpg");
            }
        }

        public override int GetHashCode()
        {
            return Cod_Usuario;
        }
    }
}
