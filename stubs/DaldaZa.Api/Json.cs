// Stand-in for the company's REST API: small helpers to read JSON nodes, request bodies and dates.

using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace DaldaZa.Api
{
    /// <summary>
    /// Reading of seed rows and request bodies, and the plain answers of the stand-in.
    /// </summary>
    public static class Json
    {
        private static readonly string[] DayFirst = { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy H:mm:ss" };

        /// <summary>A scalar node as text: strings as they are, numbers and booleans as written.</summary>
        public static string Str(JsonNode node)
        {
            if (node is JsonValue value)
            {
                if (value.TryGetValue(out string text))
                {
                    return text;
                }
                return value.ToJsonString();
            }
            return null;
        }

        public static int? Int(JsonNode node) =>
            int.TryParse(Str(node), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : (int?)null;

        public static decimal? Dec(JsonNode node) =>
            decimal.TryParse(Str(node), NumberStyles.Number, CultureInfo.InvariantCulture, out var n) ? n : (decimal?)null;

        public static bool Bool(JsonNode node) =>
            node is JsonValue value && value.TryGetValue(out bool b) && b;

        /// <summary>
        /// Equal as numbers when both are numbers ("03" = "3"), else equal ignoring case.
        /// </summary>
        public static bool Same(string a, string b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            a = a.Trim();
            b = b.Trim();
            if (decimal.TryParse(a, NumberStyles.Number, CultureInfo.InvariantCulture, out var x) &&
                decimal.TryParse(b, NumberStyles.Number, CultureInfo.InvariantCulture, out var y))
            {
                return x == y;
            }
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A date written in a row or a body: "dd/MM/yyyy" when it has slashes, else ISO 8601
        /// (an offset, if any, is turned into local time).
        /// </summary>
        public static DateTime? Date(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            text = text.Trim();
            if (text.Contains('/') &&
                DateTime.TryParseExact(text, DayFirst, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dayFirst))
            {
                return dayFirst;
            }
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var iso))
            {
                return iso;
            }
            return null;
        }

        /// <summary>
        /// A date sent in a query in the given format (e.g. "dd/MM/yyyy"); any of '/', '-', '.' is taken
        /// as the separator, since the app formats with the culture's date separator.
        /// </summary>
        public static DateTime? QueryDate(string text, string format)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            text = text.Trim();
            if (!string.IsNullOrEmpty(format))
            {
                var value = Normalize(text);
                var pattern = Normalize(format);
                if (DateTime.TryParseExact(value, pattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out var exact))
                {
                    return exact;
                }
            }
            return Date(text);
        }

        private static string Normalize(string text) => text.Replace('-', '/').Replace('.', '/');

        /// <summary>A field of a body as text; null when absent or null.</summary>
        public static string Field(JsonNode body, string name) => Str(body?[name]);

        /// <summary>
        /// The first required field that is absent, null or empty text, or null when all are there.
        /// </summary>
        public static string Missing(JsonNode body, params string[] names)
        {
            foreach (var name in names)
            {
                var node = body?[name];
                if (node == null || (node is JsonValue v && v.TryGetValue(out string s) && string.IsNullOrWhiteSpace(s)))
                {
                    return name;
                }
            }
            return null;
        }

        /// <summary>The request body as JSON, or null when it is not JSON.</summary>
        public static async Task<JsonNode> ReadBody(HttpRequest request)
        {
            try
            {
                return await JsonNode.ParseAsync(request.Body);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A JSON answer (array, object, scalar or null).</summary>
        public static IResult Ok(JsonNode node) =>
            Results.Content(StandInData.ToJson(node), "application/json; charset=utf-8");

        /// <summary>The small object answered to a POST that succeeded.</summary>
        public static IResult Done(string message) =>
            Ok(new JsonObject { ["Resultado"] = "OK", ["Mensaje"] = message });

        /// <summary>A failure: the status and a short Spanish text, which the app shows as it is.</summary>
        public static IResult Fail(string message, int status = StatusCodes.Status400BadRequest) =>
            Results.Text(message, "text/plain; charset=utf-8", statusCode: status);

        /// <summary>The answer for a body that is missing or lacks a field the app always sends.</summary>
        public static IResult BadBody(string field) =>
            Fail(field == null
                ? "La solicitud no tiene un cuerpo JSON válido."
                : $"Falta el dato requerido '{field}'.");
    }
}
