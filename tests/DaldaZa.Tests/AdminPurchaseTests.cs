using System;
using System.Linq;
using System.Text.Json.Nodes;
using DaldaZa.Api;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J39-J48: the administrative sub-menu (card GES06), purchase-request approval, the
    /// subordinates' vacation and permit requests, and purchase tracking.
    /// </summary>
    public class AdminPurchaseTests
    {
        /// <summary>
        /// Path whose rows Compra searches for a purchase request by its Solicitud number.
        /// </summary>
        const string Compras = "/EmpleadosC/QuavaNor/GetSP_List_SC";
        /// <summary>
        /// Path of the HR request endpoint; J44 reads the bodies posted to it, in order, to check
        /// which operations were sent.
        /// </summary>
        const string SolicitudesRH = "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH";

        /// <summary>Signs in and opens one option of the administrative sub-menu.</summary>
        static Session Open(string option, string user = "cmejia", Action<StandInData> seed = null)
        {
            var s = new Session(seed);
            // The password suffix is chosen from the user name: the default user gets 1001 and any
            // other user is given 1003.
            s.SignIn(user + "@selbenia.example", "Selbenia." + (user == "cmejia" ? "1001" : "1003"));
            s.Tap("toque: Gestión Administrativa");
            // A null option stops at the sub-menu itself, which J39 uses to count the options
            // offered.
            if (option != null)
            {
                s.Tap("toque: " + option);
            }
            return s;
        }

        /// <summary>
        /// Single throws when no row, or more than one row, has that number, so a wrong number
        /// fails the test instead of reading another row.
        /// </summary>
        static JsonObject Compra(Session s, int solicitud) =>
            s.Api.Data().Rows(Compras).OfType<JsonObject>().Single(r => (int)r["Solicitud"] == solicitud);

        /// <summary>
        /// Reads the estado field of the HR request with this idPermiso; the tests expect A after
        /// approving, D after denying and N after annulling.
        /// </summary>
        static string Estado(Session s, int idPermiso) =>
            (string)s.Api.Data().HrRequests.OfType<JsonObject>().Single(r => (int)r["idPermiso"] == idPermiso)["estado"];

        /// <summary>
        /// Counts lines containing the text, not occurrences, so a line holding it twice counts
        /// once; J39 expects eight lines with "] toque: " for the default user.
        /// </summary>
        static int Lines(Session s, string text) => s.Screen.Split('\n').Count(l => l.Contains(text));

        /// <summary>A seed where alopez has no administrative option.</summary>
        static void AlopezSinOpciones(StandInData data)
        {
            // Visits each menu row whose _operacion is E2 and drops employee 1003 from its
            // _empleados array.
            foreach (var row in data.Rows("/Seguridad/GetSP_MenuSelbeniaEmpleado").OfType<JsonObject>()
                .Where(r => (string)r["_operacion"] == "E2"))
            {
                var empleados = row["_empleados"].AsArray();
                // SingleOrDefault yields null when 1003 is absent from a row and throws if it
                // appears twice in one row.
                empleados.Remove(empleados.SingleOrDefault(e => (int)e == 1003));
            }
        }

        [Fact]
        public void J39_SubMenuShowsTheOptionsOfTheUsersRights()
        {
            using (var s = Open(null))
            {
                Assert.Contains("GESTIONES ADMINISTRATIVAS", s.Screen);
                // The default user sees eight options and the second user four, without the
                // treasury option, so the sub-menu depends on who is signed in.
                Assert.Equal(8, Lines(s, "] toque: "));
                Assert.Contains("toque: Aprobación Solicitud de Compra", s.Screen);
                // Goes back and signs out inside the same Session, so the second user's menu is
                // built after a fresh sign-in.
                s.Send("back");
                s.Tap("toque: Cerrar Sesión");
                s.SignIn("alopez@selbenia.example", "Selbenia.1003");
                s.Tap("toque: Gestión Administrativa");
                Assert.Equal(4, Lines(s, "] toque: "));
                Assert.Contains("toque: Aprobación Requisiciones Inv.", s.Screen);
                Assert.DoesNotContain("Aprobación Solicitudes de Tesorería", s.Screen);
            }
        }

        [Fact]
        public void J39_UserWithoutAdministrativeOptionsIsToldAndSentBack()
        {
            // The seed runs before sign-in, so employee 1003 is already missing from the menu data
            // when the sub-menu is tapped.
            using (var s = new Session(AlopezSinOpciones))
            {
                s.SignIn("alopez@selbenia.example", "Selbenia.1003");
                Assert.Contains("No cuenta con nigun acceso a la Gestión Administrativa", s.Tap("toque: Gestión Administrativa", "Aceptar"));
                // After the alert is answered with Aceptar, the screen is back on the main list,
                // which shows the Boleta de Pago row.
                Assert.Contains("fila: Boleta de Pago", s.Screen);
            }
        }

        [Fact]
        public void J40_PendingPurchaseRequestsAreFoundByRoleNumberAndDescription()
        {
            using (var s = Open("Aprobación Solicitud de Compra", "alopez"))
            {
                // For this user, entry 0 lists 0016 and 0022 but not 0015. J41 shows 0015 under
                // entry 0 for the default user, so the rows depend on the user signed in.
                Assert.Contains("opciones: 0=Aut. Por Sección | 1=Aut. Compras", s.Screen);
                s.Pick("lista \"Seleccione un Ítem\"", 0);
                Assert.Contains("SC: 2022-03-0016", s.Screen);
                Assert.Contains("SC: 2022-04-0022", s.Screen);
                Assert.DoesNotContain("SC: 2022-03-0015", s.Screen);

                s.Tap("menú: Buscar por Solicitud");
                // Searching before a year is chosen raises the year warning, and it is answered
                // with Aceptar.
                Assert.Contains("Debe seleccionar un Año", s.Tap("toque: File: ic_buscar", "Aceptar"));
                s.Pick("lista \"Año\"", 8);
                s.Pick("lista \"Mes\"", 3);
                s.Type("campo \"SC o OC\"", "9");
                s.Tap("toque: File: ic_buscar");
                // Year, month and the number 9 narrow the list to 2022-04-0009, replacing the
                // earlier list.
                Assert.Contains("SC: 2022-04-0009", s.Screen);
                Assert.DoesNotContain("SC: 2022-03-0016", s.Screen);

                s.Tap("menú: Buscar Por Descripción");
                // Tapping the empty description search brings back the pending list, including
                // 0016, before any term is typed.
                Assert.Contains("SC: 2022-03-0016", s.Tap("buscar \"Descripción...\""));
                // A lower-case term still finds "Etiquetas para inventario", so this match does
                // not depend on letter case.
                s.Type("buscar \"Descripción...\"", "etiquetas");
                s.Tap("buscar \"Descripción...\"");
                Assert.Contains("Etiquetas para inventario", s.Screen);
                Assert.DoesNotContain("SC: 2022-04-0009", s.Screen);
            }
        }

        [Fact]
        public void J41_ApprovedPurchaseRequestLeavesThePendingList()
        {
            using (var s = Open("Aprobación Solicitud de Compra"))
            {
                s.Pick("lista \"Seleccione un Ítem\"", 0);
                // The second row's button: the Clicked handler hands that row to the command.
                var output = s.Send($"tap {s.Number("botón: Aprobar", 1)}", "Yes", "Ok");
                // The confirm prompt and the success message both come back in Send's output; the
                // replies Yes and Ok answer them in that order.
                Assert.Contains("¿Desea Aprobar la Solicitud?", output);
                Assert.Contains("Solicitud # 2022-03-0021 aprobada con exito", output);
                Assert.DoesNotContain("SC: 2022-03-0021", s.Screen);
                Assert.Contains("SC: 2022-03-0015", s.Screen);
                Assert.Equal("A", (string)Compra(s, 21)["_estado"]);
                // Switching to entry 1 and back to 0 reloads the list; 0021 staying absent shows
                // the approval lasts across a reload.
                s.Pick("lista \"Seleccione un Ítem\"", 1);
                s.Pick("lista \"Seleccione un Ítem\"", 0);
                Assert.DoesNotContain("SC: 2022-03-0021", s.Screen);
            }
        }

        [Fact]
        public void J42_PurchaseRequestIsDeniedWithAReason()
        {
            using (var s = Open("Aprobación Solicitud de Compra"))
            {
                // Entry 4 lists 2022-04-0014, and the second Denegar button is the one tapped.
                s.Pick("lista \"Seleccione un Ítem\"", 4);
                s.Send($"tap {s.Number("botón: Denegar", 1)}");
                Assert.Contains("Motivo", s.Screen);
                // Saving with an empty Motivo warns and stays on the page; only after a reason is
                // typed does Guardar save and return to the APROBACIÓN COMPRAS list.
                Assert.Contains("Debes ingresar un motivo para denegar", s.Tap("botón: Guardar", "Ok"));
                s.Type("texto", "Fuera de presupuesto");
                Assert.Contains("Solicitud # 2022-04-0014 Denegada con éxito", s.Tap("botón: Guardar", "Ok"));
                Assert.Contains("APROBACIÓN COMPRAS", s.Screen);
                Assert.DoesNotContain("SC: 2022-04-0014", s.Screen);
                Assert.Contains("SC: 2022-03-0030", s.Screen);
                // The stored row holds both the D state and the typed reason in _motivo.
                var row = Compra(s, 14);
                Assert.Equal("D", (string)row["_estado"]);
                Assert.Equal("Fuera de presupuesto", (string)row["_motivo"]);
            }
        }

        [Fact]
        public void J43_SubordinatesRequestsAreFoundByEmployeeAndState()
        {
            using (var s = Open("Aprobación de Permisos y Vacaciones"))
            {
                // The Colaborador picker starts with an all-employees entry followed by each
                // subordinate, so indexes 1 and 2 pick a single employee in the later tests.
                Assert.Contains("opciones: 0=Todos los colaboradores | 1=Juan José Pérez Castillo | 2=Ana Lucía López Zelaya", s.Screen);
                s.Pick("lista \"Colaborador\"", 0);
                Assert.Contains("Salida: 07/06/2026 Regreso: 07/10/2026", s.Screen);
                Assert.Contains("Salida: 05/04/2026 Regreso: 05/08/2026", s.Screen);
                s.Pick("lista \"Estado\"", 1);
                // With Estado entry 1 and all employees, four rows carry an Aprobar button.
                // Picking Colaborador entry 2 then leaves two rows, both for that employee.
                Assert.Equal(4, Lines(s, "botón: Aprobar"));
                s.Pick("lista \"Colaborador\"", 2);
                Assert.Equal(2, Lines(s, "fila: Ana Lucía López Zelaya"));
                Assert.DoesNotContain("fila: Juan José", s.Screen);
                s.Pick("lista \"Estado\"", 3);
                // Estado entry 3 matches nothing for that employee, so the empty-list message
                // shows in place of rows.
                Assert.Contains("No se encontraron Solicitudes", s.Screen);
            }
        }

        [Fact]
        public void J44_SubordinatesRequestIsApproved()
        {
            using (var s = Open("Aprobación de Permisos y Vacaciones", "alopez"))
            {
                s.Pick("lista \"Colaborador\"", 1);
                s.Pick("lista \"Estado\"", 1);
                // Taps the second Aprobar button. The 12/17/2026 row leaves the list, the
                // 01/04/2027 row stays, and request 322 now holds A.
                var output = s.Send($"tap {s.Number("botón: Aprobar", 1)}", "Yes", "Aceptar");
                Assert.Contains("Solicitud Aprobada con éxito.", output);
                Assert.Contains("Salida: 01/04/2027", s.Screen);
                Assert.DoesNotContain("Salida: 12/17/2026", s.Screen);
                Assert.Equal("A", Estado(s, 322));
                // One approval posts two bodies to the HR endpoint, aut and then rep, and the
                // check depends on that order.
                Assert.Equal(new[] { "aut", "rep" }, s.Api.Data().Received[SolicitudesRH].Select(b => (string)b["i_operacion"]));
            }
        }

        [Fact]
        public void J45_SubordinatesRequestIsDenied()
        {
            using (var s = Open("Aprobación de Permisos y Vacaciones"))
            {
                s.Pick("lista \"Colaborador\"", 1);
                s.Pick("lista \"Estado\"", 1);
                // A Tap with no row index hits the first Denegar button, and request 301 moves to
                // D.
                Assert.Contains("Solicitud Denegada con éxito.", s.Tap("botón: Denegar", "Yes", "Aceptar"));
                Assert.DoesNotContain("Salida: 01/11/2027", s.Screen);
                Assert.Equal("D", Estado(s, 301));
                // Estado entry 2 shows the denied request again, so denying moves it to another
                // list and does not delete it.
                s.Pick("lista \"Estado\"", 2);
                Assert.Contains("Salida: 01/11/2027", s.Screen);
            }
        }

        [Fact]
        public void J46_ApprovedRequestIsAnnulled()
        {
            using (var s = Open("Aprobación de Permisos y Vacaciones"))
            {
                s.Pick("lista \"Colaborador\"", 2);
                // For the second subordinate only Anular is offered, with no Aprobar button.
                Assert.DoesNotContain("botón: Aprobar", s.Screen);
                Assert.Contains("Solicitud Anulada con éxito.", s.Tap("botón: Anular", "Yes", "Aceptar"));
                Assert.Contains("No se encontraron Solicitudes", s.Screen);
                // After annulling no rows remain, and request 313 holds N.
                Assert.Equal("N", Estado(s, 313));
            }
        }

        [Fact]
        public void J47_J48_PurchaseIsTrackedByNumberOrDescriptionWithItsHistory()
        {
            using (var s = Open("Seguimiento OC"))
            {
                s.Pick("lista \"Año\"", 0);
                // The month picker is found by its full label, including the padding spaces.
                s.Pick("lista \"   ...Mes...   \"", 1);
                s.Type("campo \" SC \"", "12");
                s.Tap("toque: File: ic_shortcut_search");
                // Year entry 0, month entry 1 and SC 12 find OC-2022-0058 and leave out
                // OC-2022-0031.
                Assert.Contains("OC-2022-0058", s.Screen);
                Assert.DoesNotContain("OC-2022-0031", s.Screen);

                // Busqueda entry 1 switches to description search, and its results replace the
                // number-search results.
                s.Pick("lista \"Busqueda\"", 1);
                s.Type("buscar \"Descripción...\"", "cómputo");
                s.Tap("buscar \"Descripción...\"");
                Assert.Contains("OC-2022-0077", s.Screen);
                Assert.DoesNotContain("OC-2022-0058", s.Screen);

                // Tapping the Solicitud Compra row opens its history: two steps are listed and
                // "Recibida en bodega" is not.
                s.Tap("toque: Solicitud Compra:");
                Assert.Contains("SC: 2022030009", s.Screen);
                Assert.Contains("Desc: Compra de equipo de cómputo", s.Screen);
                Assert.Contains("fila: Aprobada por gerencia", s.Screen);
                Assert.Contains("fila: Orden de compra emitida", s.Screen);
                Assert.DoesNotContain("Recibida en bodega", s.Screen);
            }
        }
    }
}
