// Stand-in for the company's REST API: the in-memory state, loaded afresh from data.json by each
// ApiStandIn.Create. Nothing is written back to disk.

using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DaldaZa.Api
{
    /// <summary>
    /// The seed (data.json) as JSON nodes, the tokens issued and the bodies received. Tests may change
    /// any node (users, endpoint rows...) before they send requests; handlers read the nodes on every
    /// request. Lock <see cref="Sync"/> when changing it while requests run.
    /// </summary>
    public sealed class StandInData
    {
        private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        private readonly ConcurrentDictionary<string, DateTime> tokens = new ConcurrentDictionary<string, DateTime>();

        private StandInData(JsonObject seed, string path)
        {
            Seed = seed;
            FilePath = path;
        }

        /// <summary>Guards every read and change of the nodes.</summary>
        public object Sync { get; } = new object();

        /// <summary>The whole seed file as loaded.</summary>
        public JsonObject Seed { get; }

        /// <summary>The data.json that was read.</summary>
        public string FilePath { get; }

        /// <summary>Employees who can sign in (seed "users").</summary>
        public JsonArray Users => (JsonArray)Seed["users"];

        /// <summary>Vacation and permit requests (seed "hrRequests").</summary>
        public JsonArray HrRequests => (JsonArray)Seed["hrRequests"];

        /// <summary>Clinic hours and booked appointments (seed "clinic").</summary>
        public JsonObject Clinic => (JsonObject)Seed["clinic"];

        /// <summary>The last id given to a new request, so that a deleted request's id is not given again.</summary>
        public int LastHrRequestId { get; set; }

        /// <summary>Bodies of the POSTs received, by path (without "/api").</summary>
        public ConcurrentDictionary<string, List<JsonNode>> Received { get; } =
            new ConcurrentDictionary<string, List<JsonNode>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads data.json: the given path, else beside the assembly, else stubs/DaldaZa.Api/data.json
        /// above the current or base folder.
        /// </summary>
        public static StandInData Load(string path)
        {
            path = path ?? FindSeed();
            var seed = (JsonObject)JsonNode.Parse(File.ReadAllText(path),
                documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            return new StandInData(seed, path);
        }

        private static string FindSeed()
        {
            var beside = Path.Combine(AppContext.BaseDirectory, "data.json");
            if (File.Exists(beside))
            {
                return beside;
            }
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "stubs", "DaldaZa.Api", "data.json");
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            throw new FileNotFoundException("data.json of the API stand-in was not found.");
        }

        #region Endpoints of the seed
        /// <summary>The GET endpoints answered from seed rows (seed "endpoints").</summary>
        public IEnumerable<JsonObject> Endpoints => ((JsonArray)Seed["endpoints"]).OfType<JsonObject>();

        /// <summary>The seed endpoint of a path such as "/Seguridad/GetSP_MenuSelbeniaEmpleado".</summary>
        public JsonObject Endpoint(string path) =>
            Endpoints.FirstOrDefault(e => string.Equals(Json.Str(e["path"]), path, StringComparison.OrdinalIgnoreCase));

        /// <summary>The rows of a seed endpoint, to read or change.</summary>
        public JsonArray Rows(string path) => (JsonArray)Endpoint(path)?["rows"];
        #endregion

        #region Users and tokens
        /// <summary>The user whose UserName matches (case-insensitive), or null.</summary>
        public JsonObject UserByName(string userName) =>
            Users.OfType<JsonObject>().FirstOrDefault(u =>
                string.Equals(Json.Str(u["UserName"]), userName?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>The user with this employee code, or null.</summary>
        public JsonObject UserByCode(string code) =>
            Users.OfType<JsonObject>().FirstOrDefault(u => Json.Same(Json.Str(u["CodigoEmpleado"]), code?.Trim()));

        /// <summary>Issues a bearer token valid for the seed's token hours and returns it.</summary>
        public string IssueToken(out DateTimeOffset issued, out DateTimeOffset expires)
        {
            var hours = Json.Int(Seed["token"]?["hours"]) ?? 24;
            issued = DateTimeOffset.Now;
            expires = issued.AddHours(hours);
            var token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=') +
                        Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
            token = token.Replace('+', '-').Replace('/', '_');
            tokens[token] = expires.LocalDateTime;
            return token;
        }

        /// <summary>Issues a token without the token endpoint (for tests that call the API directly).</summary>
        public string IssueToken() => IssueToken(out _, out _);

        /// <summary>True for "bearer &lt;token&gt;" with a token issued here and not expired.</summary>
        public bool IsAuthorized(string header)
        {
            if (string.IsNullOrWhiteSpace(header))
            {
                return false;
            }
            var parts = header.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 2 &&
                   parts[0].Equals("bearer", StringComparison.OrdinalIgnoreCase) &&
                   tokens.TryGetValue(parts[1].Trim(), out var expires) &&
                   expires > DateTime.Now;
        }
        #endregion

        /// <summary>Keeps a POST body for later inspection.</summary>
        public void Keep(string path, JsonNode body)
        {
            var list = Received.GetOrAdd(path, _ => new List<JsonNode>());
            lock (list)
            {
                list.Add(body?.DeepClone());
            }
        }

        /// <summary>A node as JSON text (accents kept as they are).</summary>
        public static string ToJson(JsonNode node) => node == null ? "null" : node.ToJsonString(WriteOptions);
    }
}
