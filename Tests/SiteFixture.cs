using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace MedicinaMuncii.Tests
{
    // Starts a copy of the web root with a fresh database the way the README does (start.sh on a
    // free loopback port) and talks to it as a browser does.
    public class SiteFixture : IDisposable
    {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "medicinamuncii-site-" + Guid.NewGuid().ToString("N"));
        private readonly HttpClient client;

        public SiteFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var web = new DirectoryInfo(Path.Combine(TestDatabase.Root, "MedicinaMuncii.UI.Mvc"));
            foreach (var file in web.GetFiles("*", SearchOption.AllDirectories).Where(f => !f.FullName.Contains("App_Data")))
            {
                string target = Path.Combine(directory, "site", file.FullName.Substring(web.FullName.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                file.CopyTo(target);
            }
            Script("", port);
            client = Client(port);
            // The first company is the medical office printed on the aptitude forms (HostCompanyID 1).
            Post("/Company/Create", "Name=Cabinet Medical Sanatatea", "address.City=Brasov");
        }

        private static HttpClient Client(int port)
        {
            return new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
            {
                BaseAddress = new Uri("http://127.0.0.1:" + port)
            };
        }

        private void Script(string arguments, int port)
        {
            var start = new ProcessStartInfo(Path.Combine(TestDatabase.Root, "start.sh"), arguments) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            start.EnvironmentVariables["WEBROOT"] = Path.Combine(directory, "site");
            start.EnvironmentVariables["RUNDIR"] = Path.Combine(directory, "run");
            var script = Process.Start(start);
            script.WaitForExit();
            Assert.Equal(0, script.ExitCode);
        }

        public string Get(string path)
        {
            return Answer(path, client.GetAsync(path).Result);
        }

        public HttpStatusCode Status(string path)
        {
            return client.GetAsync(path).Result.StatusCode;
        }

        // Deletes as the row's delete button does: a post with the anti-forgery token of the row's form on
        // the list page, fetched by this client or by a new visitor (a client with no cookies yet).
        public string Delete(string controller, object id, bool newVisitor = false)
        {
            var visitor = newVisitor ? Client(client.BaseAddress.Port) : client;
            string path = "/" + controller + "/Delete/" + id;
            string list = Answer("/" + controller + "/Index", visitor.GetAsync("/" + controller + "/Index").Result);
            string token = Regex.Match(list, path + "\" method=\"post\"><input name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)").Groups[1].Value;
            return Answer(path, visitor.PostAsync(path, new FormUrlEncodedContent(new Dictionary<string, string> { { "__RequestVerificationToken", token } })).Result);
        }

        // Posts the fields ("name=value", a name may repeat).
        public string Post(string path, params string[] fields)
        {
            var form = fields.Select(f => f.Split(new[] { '=' }, 2)).Select(f => new KeyValuePair<string, string>(f[0], f[1]));
            return Answer(path, client.PostAsync(path, new FormUrlEncodedContent(form)).Result);
        }

        // The page, or the place a redirect goes to; an error page fails the test.
        private static string Answer(string path, HttpResponseMessage response)
        {
            Assert.True(response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Found, path + ": " + response.StatusCode);
            return response.StatusCode == HttpStatusCode.Found ? response.Headers.Location.ToString() : response.Content.ReadAsStringAsync().Result;
        }

        // Reads the site's database: one line a row, columns joined by '|'; values are @p0, @p1...
        public string Sql(string query, params object[] values)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(directory, "site", "App_Data", "MedicinaMuncii.db")))
            {
                connection.Open();
                var command = new SQLiteCommand(query, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                var rows = new List<string>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
                    }
                }
                return string.Join("\n", rows);
            }
        }

        public string Log
        {
            get { return File.ReadAllText(Path.Combine(directory, "site", "App_Data", "MedicinaMuncii.log")); }
        }

        public int Id(string table, string name)
        {
            return int.Parse(Sql("select max(ID) from " + table + " where Name = @p0", name));
        }

        public void Dispose()
        {
            Script("stop", client.BaseAddress.Port);
            Directory.Delete(directory, true);
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
