using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J01-J06: the start, the version check, signing in and out.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void WelcomePageOpensEitherSignInPage()
        {
            using (var s = new Session())
            {
                Assert.Contains("INGRESAR CORREO SELBENIA", s.Screen);
                Assert.Contains("Ingresa con tu nombre de usuario", s.Tap("INGRESAR CORREO SELBENIA"));
                s.Tap("botón: Regresar");
                Assert.Contains("código de empleado", s.Tap("INGRESAR CON QUANERIO"));
            }
        }

        [Fact]
        public void EmailSignInOpensTheMenu()
        {
            using (var s = new Session())
            {
                s.SignIn("cmejia@selbenia.example", "Selbenia.1001");
                Assert.Contains("fila: Boleta de Pago", s.Screen);
            }
        }
    }
}
