// Stand-in for the company's REST API: vacation and permit requests (the seed's "hrRequests"),
// seen by the employee (history, days) and by the boss (subordinates' requests), and changed by
// the request save / approval endpoint.

using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DaldaZa.Api
{
    /// <summary>
    /// One store of requests behind several endpoints. A request row holds idPermiso, codigoEmpleado,
    /// TipoSolicitud (0 vacation, 1 permit), fecha (entered), fechaInicial, fechaFinal, horaInicial,
    /// horaFinal, NumeroDias, NumeroHoras, estado (I entered, A approved, D denied, N annulled),
    /// tipoPermiso, TipoPermisoTexto, observaciones, tipoFrecuencia, horaAlmuerzo, tiempoAlmuerzo,
    /// CampoAdicional, Parentesco, Ubicacion. A boss is the user named in an employee's "Jefe".
    /// </summary>
    public static class RrhhEndpoints
    {
        private const string SavePath = "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH";
        private const string MailPath = "/SolicitudPermisos/Postspu_SolicitudesRH";

        /// <summary>Text of each state, as the approval list expects it.</summary>
        public static string EstadoTexto(string estado) => estado switch
        {
            "A" => "Aprobado",
            "D" => "Denegada",
            "N" => "Anulada",
            _ => "Ingresada",
        };

        public static void Map(WebApplication app, StandInData data)
        {
            // The employee's own requests of one kind (i_TipoPermiso 0 vacations, 1 permits).
            app.MapGet("/api/SolicitudPermisos/GetSp_Solicitud_Permiso_Tipo", (HttpRequest request) =>
            {
                var tipo = request.Query["i_TipoPermiso"].FirstOrDefault();
                var codigo = request.Query["i_codigoEmpleado"].FirstOrDefault();
                lock (data.Sync)
                {
                    var rows = Requests(data)
                        .Where(r => Json.Same(Json.Str(r["codigoEmpleado"]), codigo) && Json.Same(Json.Str(r["TipoSolicitud"]), tipo))
                        .Select(Historial);
                    return Json.Ok(new JsonArray(rows.ToArray()));
                }
            });

            // i_opcion 1: the days of request id_Permiso; i_opcion 2: the public holidays.
            app.MapGet("/api/EmpleadosC/RRHH/API_DetalleDiasTomadosFestivos", (HttpRequest request) =>
            {
                var opcion = request.Query["i_opcion"].FirstOrDefault();
                lock (data.Sync)
                {
                    IEnumerable<DateTime> days = Enumerable.Empty<DateTime>();
                    if (Json.Same(opcion, "1"))
                    {
                        var row = Find(data, request.Query["id_Permiso"].FirstOrDefault());
                        if (row != null && Json.Same(Json.Str(row["codigoEmpleado"]), request.Query["i_codigoEmpleado"].FirstOrDefault()))
                        {
                            days = Days(row);
                        }
                    }
                    else if (Json.Same(opcion, "2"))
                    {
                        days = ((JsonArray)data.Seed["holidays"] ?? new JsonArray())
                            .Select(h => Json.Date(Json.Str(h)))
                            .Where(d => d != null)
                            .Select(d => d.Value);
                    }
                    return Json.Ok(new JsonArray(days.Select(d => (JsonNode)new JsonObject { ["fecha"] = Iso(d) }).ToArray()));
                }
            });

            // The boss's subordinates, with "0" (all of them) first.
            app.MapGet("/api/EmpleadosC/RRHH/API_RRHH_GeneraUsuariosSubalternos", (HttpRequest request) =>
            {
                var jefe = request.Query["codigoEmpleado"].FirstOrDefault();
                lock (data.Sync)
                {
                    var rows = Subordinates(data, jefe)
                        .Select(u => (JsonNode)new JsonObject { ["codigoEmpleado"] = u["CodigoEmpleado"]?.DeepClone(), ["Nombre"] = Name(u) })
                        .ToList();
                    if (rows.Count > 0)
                    {
                        rows.Insert(0, new JsonObject { ["codigoEmpleado"] = 0, ["Nombre"] = "Todos los colaboradores" });
                    }
                    return Json.Ok(new JsonArray(rows.ToArray()));
                }
            });

            // Requests of the boss's subordinates (i_CodEmpleado one of them, or 0 for all) in state i_estado.
            app.MapGet("/api/EmpleadosC/RRHH/API_RRR_SP_SolicitudesRH_SubAlternosPermisos", (HttpRequest request) =>
            {
                var empleado = request.Query["i_CodEmpleado"].FirstOrDefault();
                var estado = request.Query["i_estado"].FirstOrDefault();
                var jefe = request.Query["i_CodEmpl_Opcion"].FirstOrDefault();
                lock (data.Sync)
                {
                    var subordinates = Subordinates(data, jefe).ToList();
                    var rows = Requests(data)
                        .Where(r => Json.Same(Json.Str(r["estado"]), estado))
                        .Select(r => (Row: r, User: subordinates.FirstOrDefault(u => Json.Same(Json.Str(u["CodigoEmpleado"]), Json.Str(r["codigoEmpleado"])))))
                        .Where(x => x.User != null && (Json.Same(empleado, "0") || Json.Same(Json.Str(x.Row["codigoEmpleado"]), empleado)))
                        .Select(x => Subalterno(x.Row, x.User));
                    return Json.Ok(new JsonArray(rows.ToArray()));
                }
            });

            app.MapPost("/api" + SavePath, async (HttpRequest request) =>
            {
                var body = await Json.ReadBody(request);
                if (body == null)
                {
                    return Json.BadBody(null);
                }
                lock (data.Sync)
                {
                    var result = Save(data, body);
                    data.Keep(SavePath, body);
                    return result;
                }
            });

            // The request sent by e-mail to a boss ("rep"): kept, nothing changes.
            app.MapPost("/api" + MailPath, async (HttpRequest request) =>
            {
                var body = await Json.ReadBody(request);
                var missing = Json.Missing(body, "i_operacion", "i_idPermiso", "i_codigoEmpleado", "i_correo");
                if (body == null || missing != null)
                {
                    return Json.BadBody(body == null ? null : missing);
                }
                lock (data.Sync)
                {
                    if (Find(data, Json.Field(body, "i_idPermiso")) == null)
                    {
                        return Json.Fail("No se encontró la solicitud.");
                    }
                    data.Keep(MailPath, body);
                    return Json.Done("Solicitud enviada por correo.");
                }
            });
        }

        /// <summary>
        /// i_operacion: "add" (new request, state I; i_actividad 1 vacation, 2 permit), "mod" with dates
        /// (the employee edits an entered request) or without dates (the boss denies it: D), "aut" (the
        /// boss approves it: A), "del" with i_estado "N" (the boss annuls it: N) or without (the employee
        /// deletes an entered request), "rep" (report by e-mail: kept only).
        /// </summary>
        private static IResult Save(StandInData data, JsonNode body)
        {
            var operacion = Json.Field(body, "i_operacion")?.Trim().ToLowerInvariant();
            switch (operacion)
            {
                case "add":
                    return Add(data, body);
                case "mod":
                    return body["i_fechaInicial"] != null ? Edit(data, body) : Decide(data, body, "D", "Solicitud denegada.");
                case "aut":
                    return Decide(data, body, "A", "Solicitud aprobada.");
                case "del":
                    return Json.Same(Json.Field(body, "i_estado"), "N") ? Decide(data, body, "N", "Solicitud anulada.") : Delete(data, body);
                case "rep":
                    var missing = Json.Missing(body, "i_idPermiso", "i_codigoEmpleado", "i_correo");
                    if (missing != null)
                    {
                        return Json.BadBody(missing);
                    }
                    return Find(data, Json.Field(body, "i_idPermiso")) == null
                        ? Json.Fail("No se encontró la solicitud.")
                        : Json.Done("Reporte enviado.");
                default:
                    return Json.Fail("La operación indicada no es válida.");
            }
        }

        private static IResult Add(StandInData data, JsonNode body)
        {
            var missing = Json.Missing(body, "i_codigoEmpleado", "i_actividad", "i_fechaInicial", "i_fechaFinal");
            if (missing != null)
            {
                return Json.BadBody(missing);
            }
            var user = data.UserByCode(Json.Field(body, "i_codigoEmpleado"));
            if (user == null)
            {
                return Json.Fail("El empleado no existe.");
            }
            var actividad = Json.Int(body["i_actividad"]);
            if (actividad != 1 && actividad != 2)
            {
                return Json.Fail("El tipo de solicitud no es válido.");
            }
            var id = Math.Max(Requests(data).Select(r => Json.Int(r["idPermiso"]) ?? 0).DefaultIfEmpty(0).Max(), data.LastHrRequestId) + 1;
            data.LastHrRequestId = id;
            var row = new JsonObject
            {
                ["idPermiso"] = id,
                ["codigoEmpleado"] = user["CodigoEmpleado"]?.DeepClone(),
                ["TipoSolicitud"] = actividad == 1 ? 0 : 1,
                ["fecha"] = Iso(DateTime.Now),
                ["estado"] = "I",
            };
            var error = Apply(data, row, body);
            if (error != null)
            {
                return Json.Fail(error);
            }
            data.HrRequests.Add(row);
            return Json.Done($"Solicitud {id} ingresada.");
        }

        private static IResult Edit(StandInData data, JsonNode body)
        {
            var missing = Json.Missing(body, "i_idPermiso", "i_codigoEmpleado", "i_fechaInicial", "i_fechaFinal");
            if (missing != null)
            {
                return Json.BadBody(missing);
            }
            var row = Find(data, Json.Field(body, "i_idPermiso"));
            if (row == null || !Json.Same(Json.Str(row["codigoEmpleado"]), Json.Field(body, "i_codigoEmpleado")))
            {
                return Json.Fail("No se encontró la solicitud.");
            }
            if (Json.Str(row["estado"]) != "I")
            {
                return Json.Fail("La solicitud ya fue procesada y no puede modificarse.");
            }
            var error = Apply(data, row, body);
            return error != null ? Json.Fail(error) : Json.Done("Solicitud modificada.");
        }

        /// <summary>A boss's decision on a subordinate's request: A or D from I, N from A (or I).</summary>
        private static IResult Decide(StandInData data, JsonNode body, string estado, string message)
        {
            var missing = Json.Missing(body, "i_idPermiso", "i_codigoEmpleado", "i_userName");
            if (missing != null)
            {
                return Json.BadBody(missing);
            }
            var row = Find(data, Json.Field(body, "i_idPermiso"));
            if (row == null || !Json.Same(Json.Str(row["codigoEmpleado"]), Json.Field(body, "i_codigoEmpleado")))
            {
                return Json.Fail("No se encontró la solicitud.");
            }
            var jefe = data.UserByName(Json.Field(body, "i_userName"));
            var owner = data.UserByCode(Json.Str(row["codigoEmpleado"]));
            if (jefe == null || owner == null || !Json.Same(Json.Str(owner["Jefe"]), Json.Str(jefe["CodigoEmpleado"])))
            {
                return Json.Fail("No tiene autorización sobre esta solicitud.");
            }
            var actual = Json.Str(row["estado"]);
            var allowed = estado == "N" ? actual == "A" || actual == "I" : actual == "I";
            if (!allowed)
            {
                return Json.Fail($"La solicitud ya fue procesada (estado: {EstadoTexto(actual)}).");
            }
            row["estado"] = estado;
            return Json.Done(message);
        }

        private static IResult Delete(StandInData data, JsonNode body)
        {
            var missing = Json.Missing(body, "i_idPermiso", "i_codigoEmpleado");
            if (missing != null)
            {
                return Json.BadBody(missing);
            }
            var row = Find(data, Json.Field(body, "i_idPermiso"));
            if (row == null || !Json.Same(Json.Str(row["codigoEmpleado"]), Json.Field(body, "i_codigoEmpleado")))
            {
                return Json.Fail("No se encontró la solicitud.");
            }
            if (Json.Str(row["estado"]) != "I")
            {
                return Json.Fail("La solicitud no puede ser eliminada.");
            }
            data.HrRequests.Remove(row);
            return Json.Done("Solicitud eliminada.");
        }

        /// <summary>Copies the request fields of a SolicitudRH body into a row; an error text when they do not fit.</summary>
        private static string Apply(StandInData data, JsonObject row, JsonNode body)
        {
            var inicial = Json.Date(Json.Field(body, "i_fechaInicial"));
            var final = Json.Date(Json.Field(body, "i_fechaFinal"));
            if (inicial == null || final == null)
            {
                return "Las fechas de la solicitud no son válidas.";
            }
            if (final.Value.Date < inicial.Value.Date)
            {
                return "La fecha final no puede ser menor que la fecha inicial.";
            }
            row["fechaInicial"] = Iso(inicial.Value.Date);
            row["fechaFinal"] = Iso(final.Value.Date);
            var salida = Tiempo(body, "i_HoraInicial");
            var regreso = Tiempo(body, "i_HoraFinal");
            row["horaInicial"] = Hora(salida);
            row["horaFinal"] = Hora(regreso);
            // Whole days count from the first date to the last; a request by hours (frecuencia 1) counts the time
            // from the first date and hour to the last, less the lunch time sent, so a same-day one counts 0 days.
            var porHoras = Json.Int(body["i_TipoFrecuencia"]) == 1;
            var tiempo = final.Value.Date + (regreso ?? TimeSpan.Zero) - (inicial.Value.Date + (salida ?? TimeSpan.Zero));
            var horas = porHoras ? Math.Max(0m, (decimal)(tiempo.TotalHours - tiempo.Days * 24) - (Json.Dec(body["i_TiempoAlmuerzo"]) ?? 0m)) : 0m;
            row["NumeroDias"] = Json.Int(body["i_numeroDias"]) ?? (porHoras ? tiempo.Days : (int)(final.Value.Date - inicial.Value.Date).TotalDays + 1);
            row["NumeroHoras"] = (double)(Json.Dec(body["i_numeroHoras"]) ?? horas);
            row["tipoPermiso"] = Json.Int(body["i_TipoPermiso"]) ?? 0;
            row["observaciones"] = Json.Field(body, "i_observaciones") ?? "";
            row["tipoFrecuencia"] = Json.Int(body["i_TipoFrecuencia"]) ?? 0;
            row["horaAlmuerzo"] = Json.Field(body, "i_HoraAlmuerzo") ?? "";
            row["tiempoAlmuerzo"] = (double)(Json.Dec(body["i_TiempoAlmuerzo"]) ?? 0m);
            row["TipoPermisoTexto"] = Json.Same(Json.Str(row["TipoSolicitud"]), "0") ? "" : Text(data, "permitTypes", body["i_TipoPermiso"]);
            row["Parentesco"] = Text(data, "kinships", body["i_TipoParentesco"]);
            var ubicacion = Json.Int(body["i_ubicacion"]);
            row["Ubicacion"] = ubicacion == null ? "" : ubicacion == 0 ? "Dentro de Selbenia" : "Fuera de Selbenia";
            row["CampoAdicional"] ??= "";
            return null;
        }

        /// <summary>The text of a code in a seed list such as "permitTypes" ({"value", "text"}); empty when absent.</summary>
        private static string Text(StandInData data, string list, JsonNode code) =>
            ((JsonArray)data.Seed[list] ?? new JsonArray()).OfType<JsonObject>()
                .Where(o => Json.Same(Json.Str(o["value"]), Json.Str(code)))
                .Select(o => Json.Str(o["text"]))
                .FirstOrDefault() ?? "";

        #region Rows and projections
        private static IEnumerable<JsonObject> Requests(StandInData data) => data.HrRequests.OfType<JsonObject>();

        private static JsonObject Find(StandInData data, string id) =>
            Requests(data).FirstOrDefault(r => Json.Same(Json.Str(r["idPermiso"]), id));

        private static IEnumerable<JsonObject> Subordinates(StandInData data, string jefe) =>
            data.Users.OfType<JsonObject>().Where(u => Json.Same(Json.Str(u["Jefe"]), jefe));

        private static string Name(JsonObject user) => $"{Json.Str(user["Nombres"])} {Json.Str(user["Apellidos"])}".Trim();

        /// <summary>Every date from fechaInicial to fechaFinal, or the row's own "dias" when it lists them.</summary>
        private static IEnumerable<DateTime> Days(JsonObject row)
        {
            if (row["dias"] is JsonArray dias)
            {
                return dias.Select(d => Json.Date(Json.Str(d))).Where(d => d != null).Select(d => d.Value.Date).ToList();
            }
            var from = Json.Date(Json.Str(row["fechaInicial"]));
            var to = Json.Date(Json.Str(row["fechaFinal"]));
            var days = new List<DateTime>();
            for (var day = from?.Date; day != null && to != null && day <= to.Value.Date; day = day.Value.AddDays(1))
            {
                days.Add(day.Value);
            }
            return days;
        }

        /// <summary>A row as models Solicitud_Permiso_Tipo.</summary>
        private static JsonNode Historial(JsonObject r) => new JsonObject
        {
            ["idPermiso"] = r["idPermiso"]?.DeepClone(),
            ["codigoEmpleado"] = r["codigoEmpleado"]?.DeepClone(),
            ["fechaInicial"] = r["fechaInicial"]?.DeepClone(),
            ["fechaFinal"] = r["fechaFinal"]?.DeepClone(),
            ["EstadoLetra"] = EstadoTexto(Json.Str(r["estado"])),
            ["TipoSolicitud"] = r["TipoSolicitud"]?.DeepClone(),
            ["horaInicial"] = r["horaInicial"]?.DeepClone(),
            ["horaFinal"] = r["horaFinal"]?.DeepClone(),
            ["NumeroDias"] = Json.Int(r["NumeroDias"]) ?? 0,
            ["NumeroHoras"] = (double)(Json.Dec(r["NumeroHoras"]) ?? 0m),
            ["estado"] = r["estado"]?.DeepClone(),
            ["tipoPermiso"] = r["tipoPermiso"]?.DeepClone(),
            ["observaciones"] = r["observaciones"]?.DeepClone(),
            ["tipoFrecuencia"] = r["tipoFrecuencia"]?.DeepClone(),
            ["horaAlmuerzo"] = r["horaAlmuerzo"]?.DeepClone(),
            ["tiempoAlmuerzo"] = r["tiempoAlmuerzo"]?.DeepClone(),
            ["CampoAdicional"] = r["CampoAdicional"]?.DeepClone(),
        };

        /// <summary>A row as models SolicitudesSubAlternos.</summary>
        private static JsonNode Subalterno(JsonObject r, JsonObject user) => new JsonObject
        {
            ["idPermiso"] = r["idPermiso"]?.DeepClone(),
            ["codigoEmpleado"] = r["codigoEmpleado"]?.DeepClone(),
            ["Nombre"] = Name(user),
            ["fecha"] = r["fecha"]?.DeepClone(),
            ["fechaInicial"] = r["fechaInicial"]?.DeepClone(),
            ["HoraSalida"] = r["horaInicial"]?.DeepClone(),
            ["fechaFinal"] = r["fechaFinal"]?.DeepClone(),
            ["HoraRegreso"] = r["horaFinal"]?.DeepClone(),
            ["numeroDias"] = r["NumeroDias"]?.DeepClone(),
            ["numeroHoras"] = r["NumeroHoras"]?.DeepClone(),
            ["TipoSolicitud"] = Json.Same(Json.Str(r["TipoSolicitud"]), "0") ? "Vacaciones" : "Permiso",
            ["Estado"] = EstadoTexto(Json.Str(r["estado"])),
            ["TipoPermiso"] = r["TipoPermisoTexto"]?.DeepClone(),
            ["Parentesco"] = r["Parentesco"]?.DeepClone(),
            ["Ubicacion"] = r["Ubicacion"]?.DeepClone(),
        };

        private static string Iso(DateTime date) => date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>A field holding "08:30:00" (a TimeSpan as the app sends it); null when absent.</summary>
        private static TimeSpan? Tiempo(JsonNode body, string name) =>
            TimeSpan.TryParse(Json.Field(body, name), CultureInfo.InvariantCulture, out var t) ? t : (TimeSpan?)null;

        /// <summary>A time as "08:30"; empty when absent.</summary>
        private static string Hora(TimeSpan? hora) => hora?.ToString(@"hh\:mm") ?? "";
        #endregion
    }
}
