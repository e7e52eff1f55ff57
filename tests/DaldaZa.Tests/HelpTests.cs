/*
 * Exercises the help form reached from the side menu, checking both what the screen shows and the
 * body the API receives at one posting path. The same form sends an error report or a suggestion,
 * told apart by the cod_Ges_Rec value, and the tests read that body back from the API data's
 * Received log. The validation test shows that nothing reaches that path while a required field is
 * missing.
 */
using System;
using System.IO;
using System.Linq;
using DaldaZa.Api;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J70 report an app error with a screenshot, J71 send a suggestion (side menu "Ayuda").
    /// </summary>
    public class HelpTests
    {
        /// <summary>
        /// Both the error report and the suggestion post to this single path.
        /// </summary>
        const string Path = "/GestionErroresSugerencias/PostSP_GestionErrores";

        static void OpenHelp(Session s)
        {
            s.SignIn("jperez@selbenia.example", "Selbenia.1002");
            s.Tap("menú lateral");
            // Opening help first shows a notice, answered with Aceptar, before the contact form
            // appears.
            Assert.Contains("Para una mejor cobertura", s.Tap("toque: Ayuda", "Aceptar"));
            Assert.Contains("== Contáctanos ==", s.Screen);
        }

        [Fact]
        public void J70_ErrorReportWithScreenshotReachesSupport()
        {
            using (var s = new Session())
            {
                var image = System.IO.Path.Combine(s.Folder, "captura.png");
                // The file is written into the session folder so that its exact bytes can later be
                // compared with the base64 text the app sends.
                File.WriteAllBytes(image, new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 1, 2, 3 });
                OpenHelp(s);
                s.Type("texto", "La boleta no carga");
                // Tapping the image control and answering the picker with the file path selects
                // it; the screen then shows the file name label.
                Assert.Contains("Nombre del archivo de imagen", s.Tap("ic_captura.png", image));
                Assert.Contains("Solicitud de problema fue enviado a Soporte.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                // Single fails the test unless exactly one body was posted to the path.
                var body = s.Api.Data().Received[Path].Single();
                // Error reports carry "0"; the suggestion test below expects "1".
                Assert.Equal("0", (string)body["cod_Ges_Rec"]);
                Assert.Equal("La boleta no carga", (string)body["descripcion"]);
                Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(image)), (string)body["ImageArray"]);
                Assert.Contains("pestaña: MENÚ", s.Screen);
            }
        }

        [Fact]
        public void J71_SuggestionReachesSupport()
        {
            using (var s = new Session())
            {
                OpenHelp(s);
                // Picking index 1 of the Opciones list switches the form to a suggestion, which is
                // sent without a screenshot.
                s.Pick("lista \"Opciones\"", 1);
                s.Type("texto", "Mostrar el saldo de vacaciones");
                Assert.Contains("Recomendación fue enviada a soporte.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                var body = s.Api.Data().Received[Path].Single();
                Assert.Equal("1", (string)body["cod_Ges_Rec"]);
                Assert.Equal("Mostrar el saldo de vacaciones", (string)body["descripcion"]);
            }
        }

        [Fact]
        public void HelpFormAsksForTheDescriptionAndTheScreenshot()
        {
            using (var s = new Session())
            {
                OpenHelp(s);
                Assert.Contains("Debes ingresar una Observación", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Type("texto", "La boleta no carga");
                Assert.Contains("Toma una captura de tu problema.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Pick("lista \"Opciones\"", 1);
                // After switching to a suggestion, the screenshot is no longer demanded, but a
                // description is asked for again even though text was typed before.
                Assert.Contains("Debes ingresar una Observacion", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                // Nothing was posted, so the path never entered the Received log.
                Assert.False(s.Api.Data().Received.ContainsKey(Path));
            }
        }
    }
}
