using System.Linq;
using DaldaZa.Api;
using DaldaZa.Data;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J01-J06: the version check at launch, the remembered session, signing in and out.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Welcome is text on the welcome page and Menu is a row only the main menu shows, so
        /// finding either tells which page is up.
        /// </summary>
        const string Welcome = "INGRESAR CORREO SELBENIA";
        const string Menu = "fila: Boleta de Pago";

        [Fact]
        public void J01_OlderVersionOffersTheUpdateAddress()
        {
            // The seed runs before the API starts, so the very first version check already sees
            // 1.1.0.
            using (var s = new Session(d => d.Seed["app"]["version"] = "1.1.0"))
            {
                Assert.Contains("*** ¿Actualizar?: Hay una nueva versión", s.Output);
                // Answering "Yes" to the update prompt makes the host print the browser address it
                // opened.
                Assert.Contains(">> navegador: https://app.example/DaldaZa/descargas/android", s.Send("Yes"));
            }
        }

        [Fact]
        public void J01_CurrentVersionStartsWithoutPrompt()
        {
            using (var s = new Session())
            {
                Assert.DoesNotContain("¿Actualizar?", s.Output);
                Assert.Contains(Welcome, s.Screen);
            }
        }

        [Fact]
        public void J02_SessionResumesOnlyWhenRememberedAndUnexpired()
        {
            using (var s = new Session())
            {
                s.SignIn("jperez", "Selbenia.1002");
                // Without the remember switch, a relaunch goes back to the welcome page.
                Assert.Contains(Welcome, s.Restart());
                s.SignIn("jperez", "Selbenia.1002", remember: true);
                // A remembered user is stored without a password.
                Assert.Null(DataSQLite.Instancia.GetAllUser().Single().Password);
                Assert.Contains(Menu, s.Restart());
                s.Tap("toque: Cerrar Sesión");
                // A negative token lifetime makes the next sign-in issue a token that has already
                // expired, so even a remembered session does not resume.
                s.Api.Data().Seed["token"]["hours"] = -1;
                s.SignIn("jperez", "Selbenia.1002", remember: true);
                Assert.Contains(Welcome, s.Restart());
            }
        }

        [Fact]
        public void J03_WelcomePageOpensEitherSignInPage()
        {
            using (var s = new Session())
            {
                Assert.Contains("Ingresa con tu nombre de usuario", s.Tap(Welcome));
                s.Tap("botón: Regresar");
                Assert.Contains("código de empleado", s.Tap("INGRESAR CON QUANERIO"));
            }
        }

        [Fact]
        public void J04_EmailSignInChecksUserAndPassword()
        {
            using (var s = new Session())
            {
                s.Tap(Welcome);
                s.Type("campo \"Password\"", "Selbenia.1001");
                // "Aceptar" closes each error alert so the page stays open for the next try.
                Assert.Contains("*** Error: Debes ingresar un usuario.", s.Tap("botón: LOG IN", "Aceptar"));
                s.Type("campo \"Usuario\"", "cmejia@selbenia.example");
                s.Type("campo \"Password\"", "otra");
                Assert.Contains("*** Error: Usuario o Contraseña Incorrecta", s.Tap("botón: LOG IN", "Aceptar"));
                s.Type("campo \"Password\"", "Selbenia.1001");
                Assert.Contains(Menu, s.Tap("botón: LOG IN"));
            }
        }

        [Fact]
        public void J05_EmployeeCodeSignInAndPasswordChangeNotice()
        {
            using (var s = new Session())
            {
                var refused = s.SignIn("1004", "Quanerio.1004", quanerio: true);
                // This employee is refused with a notice, and accepting it leaves the user off the
                // menu.
                Assert.Contains("*** Notificación: Estimado usuario favor pasar por las oficinas de RRHH", refused);
                Assert.DoesNotContain(Menu, s.Send("Aceptar"));
                s.Type("campo \"Usuario\"", "1002");
                s.Type("campo \"Password\"", "Quanerio.1002");
                Assert.Contains(Menu, s.Tap("botón: LOG IN"));
                Assert.Null(DataSQLite.Instancia.GetAllUser().Single().Password);
            }
        }

        [Fact]
        public void J06_SignOutFromSideMenuAndCard()
        {
            using (var s = new Session())
            {
                s.SignIn("cmejia", "Selbenia.1001", remember: true);
                s.Tap("menú lateral");
                // The side menu item text is matched exactly as it stands; both sign-out paths
                // also end the remembered session, as the restarts show.
                Assert.Contains(Welcome, s.Tap("toque: Cerra Sesión"));
                Assert.Contains(Welcome, s.Restart());
                s.SignIn("cmejia", "Selbenia.1001", remember: true);
                Assert.Contains(Welcome, s.Tap("toque: Cerrar Sesión"));
                Assert.Contains(Welcome, s.Restart());
            }
        }
    }
}
