using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DaldaZa.Api;
using DaldaZa.Host;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaldaZa.Tests
{
    /// <summary>
    /// One run of the app as the phone stand-in starts it, against a fresh API stand-in on a free
    /// loopback port. Commands go in as the host's input lines; what the host prints comes back.
    /// </summary>
    public sealed class Session : IDisposable
    {
        const string Separator = "------------------------------------------------------------";
        readonly Queue<string> input = new Queue<string>();
        readonly StringWriter output = new StringWriter();

        public WebApplication Api { get; }
        public string Folder { get; }
        public Phone Phone { get; private set; }

        /// <summary>Everything the host printed for the last Send.</summary>
        public string Output { get; private set; }

        public Session(Action<StandInData> seed = null)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Api = ApiStandIn.Create(new[] { "--urls=http://127.0.0.1:0" });
            seed?.Invoke(Api.Data());
            Api.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("URLBase", Api.Urls.First() + "/");
            Folder = Directory.CreateTempSubdirectory("daldaza").FullName;
            Restart();
        }

        /// <summary>Closes the app and starts it again on the same database.</summary>
        public string Restart()
        {
            var start = output.GetStringBuilder().Length;
            Phone = new Phone(() => input.Count > 0 ? input.Dequeue() : null, output);
            Phone.Start(new Config(Folder));
            Send();
            Output = output.ToString().Substring(start);
            return Output;
        }

        public string Send(params string[] lines)
        {
            foreach (var line in lines)
            {
                input.Enqueue(line);
            }
            var start = output.GetStringBuilder().Length;
            Phone.Run();
            Output = output.ToString().Substring(start);
            return Output;
        }

        /// <summary>The last screen the host printed.</summary>
        public string Screen
        {
            get
            {
                var all = output.ToString();
                var end = all.LastIndexOf(Separator);
                var begin = all.LastIndexOf(Separator, end - 1);
                return all.Substring(begin + Separator.Length, end - begin - Separator.Length);
            }
        }

        /// <summary>The number of the first line of the last screen that holds the text.</summary>
        public int Number(string text, int skip = 0)
        {
            var found = Screen.Split('\n').Select(l => Regex.Match(l, @"^\s*\[\s*(\d+)\] (.*)$"))
                .Where(m => m.Success && m.Groups[2].Value.Contains(text)).Skip(skip).FirstOrDefault();
            Assert.True(found != null, $"'{text}' no está en la pantalla:\n{Screen}");
            return int.Parse(found.Groups[1].Value);
        }

        public string Tap(string text, params string[] answers) =>
            Send(new[] { $"tap {Number(text)}" }.Concat(answers).ToArray());

        public string Type(string text, string value) => Send($"type {Number(text)} {value}");

        public string Pick(string text, int index) => Send($"pick {Number(text)} {index}");

        public string Date(string text, DateTime date) => Send($"date {Number(text)} {date:yyyy-MM-dd}");

        /// <summary>Signs in from the welcome page with e-mail (mode 1) or employee code (mode 2).</summary>
        public string SignIn(string user, string password, bool quanerio = false, bool remember = false)
        {
            Tap(quanerio ? "INGRESAR CON QUANERIO" : "INGRESAR CORREO SELBENIA");
            Type("campo \"Usuario\"", user);
            Type("campo \"Password\"", password);
            if (remember)
            {
                Tap("interruptor");
            }
            return Tap("botón: LOG IN");
        }

        public void Dispose()
        {
            Api.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)Api).Dispose();
        }
    }
}
