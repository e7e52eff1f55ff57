using System.Linq;
using DaldaZa.Api;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J12-J16: the vacation and permit requests of card PER05.
    /// </summary>
    public class RequestTests
    {
        const string SavePath = "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH";

        static Session Open(string user, string code)
        {
            var s = new Session();
            s.SignIn(user + "@selbenia.example", "Selbenia." + code);
            s.Tap("toque: Solicitudes de Permisos y Vacaciones");
            return s;
        }

        [Fact]
        public void J12_HistoryShowsRequestsByState()
        {
            using (var s = Open("jperez", "1002"))
            {
                // The vacation tab lists entered and approved requests; the denied one only shows
                // after switching to the permits tab.
                Assert.Contains("Estado:Ingresada", s.Screen);
                Assert.Contains("Estado:Aprobado", s.Screen);
                Assert.Contains("Estado:Denegada", s.Tap("pestaña: Permisos"));
            }
        }

        [Fact]
        public void J13_NewVacationRequestIsSavedAndListed()
        {
            using (var s = Open("jperez", "1002"))
            {
                s.Tap("botón: NUEVA SOLICITUD");
                // Saving with no dates picked is refused with a prompt; "Aceptar" closes that
                // alert so the form stays open.
                Assert.Contains("Seleccione en el calendario los días", s.Tap("botón: Guardar", "Aceptar"));
                // The first "fecha:" field takes the start date; the second match, skip 1, takes
                // the end date.
                s.Date("fecha:", new System.DateTime(2027, 2, 8));
                s.Send($"date {s.Number("fecha:", 1)} 2027-02-12");
                s.Type("texto", "Vacaciones de febrero");
                Assert.Contains("Solicitud guardada con éxito", s.Tap("botón: Guardar", "Aceptar"));
                // Dates are listed as MM/dd/yyyy because Session sets the invariant culture, so
                // 2027-02-12 shows as 02/12/2027.
                Assert.Contains("02/12/2027", s.Screen);
                var body = s.Api.Data().Received[SavePath].Single();
                Assert.Equal("add", (string)body["i_operacion"]);
                // An i_actividad of 1 marks a vacation request; the permit test expects 2.
                Assert.Equal(1, (int)body["i_actividad"]);
            }
        }

        [Fact]
        public void J13_EditMovesAnEnteredRequestAndAProcessedOneCannotBeSaved()
        {
            using (var s = Open("jperez", "1002"))
            {
                // The first Ver opens a request that is still entered, so its form is editable and
                // still has Guardar.
                s.Tap("botón: Ver");
                Assert.Contains("fecha: 2027-01-15", s.Screen);
                s.Send($"date {s.Number("fecha:", 1)} 2027-01-18");
                s.Tap("botón: Guardar", "Aceptar");
                Assert.Contains("01/18/2027", s.Screen);
                // Editing an existing request sends "mod" where a new one sends "add", and still
                // only one save call is made.
                Assert.Equal("mod", (string)s.Api.Data().Received[SavePath].Single()["i_operacion"]);

                // The second Ver opens a processed request, whose form has no Guardar button.
                s.Send($"tap {s.Number("botón: Ver", 1)}");
                Assert.DoesNotContain("botón: Guardar", s.Screen);
            }
        }

        [Fact]
        public void J14_NewBereavementPermitNeedsTheRelationship()
        {
            using (var s = Open("jperez", "1002"))
            {
                s.Tap("pestaña: Permisos");
                s.Tap("botón: NUEVA SOLICITUD");
                s.Pick("Tipo de Frecuencia", 1);
                s.Pick("Tipo de Permiso", 1);
                s.Date("fecha:", new System.DateTime(2026, 12, 21));
                s.Send($"date {s.Number("fecha:", 1)} 2026-12-21");
                // Same-day hours 13:00 to 17:00 give the "Horas: 4" checked below and zero days.
                s.Type("hora:", "13:00");
                s.Send($"type {s.Number("hora:", 1)} 17:00");
                Assert.Contains("Seleccione el parentesco", s.Tap("botón: Guardar", "Aceptar"));
                // Picker index 4 is sent as i_TipoParentesco 5, and Tipo de Permiso index 1 as 2,
                // as the assertions below show.
                s.Pick("Parentesco", 4);
                s.Pick("Ubicación", 1);
                s.Tap("botón: Guardar", "Aceptar");
                Assert.Contains("12/21/2026", s.Screen);
                Assert.Contains("Horas: 4", s.Screen);
                Assert.Equal(0, (int)s.Api.Data().HrRequests.Last()["NumeroDias"]);
                var body = s.Api.Data().Received[SavePath].Single();
                Assert.Equal(2, (int)body["i_actividad"]);
                Assert.Equal(2, (int)body["i_TipoPermiso"]);
                Assert.Equal(5, (int)body["i_TipoParentesco"]);
                Assert.Equal(1, (int)body["i_ubicacion"]);
            }
        }

        [Fact]
        public void J14_EnteredPermitShowsItsDaysAsTheSelectedRange()
        {
            using (var s = Open("alopez", "1003"))
            {
                s.Tap("pestaña: Permisos");
                s.Tap("botón: Ver");
                Assert.Contains("fecha: 2026-12-21", s.Screen);
                Assert.Contains("fecha: 2026-12-22", s.Screen);
                Assert.Contains("Duelo familiar", s.Screen);
            }
        }

        [Fact]
        public void J14_ProcessedPermitBlocksItsDaysBesideTheHolidays()
        {
            using (var s = Open("jperez", "1002"))
            {
                s.Tap("pestaña: Permisos");
                s.Send($"tap {s.Number("botón: Ver", 1)}");
                // The pick's output holds the dates the calendar blocks: a day of the processed
                // permit and 2026-12-25 together.
                var blocked = s.Pick("Tipo de Frecuencia", 0);
                Assert.Contains("2026-03-09", blocked);
                Assert.Contains("2026-12-25", blocked);
            }
        }

        [Fact]
        public void J15_OnlyAnEnteredRequestIsDeleted()
        {
            using (var s = Open("jperez", "1002"))
            {
                // The second Delete entry belongs to a processed request: after "Yes", the host
                // refuses and "OK" closes that notice.
                s.Send($"tap {s.Number("menú: Delete", 1)}", "Yes", "OK");
                Assert.Contains("La Solicitud no puede ser eliminada", s.Output);
                s.Tap("menú: Delete", "Yes");
                Assert.DoesNotContain("01/11/2027", s.Screen);
                Assert.DoesNotContain(s.Api.Data().HrRequests, r => (int)r["idPermiso"] == 301);
            }
        }

        [Fact]
        public void J16_RequestIsMailedToTheChosenSupervisor()
        {
            using (var s = Open("jperez", "1002"))
            {
                // The mail icon lists supervisors; the switch picks one and Cerrar sends the
                // request to that address.
                s.Tap("toque: File: ic_email");
                Assert.Contains("Laura Patricia Castro Núñez", s.Screen);
                s.Tap("interruptor");
                s.Tap("botón: Cerrar");
                var body = s.Api.Data().Received["/SolicitudPermisos/Postspu_SolicitudesRH"].Single();
                Assert.Equal("cmejia@selbenia.example", (string)body["i_correo"]);
                Assert.Equal(301, (int)body["i_idPermiso"]);
            }
        }
    }
}
