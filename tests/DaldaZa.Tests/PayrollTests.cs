/*
 * Walks through the payroll-related cards of the main menu: each test opens one card for an
 * employee and checks either the printed screen or the web address a button opens. Selection lists
 * are driven by index with Pick, and several tests first press a button with nothing chosen to
 * check the warning. They then fill the lists in order, because the period list only offers
 * options after year and month are picked. Document buttons are confirmed with answers passed
 * alongside the tap, and the asserted address carries the employee code and the chosen values.
 * Dates set through Date change which balances and periods are shown.
 */
using System;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J09-J11 and J20-J27: pay slip, vacations, HR certificates, pay slip printing, directory,
    /// absences, ID card and miscellaneous deductions, each from its card on the main menu.
    /// </summary>
    public class PayrollTests
    {
        /// <summary>
        /// Defaults to employee 1001; the card is found by its text after "toque: ".
        /// </summary>
        static Session Open(string card, string user = "cmejia@selbenia.example", string password = "Selbenia.1001")
        {
            var s = new Session();
            s.SignIn(user, password);
            s.Tap("toque: " + card);
            return s;
        }

        [Fact]
        public void J09_PaySlipOfAChosenPeriodWithItsTotals()
        {
            using (var s = Open("Boleta de Pago"))
            {
                // Pressing Ver Boleta before a period is chosen gives a warning, answered with
                // Aceptar.
                Assert.Contains("Selecciona una quincena para ver tu boleta", s.Tap("botón: Ver Boleta", "Aceptar"));
                s.Pick("lista \"--Año--\"", 12);
                s.Pick("lista \"--Mes--\"", 2);
                // Once year index 12 and month index 2 are picked, the period list offers option
                // 1, which the next Pick chooses.
                Assert.Contains("1=Segunda Quincena Marzo 2022", s.Screen);
                s.Pick("lista \"--Planilla--\"", 1);
                s.Tap("botón: Ver Boleta");
                Assert.Contains("fila: Horas Extra", s.Screen);
                Assert.Contains("3,400.00", s.Screen);
                Assert.Contains("INICIO: 16/03/2022", s.Screen);
                Assert.Contains("Sueldo mensual: L. 85,000.00", s.Screen);
                // The totals agree with each other: 45,900.00 income less 9,775.00 deductions
                // gives the 36,125.00 net below.
                Assert.Contains("Total ingresos: 45,900.00", s.Screen);
                Assert.Contains("Total descuentos: -9,775.00", s.Screen);
                Assert.Contains("Neto a recibir: 36,125.00", s.Screen);
            }
        }

        [Fact]
        public void J10_VacationBalanceAsOfTheChosenDate()
        {
            using (var s = Open("Vacaciones"))
            {
                Assert.Contains("02/01/2012", s.Screen);
                Assert.Contains("9.50", s.Screen);
                // Moving the reference date forward raises the shown balance from 9.50 to 11.17.
                s.Date("fecha:", new DateTime(2027, 1, 15));
                Assert.Contains("11.17", s.Screen);
            }
        }

        [Fact]
        public void J11_VacationsTakenWithATotalPerPeriod()
        {
            using (var s = Open("Vacaciones"))
            {
                s.Tap("pestaña: TOMADAS");
                Assert.Contains("TOTAL: 12.00", s.Screen);
                Assert.Contains("TOTAL: 16.00", s.Screen);
                // Detail rows stay hidden until their period group is tapped.
                Assert.DoesNotContain("12/23/2024", s.Screen);
                s.Tap("toque: Periodos : 2023-2024");
                Assert.Contains("12/23/2024", s.Screen);
            }
        }

        [Fact]
        public void J20_CertificatesOpenTheirAddress()
        {
            using (var s = Open("Constancias RRHH"))
            {
                // This employee does not get the pay-slip printing button, which employee 1002 has
                // in J22.
                Assert.DoesNotContain("IMPRIMIR BOLETA DE PAGO", s.Screen);
                // Yes confirms the certificate and Ok closes the notice, after which the address
                // carries the employee code and certificate type 1. Answering No, as for the type
                // 2 certificate, opens no web page.
                Assert.Contains("ConstanciasRRHHEVO?CodEmp=1001&Codtipo=1", s.Tap("botón: CONSTANCIA DE EMBAJADA AMERICANA", "Yes", "Ok"));
                Assert.DoesNotContain(">> web:", s.Tap("botón: CONSTANCIA DE TRABAJO SIN DEDUCCIONES", "No"));
                Assert.Contains("ConstanciasRRHHEVO?CodEmp=1001&Codtipo=3", s.Tap("botón: CONSTANCIA DE TRABAJO CON DEDUCCIONES", "Yes", "Ok"));
            }
        }

        [Fact]
        public void J21_ThirteenthMonthAuthorizationNeedsCompanyAndType()
        {
            using (var s = Open("Constancias RRHH"))
            {
                s.Tap("botón: CONSTANCIA DE 13/14");
                // Enviar checks the company first and the request type second, and each missing
                // choice gets its own message.
                Assert.Contains("Selecciona la empresa que pediras tu 13/14", s.Tap("botón: Enviar", "Ok"));
                s.Pick("lista \"--Empresa a Solicitar--\"", 1);
                Assert.Contains("Selecciona el tipo de solicitud", s.Tap("botón: Enviar", "Ok"));
                s.Pick("lista \"--Tipo Solicitud--\"", 0);
                // Company index 1 and type index 0 appear in the address as EmprPesta=2 and
                // tipoaut=1.
                Assert.Contains("CodEmp=1001&Codtipo=4&EmprPesta=2&tipoaut=1", s.Tap("botón: Enviar", "Ok"));
                Assert.Contains("botón: CONSTANCIA DE 13/14", s.Screen);
            }
        }

        [Fact]
        public void J22_PaySlipPrintedAtHumanResources()
        {
            using (var s = Open("Constancias RRHH", "jperez@selbenia.example", "Selbenia.1002"))
            {
                s.Tap("botón: IMPRIMIR BOLETA DE PAGO");
                // With nothing chosen, this form answers with the same message as the 13/14 form,
                // and after year and month it still asks for a payroll.
                Assert.Contains("Selecciona la empresa que pediras tu 13/14", s.Tap("botón: Enviar", "Ok"));
                s.Pick("lista \"--Año--\"", 12);
                s.Pick("lista \"--Mes--\"", 2);
                Assert.Contains("favor seleccione una planilla", s.Tap("botón: Enviar", "Ok"));
                s.Pick("lista \"--Planilla--\"", 1);
                // Year index 12 and month index 2, the same picks as J09, become i_anio and
                // i_mes=3, and the payroll option becomes i_planilla.
                Assert.Contains("CodEmp=1002&Codtipo=5&i_anio=2022&i_mes=3&i_planilla=220302", s.Tap("botón: Enviar", "Ok"));
                Assert.Contains("botón: IMPRIMIR BOLETA DE PAGO", s.Screen);
            }
        }

        [Fact]
        public void J23_DirectorySearch()
        {
            using (var s = Open("Directorio de Empleados"))
            {
                Assert.Contains("Zúniga Mendoza", s.Screen);
                // The search text is applied only when the search control is tapped. Here "rez"
                // keeps one surname and drops another.
                s.Type("buscar", "rez");
                s.Tap("buscar");
                Assert.Contains("Pérez Castillo", s.Screen);
                Assert.DoesNotContain("Mejía Rivera", s.Screen);
            }
        }

        [Fact]
        public void J24_AnEmployeesDetails()
        {
            using (var s = Open("Directorio de Empleados"))
            {
                // Tapping an entry opens a details dialog, closed with Cancel, whose text is what
                // Tap returns.
                var detalle = s.Tap("toque: Juan José", "Cancel");
                Assert.Contains("*** Datos Generales", detalle);
                Assert.Contains("Código: 1002", detalle);
                Assert.Contains("Puesto: Analista de Sistemas", detalle);
            }
        }

        [Fact]
        public void J25_AbsencesByYearWithDayAndHourTotals()
        {
            using (var s = Open("Tiempo No Trabajado"))
            {
                // Absences are grouped by year, with an item count and separate day and hour
                // totals; the rows themselves appear only after the year is tapped.
                Assert.Contains("Año : 2025 - 2 Items", s.Screen);
                Assert.Contains("TOTAL: 3.00", s.Screen);
                Assert.Contains(" 4.00", s.Screen);
                Assert.Contains("TOTAL: 2.00", s.Screen);
                s.Tap("toque: Año : 2025");
                Assert.Contains("06/20/2025", s.Screen);
            }
        }

        [Fact]
        public void J26_IdCardPageOfTheEmployee()
        {
            using (var s = Open("Carnet de Empleado"))
            {
                Assert.Contains("web: ", s.Screen);
                // The ID card page is a web view whose address carries the employee code and a
                // token.
                Assert.Contains("CarnetEmpleado?codigoempleado=1001&token=", s.Screen);
            }
        }

        [Fact]
        public void J27_DeductionsByCategoryAndPeriod()
        {
            using (var s = Open("Deducciones Varias"))
            {
                // Category index 0 groups deductions by year, with four items and a 1,308.75 total
                // for the year shown.
                s.Pick("lista \"Categoría\"", 0);
                Assert.Contains("Anio : 2025 - 4 Items", s.Screen);
                Assert.Contains("485.25", s.Screen);
                Assert.Contains("TOTAL: 1,308.75", s.Screen);
                // After the date change, the earlier year group is gone and the total is only the
                // 485.25 entry.
                s.Date("fecha:", new DateTime(2026, 1, 1));
                Assert.DoesNotContain("Anio : 2025", s.Screen);
                Assert.Contains("TOTAL: 485.25", s.Screen);
            }
        }
    }
}
