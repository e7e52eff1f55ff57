/*
 * Drives the clinic card and its appointment page through Session: each test signs an employee in,
 * taps the clinic card, then checks the printed screen after taps on tabs and buttons. An optional
 * seed action edits the API rows before the server starts, which lets one test empty an employee's
 * records. The appointment tests compare the hours a chosen date offers before and after booking
 * or cancelling.
 */
using System;
using System.Linq;
using Xunit;

namespace DaldaZa.Tests
{
    /// <summary>
    /// J17-J19: the clinic of card CLI03 and the appointment page.
    /// </summary>
    public class ClinicTests
    {
        /// <summary>
        /// The user name gets the mail domain appended and the password is built from the employee
        /// code, so callers pass only the short name and the code. The seed, when given, runs on
        /// the API data before the server starts.
        /// </summary>
        static Session Open(string user, string code, Action<DaldaZa.Api.StandInData> seed = null)
        {
            var s = new Session(seed);
            s.SignIn(user + "@selbenia.example", "Selbenia." + code);
            s.Tap("toque: Clínica");
            return s;
        }

        [Fact]
        public void J17_VisitsAndSickLeavesAreCounted()
        {
            using (var s = Open("cmejia", "1001"))
            {
                // Each tab label is followed by a numbered line whose text starts with its count:
                // three visits here, two sick leaves below.
                Assert.Matches(@"CONSULTAS\s+\[\s*\d+\] 3\s", s.Screen);
                Assert.Matches(@"INCAPACIDAD\s+\[\s*\d+\] 2\s", s.Screen);
                Assert.Contains("CNS-2025-0002", s.Tap("pestaña: CONSULTA"));
                Assert.Contains("Dra. Sofía Hernández", s.Tap("pestaña: INCAPACIDAD"));
            }
        }

        [Fact]
        public void J17_AnEmployeeWithNoneIsTold()
        {
            Action<DaldaZa.Api.StandInData> none = data =>
            {
                foreach (var path in new[] { "/Clinica_Empleado/GetConsultaMedica_Empleado", "/Clinica_Empleado/GetConsultaIncapacidad_Empleado" })
                {
                    var rows = data.Rows(path);
                    // ToList copies the matching rows first, so removing them does not alter the
                    // sequence being enumerated; every row must carry an integer _empleado field
                    // for the cast.
                    foreach (var row in rows.Where(r => (int)r["_empleado"] == 1001).ToList())
                    {
                        rows.Remove(row);
                    }
                }
            };
            using (var s = Open("cmejia", "1001", none))
            {
                Assert.Contains("No presenta ninguna consulta.", s.Tap("pestaña: CONSULTA"));
                Assert.Contains("No presenta ninguna incapacidad.", s.Tap("pestaña: INCAPACIDAD"));
            }
        }

        [Fact]
        public void J18_BookedHourIsNoLongerFree()
        {
            using (var s = Open("cmejia", "1001"))
            {
                s.Tap("botón: NUEVA CITA");
                // Saving before an hour is picked is refused, and the Aceptar answer sent with the
                // tap closes that dialog.
                Assert.Contains("Seleccione la hora de la cita.", s.Tap("botón: Guardar", "Aceptar"));
                s.Date("fecha:", new DateTime(2027, 1, 15));
                // Hour options show on screen as values like "=09:00:00"; this one must not be
                // offered on the chosen date.
                Assert.DoesNotContain("=09:00:00", s.Screen);
                // The assertions after saving expect the picked hour, index 2 of the list, to
                // vanish from the options.
                s.Pick("Hora Cita", 2);
                Assert.Contains("Cita registrada con éxito.", s.Tap("botón: Guardar", "Aceptar"));
                Assert.Contains("Usted tiene una cita médica programada.", s.Screen);
                Assert.DoesNotContain("=09:30:00", s.Screen);
                // Once an appointment exists, the page shows a notice and no longer offers the
                // Save button.
                Assert.DoesNotContain("botón: Guardar", s.Screen);
            }
        }

        [Fact]
        public void J19_CancelledHourIsFreeAgain()
        {
            using (var s = Open("alopez", "1003"))
            {
                s.Tap("botón: NUEVA CITA");
                // Employee 1003 starts with a booked appointment, so the page offers Cancelar
                // Cita; cancelling removes that button and frees the hour on the date checked
                // below.
                Assert.Contains("Cita cancelada con éxito.", s.Tap("botón: Cancelar Cita", "Aceptar"));
                Assert.DoesNotContain("Cancelar Cita", s.Screen);
                s.Date("fecha:", new DateTime(2027, 1, 15));
                Assert.Contains("=09:00:00", s.Screen);
            }
        }
    }
}
