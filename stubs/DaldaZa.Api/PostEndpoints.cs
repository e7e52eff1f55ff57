// Stand-in for the company's REST API: the POSTs that approve or deny what the GET lists show, and
// the POSTs that only hand a request in (kept in memory).

using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DaldaZa.Api
{
    /// <summary>
    /// Each POST checks the fields the app always sends (400 with a Spanish text otherwise) and keeps
    /// the body in <see cref="StandInData.Received"/>. A decision changes the state field its list
    /// filters on, so the row leaves the pending list.
    /// </summary>
    public static class PostEndpoints
    {
        private const string Compras = "/EmpleadosC/QuavaNor/GetSP_List_SC";
        private const string Tesoreria = "/EmpleadosC/QuavaNor/GetSP_SolicitudesTesoreria";
        private const string Ordenes = "/EmpleadosC/QuavaNor/GetSP_SolicitudesOT";
        private const string Asientos = "/EmpleadosC/QuavaNor/GetSP_AsientoDiario";
        private const string Requisiciones = "/EmpleadosC/QuavaNor/Getsp_SolicitudesInventario";

        /// <summary>Role list (i_modolst) of each approval origin of a purchase request.</summary>
        private static readonly Dictionary<string, string> Origenes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["SEC"] = "1", ["RHH"] = "2", ["CMP"] = "3", ["GNC"] = "4", ["ACF"] = "5",
        };

        public static void Map(WebApplication app, StandInData data)
        {
            // Models.AprobSolicitudCompra: i_estado A approves, D denies (with i_mdeniega).
            Post(app, data, "/EmpleadosC/QuavaNor/Postsp_cmp_solcompra_app",
                new[] { "i_operacion", "i_year", "i_mes", "i_fondo", "i_subfondo", "i_area", "i_centro", "i_seccion", "i_solicitud", "i_estado", "i_origen", "s_usuario" },
                body =>
                {
                    var estado = Json.Field(body, "i_estado").Trim().ToUpperInvariant();
                    if (estado != "A" && estado != "D")
                    {
                        return Json.Fail("El estado indicado no es válido.");
                    }
                    if (estado == "D" && string.IsNullOrWhiteSpace(Json.Field(body, "i_mdeniega")))
                    {
                        return Json.Fail("Debe indicar el motivo para denegar la solicitud.");
                    }
                    Origenes.TryGetValue(Json.Field(body, "i_origen").Trim(), out var modo);
                    var row = Find(data, Compras, r =>
                        Json.Same(Json.Str(r["Año"]), Json.Field(body, "i_year")) &&
                        Json.Same(Json.Str(r["Mes"]), Json.Field(body, "i_mes")) &&
                        Json.Same(Json.Str(r["Solicitud"]), Json.Field(body, "i_solicitud")) &&
                        Json.Same(Json.Str(r["_modolst"]), modo) &&
                        Json.Str(r["_estado"]) == "P");
                    if (row == null)
                    {
                        return Json.Fail("La solicitud de compra no está pendiente de su aprobación.");
                    }
                    row["_estado"] = estado;
                    row["_decidio"] = Json.Field(body, "s_usuario");
                    row["_motivo"] = Json.Field(body, "i_mdeniega") ?? "";
                    return Json.Done(estado == "A" ? "Solicitud aprobada." : "Solicitud denegada.");
                });

            // Classes.AutTesoreira: a non-empty i_motivo denies, otherwise it authorizes.
            Post(app, data, "/EmpleadosC/QuavaNor/PostSp_Aut_Den_Tesoreria",
                new[] { "i_operacion", "i_autoriza", "i_year", "i_mes", "i_solicitud", "i_usuario", "i_tiposol" },
                body =>
                {
                    var row = Find(data, Tesoreria, r =>
                        Json.Same(Json.Str(r["Año"]), Json.Field(body, "i_year")) &&
                        Json.Same(Json.Str(r["Mes"]), Json.Field(body, "i_mes")) &&
                        Json.Same(Json.Str(r["Solicitud"]), Json.Field(body, "i_solicitud")) &&
                        Json.Str(r["sol_estado"]) == "P");
                    if (row == null)
                    {
                        return Json.Fail("La solicitud de tesorería no está pendiente.");
                    }
                    var motivo = Json.Field(body, "i_motivo");
                    var deniega = !string.IsNullOrWhiteSpace(motivo);
                    row["sol_estado"] = deniega ? "D" : "A";
                    row["sol_motivo"] = motivo ?? "";
                    row["sol_usuautorizo"] = Json.Field(body, "i_usuario");
                    row["sol_fecautsec"] = Now();
                    return Json.Done(deniega ? "Solicitud denegada." : "Solicitud autorizada.");
                });

            // Classes.AutOT: i_Opcion AUT authorizes an entered order (I to A), ANL annuls it (to N).
            Post(app, data, "/EmpleadosC/QuavaNor/PostSP_AprobSolicitud_OT",
                new[] { "i_username", "s_solicitud", "i_year", "i_Opcion" },
                body =>
                {
                    var opcion = Json.Field(body, "i_Opcion").Trim().ToUpperInvariant();
                    if (opcion != "AUT" && opcion != "ANL")
                    {
                        return Json.Fail("La opción indicada no es válida.");
                    }
                    var row = Find(data, Ordenes, r =>
                        Json.Same(Json.Str(r["sol_year"]), Json.Field(body, "i_year")) &&
                        Json.Same(Json.Str(r["sol_solicitud"]), Json.Field(body, "s_solicitud")));
                    var estado = Json.Str(row?["sol_estado"])?.ToUpperInvariant();
                    if (row == null || (opcion == "AUT" ? estado != "I" : estado != "I" && estado != "A"))
                    {
                        return Json.Fail("La orden de trabajo no está pendiente.");
                    }
                    row["sol_estado"] = opcion == "AUT" ? "A" : "N";
                    row["sol_saut"] = Json.Field(body, "i_username");
                    row["sol_faut"] = Now();
                    return Json.Done(opcion == "AUT" ? "Orden autorizada." : "Orden anulada.");
                });

            // Classes.PostAsientoDiario: a non-empty i_motivo denies, otherwise it authorizes.
            Post(app, data, "/EmpleadosC/QuavaNor/Postsp_PartidaAsientoDiario",
                new[] { "i_year", "i_mes", "i_partida", "s_usuario", "opcion" },
                body =>
                {
                    var row = Find(data, Asientos, r =>
                        Json.Same(Json.Str(r["Año"]), Json.Field(body, "i_year")) &&
                        Json.Same(Json.Str(r["Mes"]), Json.Field(body, "i_mes")) &&
                        Json.Same(Json.Str(r["Partida"]), Json.Field(body, "i_partida")) &&
                        Json.Str(r["Estado"]) == "P");
                    if (row == null)
                    {
                        return Json.Fail("La partida no está pendiente de aprobación.");
                    }
                    var deniega = !string.IsNullOrWhiteSpace(Json.Field(body, "i_motivo"));
                    row["Estado"] = deniega ? "D" : "A";
                    row["_motivo"] = Json.Field(body, "i_motivo") ?? "";
                    row["_decidio"] = Json.Field(body, "s_usuario");
                    return Json.Done(deniega ? "Partida denegada." : "Partida autorizada.");
                });

            // Classes.AutorReqInv: i_Opcion AUT authorizes (P to A as section head, A to R as HR), ANL annuls (to N).
            Post(app, data, "/EmpleadosC/QuavaNor/PostSP_AutorizacionReqInv",
                new[] { "i_usuario", "i_req_correlativo", "i_Opcion" },
                body =>
                {
                    var opcion = Json.Field(body, "i_Opcion").Trim().ToUpperInvariant();
                    if (opcion != "AUT" && opcion != "ANL")
                    {
                        return Json.Fail("La opción indicada no es válida.");
                    }
                    var row = Find(data, Requisiciones, r => Json.Same(Json.Str(r["req_correlativo"]), Json.Field(body, "i_req_correlativo")));
                    var estado = Json.Str(row?["req_estado"]);
                    if (row == null || estado == "N" || (opcion == "AUT" && estado == "R"))
                    {
                        return Json.Fail("La requisición no está pendiente.");
                    }
                    var usuario = Json.Field(body, "i_usuario");
                    if (opcion == "ANL")
                    {
                        row["req_estado"] = "N";
                        row["DescEstado"] = "Anulada";
                        row["usu_anula"] = usuario;
                        row["fecha_anula"] = Now();
                        return Json.Done("Requisición anulada.");
                    }
                    row["req_estado"] = estado == "P" ? "A" : "R";
                    row["DescEstado"] = estado == "P" ? "Autorizada por Jefe" : "Autorizada por RRHH";
                    row["usu_autoriza"] = usuario;
                    row["req_fAutoriza"] = Now();
                    return Json.Done("Requisición autorizada.");
                });

            // Classes.SolicitudesInfo: a report sent by e-mail (kept only).
            Post(app, data, "/EmpleadosC/QuavaNor/PostSP_SolicitudInfAPP",
                new[] { "username", "TipoSolicitud", "Opcion", "i_anio", "i_MesIni", "i_MesFin", "i_seccion" },
                body => Json.Done("Solicitud registrada; la información se envió a su correo."));

            // Classes.SolicitudEdificios: a classroom equipment report with its photo (kept only).
            Post(app, data, "/SolicitudesServicio/PostSP_SolicitudServicioEdificios",
                new[] { "i_codigoSalon", "i_descripcion", "i_usrname", "codigoSolicitante", "ImageArray" },
                body => Image(body) ?? Json.Done("Solicitud registrada."));

            // Classes.SolReporteFallainternet: a dorm internet fault with its photo (kept only).
            Post(app, data, "/FallaInternetDormitorios/PostSP_SolicitudFallaInternet",
                new[] { "i_edificio", "i_dormitorio", "i_ala", "i_cuarto", "i_txtComentario", "i_codigo", "i_username", "ImageArray" },
                body => Image(body) ?? Json.Done("Reporte registrado."));

            // Classes.GestionErrorSug: cod_Ges_Rec "0" an error (with a screenshot), "1" a suggestion (kept only).
            Post(app, data, "/GestionErroresSugerencias/PostSP_GestionErrores",
                new[] { "username", "email", "estado", "app", "descripcion", "cod_Ges_Rec" },
                body =>
                {
                    var tipo = Json.Field(body, "cod_Ges_Rec").Trim();
                    if (tipo != "0" && tipo != "1")
                    {
                        return Json.Fail("El tipo de gestión no es válido.");
                    }
                    if (tipo == "0")
                    {
                        var missing = Json.Missing(body, "ImageArray");
                        if (missing != null)
                        {
                            return Json.BadBody(missing);
                        }
                        return Image(body) ?? Json.Done("Error reportado a soporte.");
                    }
                    return Json.Done("Sugerencia enviada a soporte.");
                });

            // Classes.SolicitudesZALVOTIA: i_operaion "CAM" (change of the contribution percentage) or "RET" (withdrawal); kept only.
            Post(app, data, "/EmpleadosC/ZALVOTIA/PostSP_SolicitudesZALVOTIA",
                new[] { "i_operaion", "i_codigoEmpleado", "i_usuario" },
                body =>
                {
                    var operacion = Json.Field(body, "i_operaion").Trim().ToUpperInvariant();
                    string missing;
                    if (operacion == "CAM")
                    {
                        missing = Json.Missing(body, "i_NuevaAportacion", "i_quincena", "i_mes", "i_anio");
                        if (missing == null && (Json.Dec(body["i_NuevaAportacion"]) ?? 0) <= 0)
                        {
                            return Json.Fail("El porcentaje de aportación debe ser mayor que cero.");
                        }
                    }
                    else if (operacion == "RET")
                    {
                        missing = Json.Missing(body, "i_observacion");
                    }
                    else
                    {
                        return Json.Fail("La operación indicada no es válida.");
                    }
                    if (missing != null)
                    {
                        return Json.BadBody(missing);
                    }
                    if (data.UserByCode(Json.Field(body, "i_codigoEmpleado")) == null)
                    {
                        return Json.Fail("El empleado no está afiliado a ZALVOTIA.");
                    }
                    return Json.Done(operacion == "CAM" ? "Solicitud de cambio de aportación registrada." : "Solicitud de retiro registrada.");
                });

            // Classes.ServiciosRed: i_operacion "MOB" (a phone on the mobile network: brand and model)
            // or "VIS" (visitors: name, date, hour and devices); kept only.
            Post(app, data, "/SolicitudesServicio/PostSP_SolicitudServiciosRed",
                new[] { "i_operacion", "username" },
                body =>
                {
                    var tipo = Json.Field(body, "i_operacion").Trim().ToUpperInvariant();
                    var missing = tipo.StartsWith("MOB")
                        ? Json.Missing(body, "i_marcaTel", "i_modelo")
                        : tipo.StartsWith("VIS")
                            ? Json.Missing(body, "i_nombrePersona", "i_feha", "i_hora", "i_cantidadDispositivos")
                            : "i_operacion";
                    return missing != null ? Json.BadBody(missing) : Json.Done("Solicitud de acceso a la red registrada.");
                });
        }

        /// <summary>
        /// Maps a POST under /api: a JSON body with the required fields, then the handler (under the data
        /// lock); the body is kept when the handler succeeds.
        /// </summary>
        private static void Post(WebApplication app, StandInData data, string path, string[] required, Func<JsonNode, IResult> handle)
        {
            app.MapPost("/api" + path, async (HttpRequest request) =>
            {
                var body = await Json.ReadBody(request);
                var missing = Json.Missing(body, required);
                if (body == null || missing != null)
                {
                    return Json.BadBody(body == null ? null : missing);
                }
                lock (data.Sync)
                {
                    var result = handle(body);
                    if (result is IStatusCodeHttpResult status && (status.StatusCode ?? 200) < 300)
                    {
                        data.Keep(path, body);
                    }
                    return result;
                }
            });
        }

        private static JsonObject Find(StandInData data, string path, Func<JsonObject, bool> match) =>
            data.Rows(path)?.OfType<JsonObject>().FirstOrDefault(match);

        /// <summary>A failure when ImageArray is not Base64 (byte[] as Newtonsoft writes it), else null.</summary>
        private static IResult Image(JsonNode body)
        {
            var image = Json.Field(body, "ImageArray");
            var buffer = new byte[image?.Length ?? 0];
            return image != null && Convert.TryFromBase64String(image, buffer, out var length) && length > 0
                ? null
                : Json.Fail("La imagen adjunta no es válida.");
        }

        private static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }
}
