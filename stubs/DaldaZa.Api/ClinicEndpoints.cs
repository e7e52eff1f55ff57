// Stand-in for the company's REST API: clinic appointments (free hours, the active appointment,
// booking and cancelling), from the seed's "clinic".

using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DaldaZa.Api
{
    /// <summary>
    /// Every date offers the seed's "hours"; an hour is free unless an appointment holds it. The id of
    /// the hour of a date is (days since 2000-01-01) * 100 + its position in "hours", so the same hour
    /// always has the same id. Each appointment is {"inicio", "CodigoEmpleado", "usuario"}; an employee
    /// has at most one (the active one).
    /// </summary>
    public static class ClinicEndpoints
    {
        private static readonly DateTime Origin = new DateTime(2000, 1, 1);

        public static void Map(WebApplication app, StandInData data)
        {
            app.MapGet("/api/Clinica_Empleado/GetHorasDisponibles_Empleado", (HttpRequest request) =>
            {
                var fecha = Json.QueryDate(request.Query["fecha"].FirstOrDefault(), "yyyy-MM-dd");
                if (fecha == null)
                {
                    return Json.Fail("La fecha no es válida.");
                }
                lock (data.Sync)
                {
                    var free = Slots(data, fecha.Value.Date)
                        .Where(s => Booked(data, s.Start) == null)
                        .Select(s => (JsonNode)new JsonObject { ["UniqueID"] = s.Id, ["FechaInicio"] = Iso(s.Start) });
                    return Json.Ok(new JsonArray(free.ToArray()));
                }
            });

            app.MapGet("/api/Clinica_Empleado/GetCitaActiva_Empleado", (HttpRequest request) =>
            {
                var id = request.Query["id"].FirstOrDefault();
                lock (data.Sync)
                {
                    var cita = Appointments(data).FirstOrDefault(a => Json.Same(Json.Str(a["CodigoEmpleado"]), id));
                    var start = cita == null ? null : Json.Date(Json.Str(cita["inicio"]));
                    if (start == null)
                    {
                        return Json.Ok(null);
                    }
                    return Json.Ok(new JsonObject
                    {
                        ["Cita"] = SlotId(data, start.Value) ?? 0,
                        ["Empleado"] = Json.Str(cita["CodigoEmpleado"]),
                    });
                }
            });

            // Classes.NewCita: the hour is found by "inicio"; the employee is userID.
            app.MapPost("/api/Clinica_Empleado/PostNuevaCita_Empleado", async (HttpRequest request) =>
            {
                var body = await Json.ReadBody(request);
                var missing = Json.Missing(body, "inicio", "userID");
                if (body == null || missing != null)
                {
                    return Json.BadBody(body == null ? null : missing);
                }
                var inicio = Json.Date(Json.Field(body, "inicio"));
                lock (data.Sync)
                {
                    if (data.UserByCode(Json.Field(body, "userID")) == null)
                    {
                        return Json.Fail("El empleado no existe.");
                    }
                    if (Appointments(data).Any(a => Json.Same(Json.Str(a["CodigoEmpleado"]), Json.Field(body, "userID"))))
                    {
                        return Json.Fail("Ya tiene una cita activa.");
                    }
                    if (inicio == null || SlotId(data, inicio.Value) == null || Booked(data, inicio.Value) != null)
                    {
                        return Json.Fail("La hora seleccionada no está disponible.");
                    }
                    Clinic(data)["appointments"].AsArray().Add(new JsonObject
                    {
                        ["inicio"] = Iso(inicio.Value),
                        ["CodigoEmpleado"] = Json.Int(body["userID"]),
                        ["usuario"] = Json.Field(body, "usuario") ?? "",
                    });
                    data.Keep("/Clinica_Empleado/PostNuevaCita_Empleado", body);
                    return Json.Done("Cita registrada.");
                }
            });

            // Classes.CancelarCita: uniqueID is the Cita of the active appointment; userID its employee.
            app.MapPost("/api/Clinica_Empleado/PostCancelarCita_Empleado", async (HttpRequest request) =>
            {
                var body = await Json.ReadBody(request);
                var missing = Json.Missing(body, "uniqueID", "userID");
                if (body == null || missing != null)
                {
                    return Json.BadBody(body == null ? null : missing);
                }
                lock (data.Sync)
                {
                    var cita = Appointments(data).FirstOrDefault(a =>
                        Json.Same(Json.Str(a["CodigoEmpleado"]), Json.Field(body, "userID")) &&
                        Json.Same(SlotId(data, Json.Date(Json.Str(a["inicio"])) ?? DateTime.MinValue)?.ToString(), Json.Field(body, "uniqueID")));
                    if (cita == null)
                    {
                        return Json.Fail("No se encontró la cita.");
                    }
                    Clinic(data)["appointments"].AsArray().Remove(cita);
                    data.Keep("/Clinica_Empleado/PostCancelarCita_Empleado", body);
                    return Json.Done("Cita cancelada.");
                }
            });
        }

        private static JsonObject Clinic(StandInData data)
        {
            var clinic = data.Clinic;
            if (clinic["appointments"] == null)
            {
                clinic["appointments"] = new JsonArray();
            }
            return clinic;
        }

        private static IEnumerable<JsonObject> Appointments(StandInData data) =>
            Clinic(data)["appointments"].AsArray().OfType<JsonObject>();

        /// <summary>The hours of a date with their ids.</summary>
        private static IEnumerable<(int Id, DateTime Start)> Slots(StandInData data, DateTime date)
        {
            var hours = (Clinic(data)["hours"] as JsonArray ?? new JsonArray()).Select(Json.Str).ToList();
            var day = (int)(date.Date - Origin).TotalDays;
            for (var i = 0; i < hours.Count; i++)
            {
                if (TimeSpan.TryParse(hours[i], CultureInfo.InvariantCulture, out var time))
                {
                    yield return (day * 100 + i, date.Date + time);
                }
            }
        }

        /// <summary>The id of the hour that starts at this moment, or null when no hour does.</summary>
        private static int? SlotId(StandInData data, DateTime start)
        {
            foreach (var slot in Slots(data, start.Date))
            {
                if (slot.Start == new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute, 0))
                {
                    return slot.Id;
                }
            }
            return null;
        }

        /// <summary>The appointment that holds this hour, or null.</summary>
        private static JsonObject Booked(StandInData data, DateTime start) =>
            Appointments(data).FirstOrDefault(a =>
            {
                var at = Json.Date(Json.Str(a["inicio"]));
                return at != null && at.Value.Date == start.Date && at.Value.Hour == start.Hour && at.Value.Minute == start.Minute;
            });

        private static string Iso(DateTime date) => date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }
}
