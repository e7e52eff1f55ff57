/*
 * Exercises the cooperative card's sub-menu: its two calculators, the contribution-change and
 * withdrawal requests, the account statements and the income view. Open signs in, opens the card
 * and optionally one option. An optional seed edits the API rows before the server starts; tests
 * use it to drop a membership row or to move dated rows to the current year. Request tests read
 * the last body logged at one posting path, where an operation code tells the two request kinds
 * apart. Most tests first press a button with a field missing to check the warning, then fill that
 * field.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using DaldaZa.Api;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J28-J38: the ZALVOTIA sub-menu, its calculators, requests, account statements and income.
    /// </summary>
    public class ZalvotiaTests
    {
        /// <summary>
        /// Both the change and the withdrawal requests post to this path.
        /// </summary>
        const string Solicitudes = "/EmpleadosC/ZALVOTIA/PostSP_SolicitudesZALVOTIA";

        /// <summary>Signs in, opens card JAM02 and, when given, one of its options.</summary>
        static Session Open(string option = null, string user = "cmejia", string code = "1001", Action<StandInData> seed = null)
        {
            // The seed, when given, runs on the API data before the server starts; the password is
            // built from the employee code.
            var s = new Session(seed);
            s.SignIn(user, "Selbenia." + code);
            s.Tap("toque: ZALVOTIA");
            if (option != null)
            {
                s.Tap("toque: " + option);
            }
            return s;
        }

        /// <summary>
        /// Last, not Single, takes the most recent body when several have been posted.
        /// </summary>
        static JsonNode LastRequest(Session s) => s.Api.Data().Received[Solicitudes].Last();

        [Fact]
        public void J28_SubMenuListsTheCooperativeOptions()
        {
            using (var s = Open(user: "jperez", code: "1002"))
            {
                Assert.Contains("Menú ZALVOTIA", s.Screen);
                foreach (var option in new[] { "Calculadora de Préstamos y Servicios", "Calculadora de Ahorro",
                    "Solicitudes ZALVOTIA", "Estado de Cuenta", "Ingresos y Aportaciones" })
                {
                    Assert.Contains("toque: " + option, s.Screen);
                }
            }
        }

        [Fact]
        public void J29_LoanAndServiceInstalment()
        {
            using (var s = Open("Calculadora de Préstamos y Servicios"))
            {
                // Calcular without a loan type warns; picking type index 1 then fills the rate
                // field with 9.5.
                Assert.Contains("*** Advertencia: Debe seleccionar un tipo de préstamo", s.Tap("botón: Calcular", "Aceptar"));
                s.Pick("lista \"Tipo Préstamo\"", 1);
                Assert.Contains("campo \"Tasa\": 9.5", s.Screen);
                s.Type("campo \"Monto\"", "20000");
                s.Type("campo \"Meses\"", "12");
                // 20000 at 9.5 a year over 12 months gives 1,753.67, consistent with a level
                // monthly instalment at a monthly rate of 9.5/1200. The service tab then repeats
                // the calculation for its own type.
                Assert.Contains("1,753.67", s.Tap("botón: Calcular"));
                s.Tap("pestaña: SERVICIO");
                s.Pick("lista \"Tipo Préstamo\"", 0);
                s.Type("campo \"Monto\"", "10000");
                s.Type("campo \"Meses\"", "12");
                Assert.Contains("897.87", s.Tap("botón: Calcular"));
            }
        }

        [Fact]
        public void J30_FixedTermInterestByCurrencyAndTier()
        {
            using (var s = Open("Calculadora de Ahorro"))
            {
                s.Pick("lista \"Moneda\"", 0);
                s.Type("campo \"Monto Depositar\"", "1000");
                // In currency index 0, an amount of 1000 is outside the stated range and is
                // refused, with Ok answering the warning.
                Assert.Contains("*** Advertencia: La cantidad debe estar en rango de 25000....500000", s.Tap("botón: Calcular", "Ok"));
                s.Type("campo \"Monto Depositar\"", "150000");
                // 150000 fills a rate of 7, and the result 875.00 equals one month of that yearly
                // rate: 150000 × 0.07 / 12.
                Assert.Contains("campo \"Tasa Interes\": 7", s.Screen);
                Assert.Contains(" L 875.00", s.Tap("botón: Calcular"));
                s.Pick("lista \"Moneda\"", 1);
                s.Type("campo \"Monto Depositar\"", "12000");
                Assert.Contains(" $ 30.00", s.Tap("botón: Calcular"));
            }
        }

        [Fact]
        public void J31_ContributionChangeRequestIsStored()
        {
            using (var s = Open("Solicitudes ZALVOTIA"))
            {
                // The current contribution is shown before a new percentage is entered.
                Assert.Contains("Aportación actual: 5.0%", s.Screen);
                s.Type("campo \"% Aportación\"", "6");
                s.Pick("lista \"Quincena\"", 1);
                s.Pick("lista \"Mes\"", 3);
                s.Pick("lista \"Año\"", 3);
                Assert.Contains("*** Notificación: La solicitud se envió correctamente.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                Assert.Contains("Menú ZALVOTIA", s.Screen);
                var body = LastRequest(s);
                // CAM marks a contribution change; the withdrawal test expects RET.
                Assert.Equal("CAM", (string)body["i_operaion"]);
                Assert.Equal("1001", (string)body["i_codigoEmpleado"]);
                Assert.Equal("cmejia", (string)body["i_usuario"]);
                Assert.Equal(6m, (decimal)body["i_NuevaAportacion"]);
                // Quincena index 1 and month index 3 arrive as 2 and 4, one more than their
                // indexes, while year index 3 arrives as the year itself.
                Assert.Equal(new[] { 2, 4, 2022 }, new[] { (int)body["i_quincena"], (int)body["i_mes"], (int)body["i_anio"] });
            }
        }

        [Fact]
        public void J31_ChangeRequestChecksPercentageAndPeriod()
        {
            using (var s = Open("Solicitudes ZALVOTIA"))
            {
                // The checks run in order: empty percentage, a percentage not above zero, then an
                // unselected period. None of them lets the request post.
                Assert.Contains("Debe ingresar el porcentaje de aportación.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Type("campo \"% Aportación\"", "0");
                Assert.Contains("El porcentaje debe ser un número mayor a 0.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Type("campo \"% Aportación\"", "6");
                Assert.Contains("Debe seleccionar la quincena, el mes y el año.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                Assert.False(s.Api.Data().Received.ContainsKey(Solicitudes));
            }
        }

        [Fact]
        public void J32_WithdrawalRequestIsStored()
        {
            using (var s = Open("Solicitudes ZALVOTIA", "jperez", "1002"))
            {
                s.Tap("pestaña: SOLICITUD RETIRO");
                Assert.Contains("Debe ingresar una observación para el retiro.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                s.Type("texto", "Retiro parcial para gastos médicos");
                Assert.Contains("La solicitud se envió correctamente.", s.Tap("botón: Enviar Solicitud", "Aceptar"));
                var body = LastRequest(s);
                Assert.Equal("RET", (string)body["i_operaion"]);
                Assert.Equal("1002", (string)body["i_codigoEmpleado"]);
                Assert.Equal("Retiro parcial para gastos médicos", (string)body["i_observacion"]);
            }
        }

        [Fact]
        public void J31_J32_NonMemberCannotSendRequests()
        {
            // Removing row 1 of the contribution info leaves employee 1002 without membership, so
            // the requests screen warns and shows its send button inactive.
            using (var s = new Session(d => d.Rows("/EmpleadosC/ZALVOTIA/Get_SP_InfoAportacion").RemoveAt(1)))
            {
                s.SignIn("jperez", "Selbenia.1002");
                s.Tap("toque: ZALVOTIA");
                Assert.Contains("*** Notificación: No se encuentra afiliado a ZALVOTIA.", s.Tap("toque: Solicitudes ZALVOTIA", "Aceptar"));
                Assert.Contains("botón: Enviar Solicitud (inactivo)", s.Screen);
            }
        }

        [Fact]
        public void J33_AccountsAreTheEmployeesOwn()
        {
            // Employee 1003 sees only the products they hold; the fixed-term deposit does not
            // appear for them.
            using (var s = Open("Estado de Cuenta", "alopez", "1003"))
            {
                Assert.Contains("MIS PRODUCTOS", s.Screen);
                Assert.Contains("toque: Aportaciones", s.Screen);
                Assert.Contains("toque: Préstamo Personal", s.Screen);
                Assert.Contains("toque: Ahorro Navideño", s.Screen);
                Assert.DoesNotContain("Depósito a Plazo Fijo", s.Screen);
            }
        }

        [Fact]
        public void J34_ContributionStatementByYear()
        {
            using (var s = Open("Estado de Cuenta"))
            {
                // The balance appears in the tap's output, and the Detalle tab lists transactions
                // of a default year until another year is typed and consulted.
                Assert.Contains("111000.00", s.Tap("toque: Aportaciones"));
                s.Tap("pestaña: Detalle");
                Assert.Contains("Transacción: 701012610", s.Screen);
                s.Type("campo \"Año\"", "2025");
                Assert.Contains("Transacción: 701012510", s.Tap("botón: CONSULTAR"));
                Assert.Contains("Monto: L -2,500.00", s.Screen);
                Assert.Contains("*** Detalle transacción: Numero: 701012501", s.Tap("toque: Transacción: 701012501", "Cerrar"));
                // A year with no rows and an empty year each give a different notice, both
                // dismissed with Aceptar.
                s.Type("campo \"Año\"", "2019");
                Assert.Contains("No se encontro ninguna transacción para este año", s.Tap("botón: CONSULTAR", "Aceptar"));
                s.Type("campo \"Año\"", "");
                Assert.Contains("Debe ingresar un año para poder ver las aportaciones.", s.Tap("botón: CONSULTAR", "Aceptar"));
            }
        }

        [Fact]
        public void J35_LoanStatementByYear()
        {
            using (var s = Open("Estado de Cuenta", "jperez", "1002"))
            {
                Assert.Contains("54250.50", s.Tap("toque: Préstamo Personal"));
                s.Tap("pestaña: Detalle");
                s.Type("campo \"Año\"", "2025");
                Assert.Contains("Transacción: 702022502", s.Tap("botón: CONSULTAR"));
                // A year containing a letter is refused with the numbers-only message.
                s.Type("campo \"Año\"", "20a5");
                Assert.Contains("El campo monto solo permite ingreso de numeros.", s.Tap("botón: CONSULTAR", "Aceptar"));
            }
        }

        [Fact]
        public void J36_ChristmasSavingsStatement()
        {
            // The app asks for the current year's rows: the seed's rows are moved to it.
            using (var s = Open("Estado de Cuenta", seed: d =>
            {
                // Substring(4) keeps everything after the first four characters, so each
                // Fecha_Trans text must start with a four-digit year.
                foreach (var row in d.Rows("/EmpleadosC/ZALVOTIA/Get_SP_EstadoCuentaAHN").OfType<JsonObject>())
                {
                    row["Fecha_Trans"] = DateTime.Now.Year + ((string)row["Fecha_Trans"]).Substring(4);
                }
            }))
            {
                Assert.Contains("192.00", s.Tap("toque: Ahorro Navideño"));
                s.Tap("pestaña: Detalle");
                // The detail list prints dates month first.
                Assert.Contains($"11/30/{DateTime.Now.Year}", s.Screen);
                // Tapping a deposit row shows its interest line.
                Assert.Contains("Int:", s.Tap("fila: Depósito"));
            }
        }

        [Fact]
        public void J37_FixedTermDepositStatement()
        {
            using (var s = Open("Estado de Cuenta"))
            {
                Assert.Contains("154000.00", s.Tap("toque: Depósito a Plazo Fijo"));
                // The fixed-term deposit's detail tab lists its transactions together with an
                // interest line.
                Assert.Contains("Transacción: 701052506", s.Tap("pestaña: Detalle"));
                Assert.Contains("Ineteres: 0.00", s.Screen);
            }
        }

        [Fact]
        public void J38_IncomeAndContributionsFilteredByMonth()
        {
            using (var s = Open("Ingresos y Aportaciones"))
            {
                // The summary tab shows the overall amount; the DETALLE tab lists rows by month.
                Assert.Contains("17,050.25", s.Screen);
                s.Tap("pestaña: DETALLE");
                Assert.Contains("fila: Enero", s.Screen);
                // A date in March followed by a tap on the search icon filters to that month: the
                // March row with 3,625.25 appears and January is gone.
                s.Date("fecha", new System.DateTime(2025, 3, 10));
                s.Tap("toque: File: ic_buscar.png");
                Assert.Contains("fila: Marzo", s.Screen);
                Assert.Contains("3,625.25", s.Screen);
                Assert.DoesNotContain("fila: Enero", s.Screen);
            }
        }
    }
}
