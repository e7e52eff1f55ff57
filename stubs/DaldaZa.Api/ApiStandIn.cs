// Stand-in for the company's REST API: builds the server (used by Program and, in-process, by tests).

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace DaldaZa.Api
{
    /// <summary>
    /// The API stand-in as a <see cref="WebApplication"/>. Each <see cref="Create"/> loads data.json
    /// afresh; its state lives in memory only.
    /// </summary>
    public static class ApiStandIn
    {
        /// <summary>Address used when no --urls argument (or ASPNETCORE_URLS) is given.</summary>
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>
        /// Builds the server. Arguments: --urls=ADDRESS (e.g. http://127.0.0.1:0 for a free port; after
        /// StartAsync, app.Urls holds the bound address) and --data=PATH (another seed file).
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args ?? Array.Empty<string>(),
                ContentRootPath = AppContext.BaseDirectory,
            });
            if (string.IsNullOrWhiteSpace(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls(DefaultUrl);
            }
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);

            var data = StandInData.Load(builder.Configuration["data"]);
            builder.Services.AddSingleton(data);

            var app = builder.Build();
            AuthEndpoints.UseTokenCheck(app, data);
            AuthEndpoints.Map(app, data);
            TableEndpoints.Map(app, data);
            RrhhEndpoints.Map(app, data);
            ClinicEndpoints.Map(app, data);
            PostEndpoints.Map(app, data);
            app.MapFallback(() => Json.Fail("No se encontró el recurso solicitado.", StatusCodes.Status404NotFound));
            return app;
        }

        /// <summary>The in-memory state of a server made by <see cref="Create"/>.</summary>
        public static StandInData Data(this WebApplication app) => app.Services.GetRequiredService<StandInData>();
    }
}
