/*
 * Covers the service-request sub-menu. Each test opens it for an employee, fills one request form
 * through Session commands, then reads the JSON body the API logged under that form's posting
 * path. Photos are written into the session folder from the Png text and chosen by answering the
 * file picker with their path, so the body's ImageArray can be compared with that same base64
 * text. Both network forms share one path and are told apart by i_operacion. The last test walks
 * the forms' validation in order and checks that no service post was logged.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DaldaZa.Api;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J65-J69: the service sub-menu (card SER07) and its four requests.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>A 4x4 PNG, the photo the user names to the media stand-in.</summary>
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGM4IScHRwzEcQCxYxBBO0tjggAAAABJRU5ErkJggg==";

        /// <summary>
        /// Signs in, as employee 1001 by default, and taps the service card, leaving its sub-menu
        /// on screen.
        /// </summary>
        static Session OpenServices(string user = "cmejia@selbenia.example", string password = "Selbenia.1001")
        {
            var s = new Session();
            s.SignIn(user, password);
            s.Tap("toque: Solicitudes de Servicio");
            return s;
        }

        /// <summary>
        /// Every call writes the decoded Png bytes to the same file name in the session folder and
        /// returns the path for the picker answer.
        /// </summary>
        static string Photo(Session s)
        {
            var path = Path.Combine(s.Folder, "foto.png");
            File.WriteAllBytes(path, Convert.FromBase64String(Png));
            return path;
        }

        /// <summary>
        /// Single makes the test fail unless exactly one body reached the path.
        /// </summary>
        static JsonNode Received(Session s, string path) => s.Api.Data().Received[path].Single();

        [Fact]
        public void J65_ServiceCardOpensTheSubMenu()
        {
            using (var s = OpenServices("jperez@selbenia.example", "Selbenia.1002"))
            {
                Assert.Contains("SOLICITUDES DE SERVICIO", s.Screen);
                // All four request forms must be listed as tappable lines.
                foreach (var option in new[] { "Reportar Equipo de Salones", "Acceso a Red Móvil", "Acceso a Red de Visitas", "Fallas de Internet en Dormitorios" })
                {
                    Assert.Contains("toque: " + option, s.Screen);
                }
            }
        }

        [Fact]
        public void J66_ClassroomProblemIsSentWithItsPhoto()
        {
            using (var s = OpenServices())
            {
                s.Tap("toque: Reportar Equipo de Salones");
                s.Pick("lista \"Edificios\"", 1);
                s.Pick("lista \"Salones\"", 1);
                // The description box has an empty label, so it is located by the text texto "" on
                // the screen.
                s.Type("texto \"\"", "El proyector no enciende");
                // Tapping the image control and answering with the photo's path attaches it to the
                // request.
                s.Tap("toque: File: ic_captura.png", Photo(s));
                Assert.Contains("recibido su solicitud", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                Assert.Contains("SOLICITUDES DE SERVICIO", s.Screen);
                var body = Received(s, "/SolicitudesServicio/PostSP_SolicitudServicioEdificios");
                // Building index 1 and room index 1 reach the API as room code 2102, together with
                // the requester's employee code.
                Assert.Equal("2102", (string)body["i_codigoSalon"]);
                Assert.Equal("El proyector no enciende", (string)body["i_descripcion"]);
                Assert.Equal("1001", (string)body["codigoSolicitante"]);
                Assert.Equal(Png, (string)body["ImageArray"]);
            }
        }

        [Fact]
        public void J67_MobileNetworkAccessIsRequested()
        {
            using (var s = OpenServices())
            {
                s.Tap("toque: Acceso a Red Móvil");
                s.Type("campo \"\"", "Samsung");
                // Both device fields have empty labels, so Number with skip 1 finds the second
                // one, and the type command is sent directly.
                s.Send($"type {s.Number("campo \"\"", 1)} Galaxy A54");
                s.Type("texto \"\"", "Teléfono de trabajo");
                Assert.Contains("recibido su solicitud", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                Assert.Contains("SOLICITUDES DE SERVICIO", s.Screen);
                var body = Received(s, "/SolicitudesServicio/PostSP_SolicitudServiciosRed");
                // MOB marks this as the mobile request; the visitor form below posts VIS to the
                // same path.
                Assert.Equal("MOB", (string)body["i_operacion"]);
                Assert.Equal("Samsung", (string)body["i_marcaTel"]);
                Assert.Equal("Galaxy A54", (string)body["i_modelo"]);
                Assert.Equal("Teléfono de trabajo", (string)body["i_Desripcion"]);
                Assert.Equal("1001", (string)body["Codigo"]);
            }
        }

        [Fact]
        public void J68_VisitorNetworkAccessIsRequested()
        {
            using (var s = OpenServices())
            {
                s.Tap("toque: Acceso a Red de Visitas");
                s.Type("campo \"\"", "María Fernanda Ruiz");
                s.Date("fecha:", new DateTime(2026, 12, 20));
                // The date is sent with slashes, and the typed 14:30 is sent with seconds added as
                // 14:30:00.
                s.Type("hora:", "14:30");
                // Quantity index 1 arrives as the integer 2.
                s.Pick("lista \"Cantidad\"", 1);
                s.Type("texto \"\"", "Congreso de dos días");
                Assert.Contains("recibido su solicitud", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                var body = Received(s, "/SolicitudesServicio/PostSP_SolicitudServiciosRed");
                Assert.Equal("VIS", (string)body["i_operacion"]);
                Assert.Equal("María Fernanda Ruiz", (string)body["i_nombrePersona"]);
                Assert.Equal("2026/12/20", (string)body["i_feha"]);
                Assert.Equal("14:30:00", (string)body["i_hora"]);
                Assert.Equal(2, (int)body["i_cantidadDispositivos"]);
            }
        }

        [Fact]
        public void J69_DormInternetFaultIsSentWithItsPhoto()
        {
            using (var s = OpenServices())
            {
                s.Tap("toque: Fallas de Internet en Dormitorios");
                // Four chained lists pick building, dormitory, wing and room; the body carries
                // their display texts rather than codes.
                s.Pick("lista \"Edificios\"", 0);
                s.Pick("lista \"Dormitorios\"", 1);
                s.Pick("lista \"Ala Dormitorio\"", 0);
                s.Pick("lista \"N° Cuarto\"", 2);
                s.Type("texto \"\"", "Sin internet desde ayer");
                s.Tap("toque: File: ic_captura.png", Photo(s));
                Assert.Contains("recibido su solicitud", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                var body = Received(s, "/FallaInternetDormitorios/PostSP_SolicitudFallaInternet");
                Assert.Equal("Residencias Norte", (string)body["i_edificio"]);
                Assert.Equal("Dormitorio Las Acacias", (string)body["i_dormitorio"]);
                Assert.Equal("Ala A", (string)body["i_ala"]);
                Assert.Equal("Cuarto A-103", (string)body["i_cuarto"]);
                Assert.Equal(Png, (string)body["ImageArray"]);
            }
        }

        /// <summary>Each missing field stops the request with the code's own message, in its order.</summary>
        [Fact]
        public void MissingFieldsAreAnsweredInOrder()
        {
            using (var s = OpenServices())
            {
                s.Tap("toque: Reportar Equipo de Salones");
                // Each press with a missing field returns its warning, answered with Aceptar, and
                // leaves the form open so the next field can be filled.
                Assert.Contains("Debe seleccionar un edificio.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Pick("lista \"Edificios\"", 0);
                Assert.Contains("Debe seleccionar un salon.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Pick("lista \"Salones\"", 0);
                Assert.Contains("Debes ingresar una observación", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Type("texto \"\"", "Pantalla rota");
                Assert.Contains("Toma una captura de tu problema.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                // back returns to the sub-menu so that the next form can be opened.
                s.Send("back");

                s.Tap("toque: Acceso a Red Móvil");
                Assert.Contains("Debe ingresar la marca del dispositivo.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Type("campo \"\"", "Samsung");
                Assert.Contains("Debe ingresar el modelo del dispositivo.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Send("back");

                s.Tap("toque: Acceso a Red de Visitas");
                Assert.Contains("Debe ingresar el nombre de la persona.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                // The prefix covers both service posting paths; none of them may have received a
                // body while fields were missing.
                Assert.DoesNotContain(s.Api.Data().Received.Keys, k => k.StartsWith("/SolicitudesServicio/Post"));
            }
        }
    }
}
