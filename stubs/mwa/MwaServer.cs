/*
 * Stand-in for the MWA REST server (the media-workflow server that orders the file copies between
 * the devices and their destinations). It listens on 127.0.0.1 only and keeps providers, locations,
 * sessions and activity instances (transfer and retrieve jobs) in memory. It copies no files: a job
 * moves QUEUED -> IN_PROGRESS -> COMPLETED on its own timer, except the jobs of camera control units
 * (serverModel HDCU-*), which the device copies and Ingest reports through REQUEST_UPDATE.
 * Paths (relative to http://127.0.0.1:<port>/):
 *   POST activities/<template>/<version>              body [{key,value}]  -> the new activity instance
 *   GET|DELETE activity-instances[?filter=..&sort=..&offset=..&limit=..]
 *   GET|DELETE activity-instances/<id>
 *   PUT|POST activity-instances/<id>?operation=REQUEST_CANCEL|REQUEST_STREAM_CANCEL|REQUEST_UPDATE|REQUEST_ERROR_UPDATE
 *   GET|POST providers|locations|sessions[?filter..]  and  GET|PUT|DELETE providers|locations|sessions/<id>
 * Lists answer {totalCount,count,models}. At start it holds the gateway providers PWS-4400Gateway and
 * URMGateway, whose endpoints point at the stand-in gateway (127.0.0.1, gatewayPort, gatewayPort+1, ...).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace MwaStandIn
{
    public sealed class MwaServer : IDisposable
    {
        static readonly string[] Registries = { "providers", "locations", "sessions" };
        static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly string[] TerminalStates = { "COMPLETED", "ERROR", "CANCELLED", "MANUAL_COMPLETED" };

        readonly object gate = new object();
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, List<JsonObject>> store = new Dictionary<string, List<JsonObject>>();
        readonly Timer timer;

        public int Port { get; }

        MwaServer(int port, int gatewayPort, int gatewaysPerType, int stepMilliseconds)
        {
            Port = port;
            foreach (var name in Registries.Append("activity-instances"))
            {
                store[name] = new List<JsonObject>();
            }
            int next = gatewayPort;
            foreach (var type in new[] { "PWS-4400Gateway", "URMGateway" })
            {
                for (int i = 1; i <= gatewaysPerType; i++)
                {
                    store["providers"].Add(new JsonObject
                    {
                        ["id"] = NewId(), ["name"] = type + "-" + i, ["providerTypeName"] = type, ["active"] = true, ["exposure"] = true,
                        ["endpointList"] = new JsonArray(new JsonObject { ["endpointType"] = "gateway", ["host"] = "127.0.0.1", ["port"] = next++, ["user"] = "", ["password"] = "" }),
                        ["localPerspectiveList"] = new JsonArray(), ["propertyList"] = new JsonArray(),
                    });
                }
            }
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Task.Run(Listen);
            timer = new Timer(_ => Step(), null, stepMilliseconds, stepMilliseconds);
        }

        /// <summary>Starts the stand-in on 127.0.0.1:port; a job advances one state every stepMilliseconds.</summary>
        public static MwaServer Start(int port, int gatewayPort = 9000, int gatewaysPerType = 1, int stepMilliseconds = 1000)
        {
            return new MwaServer(port, gatewayPort, gatewaysPerType, stepMilliseconds);
        }

        public void Dispose()
        {
            timer.Dispose();
            listener.Close();
        }

        async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            string text;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                // The raw URL keeps '+' in sort=name+; values are unescaped one by one.
                string raw = context.Request.RawUrl;
                int q = raw.IndexOf('?');
                var path = (q < 0 ? raw : raw.Substring(0, q)).Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                var query = Query.Parse(q < 0 ? string.Empty : raw.Substring(q + 1));
                JsonNode result;
                lock (gate)
                {
                    result = Route(context.Request.HttpMethod, path, query, body);
                }
                if (result == null)
                {
                    status = 404;
                    text = "{\"success\":false,\"code\":\"NOT_FOUND\"}";
                }
                else
                {
                    text = result.ToJsonString(Output);
                }
            }
            catch (Exception e)
            {
                status = 400;
                text = new JsonObject { ["success"] = false, ["code"] = e.Message }.ToJsonString();
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        JsonNode Route(string method, string[] path, Query query, string body)
        {
            if (path.Length == 3 && path[0] == "activities" && method == "POST")
            {
                return CreateJob(path[1], path[2], body);
            }
            if (path.Length < 1 || path.Length > 2 || !store.ContainsKey(path[0]))
            {
                throw new InvalidOperationException("unknown path " + string.Join("/", path));
            }
            var items = store[path[0]];
            bool jobs = path[0] == "activity-instances";
            if (path.Length == 1)
            {
                switch (method)
                {
                    case "GET":
                        return query.Page(items);
                    case "DELETE":
                        var gone = query.Select(items);
                        items.RemoveAll(gone.Contains);
                        return new JsonObject { ["success"] = true, ["count"] = gone.Count };
                    case "POST":
                        if (jobs) break;
                        var created = JsonNode.Parse(body).AsObject();
                        created["id"] = NewId();
                        items.Add(created);
                        return created.DeepClone();
                }
                throw new InvalidOperationException("unknown method " + method);
            }
            var item = items.FirstOrDefault(x => (string)x["id"] == path[1]);
            if (item == null)
            {
                return null;
            }
            switch (method)
            {
                case "GET":
                    return item.DeepClone();
                case "DELETE":
                    items.Remove(item);
                    return item;
                case "PUT":
                case "POST":
                    if (jobs)
                    {
                        Operate(item, query.Get("operation"), body);
                        return item.DeepClone();
                    }
                    if (method == "POST") break;
                    var replaced = JsonNode.Parse(body).AsObject();
                    replaced["id"] = item["id"].GetValue<string>();
                    items[items.IndexOf(item)] = replaced;
                    return replaced.DeepClone();
            }
            throw new InvalidOperationException("unknown method " + method);
        }

        JsonNode CreateJob(string template, string version, string body)
        {
            var inputs = new JsonArray();
            var properties = new JsonObject();
            foreach (var pair in JsonNode.Parse(body).AsArray())
            {
                string key = (string)pair["key"];
                if (key == "Properties")
                {
                    foreach (var p in JsonNode.Parse((string)pair["value"]).AsArray())
                    {
                        properties[(string)p["name"]] = (string)p["value"];
                    }
                }
                else
                {
                    inputs.Add(new JsonObject { ["key"] = key, ["value"] = (string)pair["value"] });
                }
            }
            var job = new JsonObject
            {
                ["id"] = NewId(), ["parentId"] = null, ["name"] = null,
                ["templateName"] = template, ["templateVersion"] = version, ["templateId"] = template + "/" + version,
                ["progress"] = 0, ["startTime"] = null, ["endTime"] = null, ["updateTime"] = Now(),
                ["status"] = new JsonObject { ["name"] = "QUEUED", ["error"] = false, ["terminated"] = false, ["stable"] = false, ["cancel"] = false },
                ["statusDetails"] = new JsonObject { ["result"] = new JsonObject { ["success"] = true, ["code"] = "" }, ["deviceResponse"] = null, ["deviceResponseDetails"] = null },
                ["inputDetailsList"] = inputs, ["outputDetailList"] = new JsonArray(),
                ["properties"] = properties,
            };
            store["activity-instances"].Add(job);
            return job.DeepClone();
        }

        void Operate(JsonObject job, string operation, string body)
        {
            var pairs = string.IsNullOrWhiteSpace(body) ? new JsonArray() : JsonNode.Parse(body).AsArray();
            var values = pairs.ToDictionary(x => (string)x["key"], x => (string)x["value"]);
            values.TryGetValue("dest", out string dest);
            values.Remove("dest");
            switch (operation)
            {
                case "REQUEST_CANCEL":
                case "REQUEST_STREAM_CANCEL":
                    if (Terminated(job)) return;
                    string state = (string)job["status"]["name"] == "IN_PROGRESS" ? "CANCELLING" : "CANCELLED";
                    SetStatus(job, state, dest);
                    return;
                case "REQUEST_ERROR_UPDATE":
                    values["status"] = "ERROR";
                    job["statusDetails"]["result"] = new JsonObject { ["success"] = false, ["code"] = values.GetValueOrDefault("errorCode", "") };
                    break;
                case "REQUEST_UPDATE":
                    break;
                default:
                    throw new InvalidOperationException("unknown operation " + operation);
            }
            if (values.TryGetValue("status", out string status))
            {
                SetStatus(job, status, dest);
                values.Remove("status");
            }
            foreach (var value in values)
            {
                if (value.Key == "progress" && int.TryParse(value.Value, out int progress))
                {
                    job["progress"] = progress;
                }
                if ((value.Key == "startTime" || value.Key == "endTime" || value.Key == "updateTime") && long.TryParse(value.Value, out long time))
                {
                    job[value.Key] = time;
                }
                if (!SetTransfers(job, dest, value.Key, value.Value))
                {
                    var outputs = job["outputDetailList"].AsArray();
                    var old = outputs.FirstOrDefault(x => (string)x["key"] == value.Key);
                    if (old != null) outputs.Remove(old);
                    outputs.Add(new JsonObject { ["key"] = value.Key, ["value"] = value.Value });
                }
            }
            job["updateTime"] = Now();
        }

        /// <summary>Moves every job that runs on its own one state on.</summary>
        void Step()
        {
            lock (gate)
            {
                foreach (var job in store["activity-instances"].Where(x => !Terminated(x)))
                {
                    string state = (string)job["status"]["name"];
                    if (state == "CANCELLING")
                    {
                        SetStatus(job, "CANCELLED", null);
                        continue;
                    }
                    if ((Input(job["inputDetailsList"].AsArray(), "serverModel") ?? string.Empty).StartsWith("HDCU"))
                    {
                        continue;
                    }
                    if (state == "QUEUED" || state == "READY")
                    {
                        job["startTime"] = Now();
                        SetTransfers(job, null, "startTime", Now().ToString());
                        SetStatus(job, "IN_PROGRESS", null);
                        SetProgress(job, 50);
                    }
                    else if (state == "IN_PROGRESS")
                    {
                        job["endTime"] = Now();
                        SetTransfers(job, null, "endTime", Now().ToString());
                        SetStatus(job, "COMPLETED", null);
                        SetProgress(job, 100);
                    }
                }
            }
        }

        static void SetProgress(JsonObject job, int progress)
        {
            job["progress"] = progress;
            SetTransfers(job, null, "progress", progress.ToString());
        }

        static void SetStatus(JsonObject job, string state, string dest)
        {
            bool terminated = TerminalStates.Contains(state);
            job["status"] = new JsonObject
            {
                ["name"] = state, ["error"] = state == "ERROR", ["terminated"] = terminated, ["stable"] = terminated, ["cancel"] = state.StartsWith("CANCEL"),
            };
            job["updateTime"] = Now();
            SetTransfers(job, dest, "status", state);
            SetTransfers(job, dest, "updateTime", Now().ToString());
        }

        /// <summary>
        /// Sets an element of the transfers in properties.default (those with the given dest, or all).
        /// False when the transfers have no such element.
        /// </summary>
        static bool SetTransfers(JsonObject job, string dest, string name, string value)
        {
            var properties = job["properties"].AsObject();
            if (!properties.ContainsKey("default"))
            {
                return false;
            }
            var detail = Xml((string)properties["default"]);
            var transfers = detail.Elements("transfer").Where(x => dest == null || (string)x.Element("dest") == dest).ToList();
            if (!transfers.Any(x => x.Element(name) != null))
            {
                return false;
            }
            transfers.ForEach(x => x.SetElementValue(name, value));
            properties["default"] = detail.ToString(SaveOptions.DisableFormatting);
            return true;
        }

        /// <summary>The XML values are written with a byte order mark in front.</summary>
        static XElement Xml(string text)
        {
            return XElement.Parse(text.TrimStart('\uFEFF'));
        }

        static string Input(JsonArray inputs, string key)
        {
            return inputs.Where(x => (string)x["key"] == key).Select(x => (string)x["value"]).FirstOrDefault();
        }

        static bool Terminated(JsonObject job)
        {
            return (bool)job["status"]["terminated"];
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
