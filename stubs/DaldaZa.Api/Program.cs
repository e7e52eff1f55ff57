// Stand-in for the company's REST API (the back end of the DaldaZa app). Not the real service:
// a plain server over the seed file data.json, written from the app's own calls and models.

namespace DaldaZa.Api
{
    /// <summary>
    /// Starts the stand-in on http://127.0.0.1:5080, or on the address given with --urls.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = ApiStandIn.Create(args);
            app.Start();
            Console.WriteLine("DaldaZa API (stand-in) escuchando en " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }
    }
}
