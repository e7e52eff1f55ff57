using System;
using System.Linq;
using System.Text.Json.Nodes;
using DaldaZa.Api;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J49-J64: the administration options of part 2 (card GES06): inventory requisitions,
    /// treasury requests, work orders, the report request and journal entries.
    /// </summary>
    public class AdminTreasuryTests
    {
        /// <summary>
        /// Requisition actions post here; the body's i_Opcion is AUT when authorizing and ANL when
        /// annulling.
        /// </summary>
        const string ReqInv = "/EmpleadosC/QuavaNor/PostSP_AutorizacionReqInv";
        /// <summary>
        /// Treasury decisions post here with i_operacion, i_motivo and i_autoriza, which J55 and
        /// J56 check.
        /// </summary>
        const string Tesoreria = "/EmpleadosC/QuavaNor/PostSp_Aut_Den_Tesoreria";
        /// <summary>
        /// Work-order actions post here, also with i_Opcion set to AUT or ANL.
        /// </summary>
        const string Ordenes = "/EmpleadosC/QuavaNor/PostSP_AprobSolicitud_OT";
        /// <summary>
        /// Journal-entry decisions post here; i_motivo is an empty string on authorize and the
        /// typed reason on deny.
        /// </summary>
        const string Asientos = "/EmpleadosC/QuavaNor/Postsp_PartidaAsientoDiario";

        /// <summary>Signs in and opens one option of the administration sub-menu.</summary>
        static Session Open(string option, string user = "cmejia@selbenia.example", string password = "Selbenia.1001")
        {
            // No seed is taken here; the caller passes both user and password, and the default
            // pair is the first user.
            var s = new Session();
            s.SignIn(user, password);
            s.Tap("toque: Gestión Administrativa");
            s.Tap("toque: " + option);
            return s;
        }

        /// <summary>The requisition list of one role ("Jefe Sección" or "RR HH") for a section.</summary>
        static Session OpenRequisitions(string role, int section)
        {
            // The role is the exact tile text tapped inside the inventory menu, and the section is
            // a picker index, so each test picks its list in two steps.
            var s = Open("Aprobación Requisiciones Inv.");
            s.Tap("toque: " + role);
            s.Pick("lista \"Sección\"", section);
            return s;
        }

        /// <summary>
        /// Last() takes the most recent body, so after an authorize and then an annul it reads the
        /// annul.
        /// </summary>
        static JsonNode Received(Session s, string path) => s.Api.Data().Received[path].Last();

        static void Dates(Session s, string from, string to)
        {
            // One Send sets both dates: the first "fecha:" field gets the from date, the second
            // (index 1) gets the to date, both written as year-month-day.
            s.Send($"date {s.Number("fecha:")} {from}", $"date {s.Number("fecha:", 1)} {to}");
        }

        [Fact]
        public void J49_RequisitionMenuFollowsTheAccessRights()
        {
            // This user gets the Jefe Sección tile but not RR HH, so the requisition menu shows
            // only the tiles the user has rights to.
            using (var s = Open("Aprobación Requisiciones Inv.", "alopez@selbenia.example", "Selbenia.1003"))
            {
                Assert.Contains("MENÚ  INVENTARIO", s.Screen);
                Assert.Contains("toque: Jefe Sección", s.Screen);
                Assert.DoesNotContain("RR HH", s.Screen);
            }
        }

        [Fact]
        public void J50_SectionHeadSeesPendingAndAuthorizedRequisitions()
        {
            using (var s = OpenRequisitions("Jefe Sección", 0))
            {
                Assert.Contains("Solicitud: RQ-2018-0101", s.Screen);
                Assert.Contains("Solicitud: RQ-2018-0102", s.Screen);
                Assert.Contains("botón: Autorizar", s.Screen);
                // Estado entry 1 shows authorized requisitions: RQ-2018-0103 appears with an
                // Anular button and 0101 is gone.
                s.Pick("lista \"Estado\"", 1);
                Assert.Contains("Solicitud: RQ-2018-0103", s.Screen);
                Assert.DoesNotContain("RQ-2018-0101", s.Screen);
                Assert.Contains("botón: Anular", s.Screen);
                // The More menu's output names the authorizing user, then Cancel closes it.
                Assert.Contains("Autoriza: cmejia", s.Tap("menú: More", "Cancel"));
            }
        }

        [Fact]
        public void J51_HumanResourcesSeesRequisitionsTheSectionHeadAuthorized()
        {
            // Under RR HH, section index 3 lists requisitions already authorized by the section
            // head, marked "Autorizada por Jefe".
            using (var s = OpenRequisitions("RR HH", 3))
            {
                Assert.Contains("Solicitud: RQ-2018-0111", s.Screen);
                Assert.Contains("Estado: Autorizada por Jefe", s.Screen);
                s.Pick("lista \"Estado\"", 1);
                Assert.Contains("Solicitud: RQ-2018-0112", s.Screen);
                Assert.Contains("botón: Anular", s.Screen);
            }
        }

        [Fact]
        public void J52_SectionHeadAuthorizesThenAnnulsARequisition()
        {
            using (var s = OpenRequisitions("Jefe Sección", 0))
            {
                // Authorizing sends AUT with the requisition number, the signed-in user and
                // i_CodBodega, each as a string.
                Assert.Contains("Solicitud # RQ-2018-0101 Autorizada con éxito.", s.Tap("botón: Autorizar", "Yes", "Ok"));
                Assert.DoesNotContain("RQ-2018-0101", s.Screen);
                var body = Received(s, ReqInv);
                Assert.Equal("AUT", (string)body["i_Opcion"]);
                Assert.Equal("RQ-2018-0101", (string)body["i_req_correlativo"]);
                Assert.Equal("cmejia", (string)body["i_usuario"]);
                Assert.Equal("1", (string)body["i_CodBodega"]);
                // Estado entry 1 now lists the just-authorized 0101. Annulling it prompts with its
                // number and sends ANL on the same path.
                s.Pick("lista \"Estado\"", 1);
                Assert.Contains("¿Desea Anular la Solicitud #RQ-2018-0101 ?", s.Tap("botón: Anular", "Yes", "Ok"));
                Assert.DoesNotContain("RQ-2018-0101", s.Screen);
                Assert.Equal("ANL", (string)Received(s, ReqInv)["i_Opcion"]);
            }
        }

        [Fact]
        public void J52_HumanResourcesAuthorizesThenAnnulsARequisition()
        {
            using (var s = OpenRequisitions("RR HH", 0))
            {
                // Under RR HH, authorizing 0103 moves it to the authorized list, shown as
                // "Autorizada por RRHH", where it can be annulled as well.
                Assert.Contains("Solicitud # RQ-2018-0103 Autorizada con éxito.", s.Tap("botón: Autorizar", "Yes", "Ok"));
                Assert.DoesNotContain("RQ-2018-0103", s.Screen);
                s.Pick("lista \"Estado\"", 1);
                Assert.Contains("Estado: Autorizada por RRHH", s.Screen);
                Assert.Contains("Anulada con éxito.", s.Tap("botón: Anular", "Yes", "Ok"));
                Assert.DoesNotContain("RQ-2018-0103", s.Screen);
            }
        }

        [Fact]
        public void J52_RefusedOrDeclinedRequisitionStaysInTheList()
        {
            using (var s = OpenRequisitions("Jefe Sección", 0))
            {
                // Declining the prompt posts nothing, so no body exists yet for the requisition
                // path.
                s.Tap("botón: Autorizar", "No");
                Assert.False(s.Api.Data().Received.ContainsKey(ReqInv));
                s.Api.Data().Rows("/EmpleadosC/QuavaNor/Getsp_SolicitudesInventario")
                    .OfType<JsonObject>().First(r => (string)r["req_correlativo"] == "RQ-2018-0101")["req_estado"] = "N";
                Assert.Contains("La solicitud no se guardo Correctamente", s.Tap("botón: Autorizar", "Yes", "Aceptar"));
                Assert.Contains("Solicitud: RQ-2018-0101", s.Screen);
            }
        }

        [Fact]
        public void J53_RequisitionDetailListsItsLines()
        {
            using (var s = OpenRequisitions("Jefe Sección", 0))
            {
                // Detalle lists the requisition's lines, and Cerrar returns to the REQUISICIONES
                // DE INV. list.
                s.Tap("menú: Detalle");
                Assert.Contains("Detalle Requisición", s.Screen);
                Assert.Contains("Articulo: Resma de papel bond carta", s.Screen);
                Assert.Contains("Articulo: Bolígrafos azules (caja)", s.Screen);
                s.Tap("botón: Cerrar");
                Assert.Contains("REQUISICIONES DE INV.", s.Screen);
            }
        }

        [Fact]
        public void J54_TreasuryRequestsAreFoundByCurrencyPaymentDateAndDescription()
        {
            using (var s = Open("Aprobación Solicitudes de Tesorería"))
            {
                Assert.Contains("ST: 2025030012", s.Screen);
                Assert.Contains("ST: 2025040003", s.Screen);
                // Moneda entry 1 shows 2025060002 in place of 2025030012; entry 0 restores the
                // first list before the date search.
                s.Pick("lista \"Moneda\"", 1);
                Assert.Contains("ST: 2025060002", s.Screen);
                Assert.DoesNotContain("ST: 2025030012", s.Screen);
                s.Pick("lista \"Moneda\"", 0);
                s.Tap("menú: Buscar Por Fecha");
                // The April range, run with the search icon, keeps 2025040003 and drops
                // 2025030012.
                Dates(s, "2025-04-01", "2025-04-30");
                s.Tap("toque: File: ic_buscar.png");
                Assert.Contains("ST: 2025040003", s.Screen);
                Assert.DoesNotContain("ST: 2025030012", s.Screen);
                s.Tap("menú: Buscar Por Descripción");
                s.Type("buscar \"Descripción", "auditor");
                // The auditor term finds 2025030018 and drops the date-search result.
                s.Tap("buscar \"Descripción");
                Assert.Contains("ST: 2025030018", s.Screen);
                Assert.DoesNotContain("ST: 2025040003", s.Screen);
            }
        }

        [Fact]
        public void J55_TreasuryRequestIsAuthorized()
        {
            using (var s = Open("Aprobación Solicitudes de Tesorería"))
            {
                // Authorizing the first row sends AUT, and i_motivo may be missing or empty.
                Assert.Contains("Solicitud # 2025030012 aprobada con exito", s.Tap("botón: Autorizar", "Yes", "Ok"));
                Assert.DoesNotContain("ST: 2025030012", s.Screen);
                var body = Received(s, Tesoreria);
                Assert.Equal("AUT", (string)body["i_operacion"]);
                Assert.True(string.IsNullOrEmpty((string)body["i_motivo"]));
            }
        }

        [Fact]
        public void J56_TreasuryRequestIsDeniedWithAReason()
        {
            using (var s = Open("Aprobación Solicitudes de Tesorería"))
            {
                s.Tap("botón: Denegar");
                // Guardar with no reason warns and stays on the page. The saved body then carries
                // the typed reason and i_autoriza N.
                Assert.Contains("Debes ingresar un motivo para denegar", s.Tap("botón: Guardar", "Ok"));
                s.Type("texto", "Falta la factura");
                Assert.Contains("Solicitud 2025030012 denegada con éxito", s.Tap("botón: Guardar", "Ok"));
                Assert.DoesNotContain("ST: 2025030012", s.Screen);
                Assert.Equal("Falta la factura", (string)Received(s, Tesoreria)["i_motivo"]);
                Assert.Equal("N", (string)Received(s, Tesoreria)["i_autoriza"]);
            }
        }

        [Fact]
        public void J57_WorkOrdersAreFoundBySectionDescriptionAndDates()
        {
            using (var s = Open("Aprobación Órdenes de Trabajo"))
            {
                // Section index 0 lists orders 301 and 303; a description search for impresora
                // narrows the list to 304.
                s.Pick("lista \"Sección de Servicio\"", 0);
                Assert.Contains("Solicitud: 301", s.Screen);
                Assert.Contains("Solicitud: 303", s.Screen);
                s.Tap("menú: Buscar por Descripción");
                s.Type("buscar \"Descripción", "impresora");
                s.Tap("buscar \"Descripción");
                Assert.Contains("Solicitud: 304", s.Screen);
                Assert.DoesNotContain("Solicitud: 301", s.Screen);
                s.Tap("menú: Buscar Rango de Fecha");
                // The range search runs with the Buscar button: April keeps 303 and 304 and drops
                // 302.
                Dates(s, "2025-04-01", "2025-04-30");
                s.Tap("botón: Buscar");
                Assert.Contains("Solicitud: 303", s.Screen);
                Assert.Contains("Solicitud: 304", s.Screen);
                Assert.DoesNotContain("Solicitud: 302", s.Screen);
            }
        }

        [Fact]
        public void J58_WorkOrderIsAuthorized()
        {
            using (var s = Open("Aprobación Órdenes de Trabajo"))
            {
                s.Pick("lista \"Sección de Servicio\"", 0);
                // Authorizing the first row of section 0 removes order 301 and sends AUT.
                Assert.Contains("Solicitud #301 Autorizada con éxito.", s.Tap("botón: Autorizar", "Yes", "Ok"));
                Assert.DoesNotContain("Solicitud: 301", s.Screen);
                Assert.Equal("AUT", (string)Received(s, Ordenes)["i_Opcion"]);
            }
        }

        [Fact]
        public void J59_AuthorizedWorkOrderIsAnnulled()
        {
            using (var s = Open("Aprobación Órdenes de Trabajo"))
            {
                // Estado is set to entry 1 before the section is picked, and the list then holds
                // order 291, which is annulled with ANL.
                s.Pick("lista \"Estado\"", 1);
                s.Pick("lista \"Sección de Servicio\"", 0);
                Assert.Contains("Solicitud # 291 Anulada con éxito.", s.Tap("botón: Anular", "Yes", "Ok"));
                Assert.DoesNotContain("Solicitud: 291", s.Screen);
                Assert.Equal("ANL", (string)Received(s, Ordenes)["i_Opcion"]);
            }
        }

        [Fact]
        public void J60_ReportIsRequestedByEmail()
        {
            using (var s = Open("Solicitud Pedido"))
            {
                // Sending with nothing picked stops at the item warning before any body is posted.
                Assert.Contains("Debes seleccionar un item", s.Tap("botón: Enviar", "Aceptar"));
                s.Pick("lista \"Seleccione un Item\"", 0);
                s.Pick("lista \"Año\"", 0);
                s.Pick("lista \"Mes Inicial\"", 5);
                s.Pick("lista \"Mes Final\"", 2);
                s.Pick("lista \"Sección de Servicio\"", 0);
                s.Type("campo \"Comentario\"", "Cierre del trimestre");
                // Initial month index 5 against final index 2 fails the month-order check. Once
                // the initial month is set to index 0, the send succeeds and returns to the
                // sub-menu.
                Assert.Contains("El mes inicial no puede ser mayor a mes final.", s.Tap("botón: Enviar", "Aceptar"));
                s.Pick("lista \"Mes Inicial\"", 0);
                Assert.Contains("favor revise su correo electronico", s.Tap("botón: Enviar", "Ok"));
                Assert.Contains("GESTIONES ADMINISTRATIVAS", s.Screen);
                // The body shows how picks become text: item 0 gives TipoSolicitud 01, year entry
                // 0 gives 2022, month index 0 gives 1 and index 2 gives 3, and section 0 gives
                // 101.
                var body = Received(s, "/EmpleadosC/QuavaNor/PostSP_SolicitudInfAPP");
                Assert.Equal("01", (string)body["TipoSolicitud"]);
                Assert.Equal("2022", (string)body["i_anio"]);
                Assert.Equal("1", (string)body["i_MesIni"]);
                Assert.Equal("3", (string)body["i_MesFin"]);
                Assert.Equal("101", (string)body["i_seccion"]);
            }
        }

        [Fact]
        public void J61_JournalEntriesAreFoundBySectionDescriptionAndDate()
        {
            using (var s = Open("Aprobación Asiento Diario"))
            {
                // Section index 1 lists entries 0061 and 0068; a description search for proveedor
                // keeps only 0068.
                s.Pick("lista \"Sección de Servicio\"", 1);
                Assert.Contains("Partida: 0061", s.Screen);
                Assert.Contains("Partida: 0068", s.Screen);
                s.Tap("menú: Buscar Por Descripción");
                s.Type("buscar \"Descripción", "proveedor");
                s.Tap("buscar \"Descripción");
                Assert.Contains("Partida: 0068", s.Screen);
                Assert.DoesNotContain("Partida: 0061", s.Screen);
                // The menu text has two spaces before Fecha and is matched that way. The range
                // 2025-04-01 to 2025-04-10 keeps 0061 and drops 0068.
                s.Tap("menú: Buscar Por  Fecha");
                Dates(s, "2025-04-01", "2025-04-10");
                s.Tap("botón: Buscar");
                Assert.Contains("Partida: 0061", s.Screen);
                Assert.DoesNotContain("Partida: 0068", s.Screen);
            }
        }

        [Fact]
        public void J62_JournalEntryShowsItsAccountingLines()
        {
            using (var s = Open("Aprobación Asiento Diario"))
            {
                s.Pick("lista \"Sección de Servicio\"", 0);
                // Partidas Contables lists the entry's accounting lines, and Cerrar returns to the
                // APROBACIÓN ASIENTO D. list.
                s.Tap("menú: Partidas Contables");
                Assert.Contains("Energía eléctrica", s.Screen);
                Assert.Contains("Bancos", s.Screen);
                s.Tap("botón: Cerrar");
                Assert.Contains("APROBACIÓN ASIENTO D.", s.Screen);
            }
        }

        [Fact]
        public void J63_JournalEntryIsAuthorized()
        {
            using (var s = Open("Aprobación Asiento Diario"))
            {
                s.Pick("lista \"Sección de Servicio\"", 0);
                Assert.Contains("Solicitud # 0045 aprobada con éxito", s.Tap("botón: Autorizar", "Yes", "Ok"));
                Assert.DoesNotContain("Partida: 0045", s.Screen);
                // Equal is used instead of IsNullOrEmpty, so this body must carry an empty string
                // and a missing i_motivo fails.
                Assert.Equal("", (string)Received(s, Asientos)["i_motivo"]);
            }
        }

        [Fact]
        public void J64_JournalEntryIsDeniedWithAReason()
        {
            using (var s = Open("Aprobación Asiento Diario"))
            {
                s.Pick("lista \"Sección de Servicio\"", 0);
                // Follows the treasury denial: an empty reason warns, then the typed reason is
                // saved, entry 0045 leaves the list and the body holds the reason.
                s.Tap("botón: Denegar");
                Assert.Contains("Debes ingresar un motivo para denegar", s.Tap("botón: Guardar", "Ok"));
                s.Type("texto", "Sin soporte");
                Assert.Contains("Solicitud # 0045 Denegada con éxito", s.Tap("botón: Guardar", "Ok"));
                Assert.DoesNotContain("Partida: 0045", s.Screen);
                Assert.Equal("Sin soporte", (string)Received(s, Asientos)["i_motivo"]);
            }
        }
    }
}
