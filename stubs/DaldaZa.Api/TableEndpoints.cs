// Stand-in for the company's REST API: the GET endpoints answered from the rows of data.json.

using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DaldaZa.Api
{
    /// <summary>
    /// Each entry of the seed's "endpoints" is one GET path under /api. It answers the rows whose
    /// fields match the request's query values, as a bare array, or (with "single": true) the first
    /// such row, or null. Row fields whose names start with "_" are keys only and are not answered.
    /// <para>A filter is {"param", "field" | "fields", "op", "value", "optional", "any", "when", "format"}:</para>
    /// <list type="bullet">
    /// <item>param: the query name; or value: a constant instead of a query value.</item>
    /// <item>field(s): the row field(s) compared; a row field holding an array matches when any item does.</item>
    /// <item>op: eq (default; as numbers when both are numbers, else ignoring case), contains, prefix,
    /// from / to (row date on or after / on or before the query date), year (row date in that year),
    /// month (row date in the year and month of the query date).</item>
    /// <item>format: how the app writes the query date (e.g. "dd/MM/yyyy").</item>
    /// <item>optional: an absent or empty query value does not filter (otherwise no row matches).</item>
    /// <item>any: query values that mean "all" (e.g. ["0"]).</item>
    /// <item>when: {"query name": "value"}: the filter applies only when those query values are sent.</item>
    /// </list>
    /// </summary>
    public static class TableEndpoints
    {
        public static void Map(WebApplication app, StandInData data)
        {
            foreach (var endpoint in data.Endpoints)
            {
                var path = Json.Str(endpoint["path"]);
                app.MapGet("/api" + path, (HttpRequest request) =>
                {
                    lock (data.Sync)
                    {
                        return Json.Ok(Answer(data.Endpoint(path), request.Query));
                    }
                });
            }
        }

        /// <summary>The answer of a seed endpoint to a query.</summary>
        public static JsonNode Answer(JsonObject endpoint, IQueryCollection query)
        {
            var filters = endpoint["filters"] as JsonArray ?? new JsonArray();
            var rows = (endpoint["rows"] as JsonArray ?? new JsonArray())
                .OfType<JsonObject>()
                .Where(row => Matches(row, filters, query))
                .Select(Visible);
            if (Json.Bool(endpoint["single"]))
            {
                return rows.FirstOrDefault();
            }
            return new JsonArray(rows.Cast<JsonNode>().ToArray());
        }

        /// <summary>A copy of the row without its "_" key fields.</summary>
        public static JsonObject Visible(JsonObject row)
        {
            var copy = new JsonObject();
            foreach (var pair in row)
            {
                if (!pair.Key.StartsWith("_"))
                {
                    copy[pair.Key] = pair.Value?.DeepClone();
                }
            }
            return copy;
        }

        /// <summary>True when the row passes every filter for this query.</summary>
        public static bool Matches(JsonObject row, JsonArray filters, IQueryCollection query)
        {
            foreach (var filter in filters.OfType<JsonObject>())
            {
                if (filter["when"] is JsonObject when &&
                    !when.All(pair => Json.Same(query[pair.Key].FirstOrDefault(), Json.Str(pair.Value))))
                {
                    continue;
                }
                var expected = filter.ContainsKey("value")
                    ? Json.Str(filter["value"])
                    : query[Json.Str(filter["param"])].FirstOrDefault();
                if (string.IsNullOrWhiteSpace(expected))
                {
                    if (Json.Bool(filter["optional"]))
                    {
                        continue;
                    }
                    return false;
                }
                expected = expected.Trim();
                if (filter["any"] is JsonArray any && any.Any(a => Json.Same(Json.Str(a), expected)))
                {
                    continue;
                }
                var fields = filter["fields"] is JsonArray names
                    ? names.Select(Json.Str)
                    : new[] { Json.Str(filter["field"]) };
                var op = Json.Str(filter["op"]) ?? "eq";
                var format = Json.Str(filter["format"]);
                if (!fields.Any(name => FieldMatches(row[name], op, expected, format)))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool FieldMatches(JsonNode node, string op, string expected, string format)
        {
            if (node is JsonArray items)
            {
                return items.Any(item => FieldMatches(item, op, expected, format));
            }
            var actual = Json.Str(node);
            if (actual == null)
            {
                return false;
            }
            switch (op)
            {
                case "eq":
                    return Json.Same(actual, expected);
                case "contains":
                    return actual.Contains(expected, StringComparison.OrdinalIgnoreCase);
                case "prefix":
                    return actual.Trim().StartsWith(expected, StringComparison.OrdinalIgnoreCase);
            }
            var date = Json.Date(actual);
            if (date == null)
            {
                return false;
            }
            if (op == "year")
            {
                return Json.Same(date.Value.Year.ToString(), expected);
            }
            var wanted = Json.QueryDate(expected, format);
            if (wanted == null)
            {
                return false;
            }
            switch (op)
            {
                case "from":
                    return date.Value.Date >= wanted.Value.Date;
                case "to":
                    return date.Value.Date <= wanted.Value.Date;
                case "month":
                    return date.Value.Year == wanted.Value.Year && date.Value.Month == wanted.Value.Month;
            }
            throw new InvalidOperationException($"Unknown filter op '{op}'.");
        }
    }
}
