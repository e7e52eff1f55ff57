/*
 * Checks the main menu and the profile tab after sign-in: which cards each employee sees, that a
 * card opens its screen, and what the profile shows. One test edits the menu rows before the
 * server starts so that an employee belongs to no card. Each check reads the last printed screen.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J07 the main menu (cards by permission), J08 the profile tab.
    /// </summary>
    public class HomeTests
    {
        [Fact]
        public void J07_EachEmployeeSeesHisCardsAndACardOpensItsScreen()
        {
            using (var s = new Session())
            {
                // Employee 1002 sees the service card but not the administrative one, and 1003
                // below sees the reverse.
                s.SignIn("jperez@selbenia.example", "Selbenia.1002");
                Assert.Contains("fila: Solicitudes de Servicio", s.Screen);
                Assert.DoesNotContain("Gestión Administrativa", s.Screen);
                s.Tap("toque: Vacaciones");
                Assert.Contains("== Vacaciones ==", s.Screen);
            }
            using (var s = new Session())
            {
                s.SignIn("alopez@selbenia.example", "Selbenia.1003");
                Assert.Contains("fila: Gestión Administrativa", s.Screen);
                Assert.DoesNotContain("Solicitudes de Servicio", s.Screen);
            }
        }

        [Fact]
        public void J07_AnEmployeeWithoutCardsIsToldSo()
        {
            using (var s = new Session(d =>
            {
                // Each menu row lists the employees allowed to see it in _empleados; removing 1002
                // from every row leaves that employee with no cards.
                foreach (var row in d.Rows("/Seguridad/GetSP_MenuSelbeniaEmpleado").OfType<JsonObject>())
                {
                    var empleados = (JsonArray)row["_empleados"];
                    empleados.Remove(empleados.FirstOrDefault(e => (int)e == 1002));
                }
            }))
            {
                // SignIn returns the output of the final LOG IN tap, which is where the no-access
                // message appears.
                Assert.Contains("No cuenta con nigun acceso a la APP", s.SignIn("jperez@selbenia.example", "Selbenia.1002"));
            }
        }

        [Fact]
        public void J08_ProfileTabShowsTheEmployee()
        {
            using (var s = new Session())
            {
                s.SignIn("cmejia@selbenia.example", "Selbenia.1001");
                s.Tap("pestaña: PERFIL");
                // These are the profile values expected for employee 1001, including the vacation
                // balance that the vacation screen also shows.
                foreach (var text in new[] { "Carlos Andrés Mejía Rivera", "Gerente Administrativo", "1001", "14 años", "9.50", "cmejia@selbenia.example", "01/02/2012" })
                {
                    Assert.Contains(text, s.Screen);
                }
            }
        }
    }
}
