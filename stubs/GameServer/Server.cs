// Stands in for the game's server: answers the game's JSON POSTs on http://127.0.0.1:PORT/
// (/startup, /event, /rankings) and keeps the received events in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Not shown, as it is a stub
    /// </summary>
    public class Server
    {
        private readonly List<ReceivedEvent> events = new List<ReceivedEvent>();
        private HttpListener listener;
        private Task loop;
        private string settings;
        private long settingsVersion;

        /// <summary>
        /// A copy of the events received so far, in arrival order.
        /// </summary>
        public List<ReceivedEvent> Events
        {
            get
            {
                lock (events)
                    return events.ToList();
            }
        }

        public void Start(int port, string settingsJson, long version)
        {
            settings = settingsJson;
            settingsVersion = version;
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            loop = Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Stop();
            loop.Wait();
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var status = 200;
            string reply;
            try
            {
                if (context.Request.HttpMethod != "POST" || (path != "/startup" && path != "/event" && path != "/rankings"))
                {
                    status = 404;
                    reply = "{}";
                }
                else
                {
                    JObject body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = JObject.Parse(reader.ReadToEnd());
                    reply = path == "/startup" ? Startup() : path == "/event" ? AddEvent(body) : Rankings(body);
                }
            }
            catch (Exception e)
            {
                status = 400;
                reply = JsonConvert.SerializeObject(new { error = e.Message });
            }

            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Startup()
        {
            return JsonConvert.SerializeObject(new { settingsVersion, settings = new JRaw(settings.Trim()) });
        }

        private string AddEvent(JObject body)
        {
            var received = new ReceivedEvent
            {
                Player = (string)body["player"],
                Name = (string)body["name"],
                Type = (string)body["type"],
                Data = (JObject)body["data"]
            };
            lock (events)
                events.Add(received);
            Console.WriteLine($"Event {received.Type} from {received.Player} ({received.Name}): {received.Data.ToString(Formatting.None)}");
            return "{}";
        }

        /// <summary>
        /// Score = highest level each player completed, best first; one page of rows.
        /// </summary>
        private string Rankings(JObject body)
        {
            var player = (string)body["player"];
            var page = (int)body["page"];
            var rows = (int)body["rows"];
            var scores = Events
                .Where(e => e.Type == "TrackLevel" && (bool)e.Data["completed"])
                .GroupBy(e => e.Player)
                .Select(g => new { player = g.Key, name = g.Last().Name, score = g.Max(e => (int)e.Data["number"]) })
                .OrderByDescending(s => s.score)
                .ToList();
            var rankings = scores
                .Select((s, i) => new { place = i + 1, s.name, s.score, you = s.player == player })
                .Skip(page * rows)
                .Take(rows);
            var pages = Math.Max(1, (scores.Count + rows - 1) / rows);
            return JsonConvert.SerializeObject(new { rankings, pages });
        }
    }
}
