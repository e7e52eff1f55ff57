// Stand-in for the company's REST API: the token endpoint, the two logins, the password notice and
// the version check (the open endpoints), and the bearer-token check for every other one.

using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DaldaZa.Api
{
    /// <summary>
    /// Sign-in endpoints. Users are the seed's "users"; the token password is the seed's token secret.
    /// </summary>
    public static class AuthEndpoints
    {
        /// <summary>Method and path of the endpoints answered without a token.</summary>
        private static readonly (string Method, string Path)[] Open =
        {
            ("POST", "/Token"),
            ("POST", "/api/Users/LoginEmpleado"),
            ("POST", "/api/Users/LoginQuanerio"),
            ("GET", "/api/Users/GetPA_VerificarPassword"),
            ("GET", "/api/Users/API_VerificarVersionAPP"),
        };

        /// <summary>Answers 401 to any other request without a valid "bearer" token.</summary>
        public static void UseTokenCheck(WebApplication app, StandInData data)
        {
            app.Use(async (context, next) =>
            {
                var request = context.Request;
                var open = Open.Any(o =>
                    string.Equals(o.Method, request.Method, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(o.Path, request.Path.Value?.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));
                if (open || data.IsAuthorized(request.Headers.Authorization.FirstOrDefault()))
                {
                    await next();
                    return;
                }
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                context.Response.ContentType = "text/plain; charset=utf-8";
                await context.Response.WriteAsync("Se ha denegado la autorización para esta solicitud.");
            });
        }

        public static void Map(WebApplication app, StandInData data)
        {
            // Password grant: a known user name (or an app user such as "appuser") and the app secret.
            app.MapPost("/Token", async (HttpRequest request) =>
            {
                if (!request.HasFormContentType)
                {
                    return TokenError("invalid_request", "La solicitud debe enviarse como formulario.");
                }
                var form = await request.ReadFormAsync();
                if (form["grant_type"].FirstOrDefault() != "password")
                {
                    return TokenError("unsupported_grant_type", "El tipo de concesión no es compatible.");
                }
                string userName = form["username"].FirstOrDefault()?.Trim();
                string password = form["password"].FirstOrDefault();
                lock (data.Sync)
                {
                    var token = data.Seed["token"];
                    var known = data.UserByName(userName) != null ||
                                ((JsonArray)token?["appUsers"] ?? new JsonArray())
                                    .Any(u => string.Equals(Json.Str(u), userName, StringComparison.OrdinalIgnoreCase));
                    if (!known || password != Json.Str(token?["secret"]))
                    {
                        return TokenError("invalid_grant", "El nombre de usuario o la contraseña no son correctos.");
                    }
                    var accessToken = data.IssueToken(out var issued, out var expires);
                    return Json.Ok(new JsonObject
                    {
                        ["access_token"] = accessToken,
                        ["token_type"] = "bearer",
                        ["expires_in"] = (int)(expires - issued).TotalSeconds - 1,
                        ["userName"] = userName,
                        [".issued"] = issued.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        [".expires"] = expires.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    });
                }
            });

            // Institutional login: Email is the user name (the app strips the domain) and the e-mail password.
            app.MapPost("/api/Users/LoginEmpleado", async (HttpRequest request) =>
            {
                var body = await Json.ReadBody(request);
                var missing = Json.Missing(body, "Email", "Password");
                if (body == null || missing != null)
                {
                    return Json.Fail("Usuario o contraseña incorrecta");
                }
                var name = Json.Field(body, "Email").Trim();
                var at = name.IndexOf('@');
                if (at > 0)
                {
                    name = name.Substring(0, at);
                }
                lock (data.Sync)
                {
                    var user = data.UserByName(name);
                    if (user == null || Json.Str(user["Password"]) != Json.Field(body, "Password"))
                    {
                        return Json.Fail("Usuario o contraseña incorrecta");
                    }
                    return Json.Ok(UserAnswer(user));
                }
            });

            // Quanerio login: Email is the employee code as typed, Password the Quanerio password.
            app.MapPost("/api/Users/LoginQuanerio", async (HttpRequest request) =>
            {
                var body = await Json.ReadBody(request);
                var missing = Json.Missing(body, "Email", "Password");
                if (body == null || missing != null)
                {
                    return Json.Fail("Usuario o contraseña incorrecta");
                }
                lock (data.Sync)
                {
                    var user = data.UserByCode(Json.Field(body, "Email"));
                    if (user == null || Json.Str(user["PasswordQuanerio"]) != Json.Field(body, "Password"))
                    {
                        return Json.Fail("Usuario o contraseña incorrecta");
                    }
                    if (Json.Bool(user["MustChangePassword"]))
                    {
                        return Json.Fail("Debe pasar por las oficinas de RRHH para hacer efectivo el cambio de contraseña.");
                    }
                    return Json.Ok(UserAnswer(user));
                }
            });

            // 1 when the employee must change the Quanerio password at HR first, else 0.
            app.MapGet("/api/Users/GetPA_VerificarPassword", (HttpRequest request) =>
            {
                lock (data.Sync)
                {
                    var user = data.UserByCode(request.Query["username"].FirstOrDefault());
                    return Json.Ok(JsonValue.Create(user != null && Json.Bool(user["MustChangePassword"]) ? 1 : 0));
                }
            });

            // "A" when the app is the current version, else "<message>*<address of the new version>".
            app.MapGet("/api/Users/API_VerificarVersionAPP", (HttpRequest request) =>
            {
                lock (data.Sync)
                {
                    var current = data.Seed["app"];
                    var version = request.Query["i_CurrentVersion"].FirstOrDefault()?.Trim();
                    var answer = version == Json.Str(current?["version"])
                        ? "A"
                        : Json.Str(current?["message"]) + "*" + Json.Str(current?["url"]);
                    return Json.Ok(JsonValue.Create(answer));
                }
            });
        }

        /// <summary>The User the app stores (models User): no password goes out.</summary>
        public static JsonObject UserAnswer(JsonObject user)
        {
            var answer = new JsonObject();
            foreach (var name in new[] { "Cod_Usuario", "UserName", "Email", "Nombres", "Apellidos", "DisplayName", "TokenId", "Cod_Rol", "CodigoEmpleado" })
            {
                answer[name] = user[name]?.DeepClone();
            }
            return answer;
        }

        private static IResult TokenError(string error, string description) =>
            Results.Content(
                StandInData.ToJson(new JsonObject { ["error"] = error, ["error_description"] = description }),
                "application/json; charset=utf-8",
                statusCode: StatusCodes.Status400BadRequest);
    }
}
