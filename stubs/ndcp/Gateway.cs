/*
 * Stand-in for the device side of ms.ndcp: an in-process gateway that serves one simulated device
 * per loopback address and port, and the client-side reader that delivers its answers. A client
 * owns one reader thread; every request is answered on it, in order, by the device object it
 * names, and the answer goes to the listener the wrapper registered. Devices keep real state
 * (objects, properties, per-kind state in the *Sim classes, one file per kind) and push property
 * changes to subscribed objects. The gateway also answers the encrypted connection request with
 * the private key of the stand-in's own key pair (keys/gateway-*.pem).
 *
 * Adding behaviour to an object kind touches only that kind's file: a listener slot and response
 * struct, a Module1 entry point that Sends to the simulator method, and the method itself, which
 * runs under the device lock and returns Reply.Ok(fields) or Refuse(code, message); Change()
 * pushes property changes to subscribed objects.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ms.ndcp.sim
{
    /// <summary>The answer to one request: decoded body fields, or an error.</summary>
    public sealed class Reply
    {
        public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();
        public string ErrorId { get; private set; }
        public int Code { get; private set; }
        public int Detail { get; private set; }
        public string Message { get; private set; }
        public bool IsError { get { return Code != 0; } }
        internal uint MessageId;

        public static Reply Ok(params (string, object)[] fields)
        {
            Reply r = new Reply();
            foreach (var f in fields)
                r.Fields[f.Item1] = f.Item2;
            return r;
        }

        /// <summary>Makes this answer an error, keeping its body fields.</summary>
        public Reply WithError(Reply error)
        {
            ErrorId = error.ErrorId;
            Code = error.Code;
            Detail = error.Detail;
            Message = error.Message;
            return this;
        }

        public static Reply Error(string id, int code, int detail, string message)
        {
            return new Reply { ErrorId = id, Code = code, Detail = detail, Message = message };
        }
    }

    /// <summary>Serves the devices; only loopback addresses are reachable.</summary>
    public sealed class Gateway
    {
        public static Gateway Instance { get; } = new Gateway();

        readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();
        RSA privateKey;

        static string Key(string address, int port)
        {
            return address + ":" + port;
        }

        static bool IsLoopback(string address)
        {
            return address == "127.0.0.1" || address == "localhost" || address == "::1";
        }

        /// <summary>Puts a device at a loopback address and port, replacing the one there.</summary>
        public Device Serve(string address, int port, Device device)
        {
            lock (devices)
                devices[Key(address, port)] = device;
            return device;
        }

        /// <summary>Drops the device at address and port; the next connection there makes a new one.</summary>
        public void Forget(string address, int port)
        {
            lock (devices)
                devices.Remove(Key(address, port));
        }

        /// <summary>
        /// The device at address and port; a default device is made on first use, of the kind that
        /// connects: an HDCU (encrypted handshake) has no PWS4000Series object, a PWS no UrmSeries object.
        /// </summary>
        public Device Find(string address, int port, bool urm = false)
        {
            if (!IsLoopback(address))
                return null;
            lock (devices)
            {
                Device device;
                if (!devices.TryGetValue(Key(address, port), out device))
                {
                    devices[Key(address, port)] = device = Device.CreateDefault();
                    device.Remove(urm ? device.Find<Pws4000SeriesSim>().Id : device.Find<UrmSeriesSim>().Id);
                }
                return device;
            }
        }

        internal byte[] Decrypt(string base64)
        {
            lock (devices)
            {
                if (privateKey == null)
                {
                    using (Stream s = typeof(Gateway).Assembly.GetManifestResourceStream("ndcp.gateway-private.pem"))
                    using (StreamReader r = new StreamReader(s))
                    {
                        privateKey = RSA.Create();
                        privateKey.ImportFromPem(r.ReadToEnd());
                    }
                }
                return privateKey.Decrypt(Convert.FromBase64String(base64), RSAEncryptionPadding.Pkcs1);
            }
        }
    }

    /// <summary>A device: its objects and the connections attached to it.</summary>
    public sealed class Device
    {
        public object Sync { get; } = new object();
        readonly List<DeviceObject> objects = new List<DeviceObject>();
        internal readonly List<SimConnection> connections = new List<SimConnection>();

        /// <summary>The password the device's login takes (the query's pass=); null takes any.</summary>
        public string Password { get; set; }

        internal bool Accepts(string query)
        {
            return Password == null || (query ?? string.Empty).Split('&').Contains("pass=" + Password);
        }

        public List<DeviceObject> Objects
        {
            get { lock (Sync) return objects.ToList(); }
        }

        public T Add<T>(T o) where T : DeviceObject
        {
            lock (Sync)
            {
                o.Device = this;
                objects.Add(o);
            }
            Refresh();
            return o;
        }

        public void Remove(string id)
        {
            lock (Sync)
                objects.RemoveAll(o => o.Id == id);
            Refresh();
        }

        public DeviceObject Find(string id)
        {
            lock (Sync)
                return objects.FirstOrDefault(o => o.Id == id);
        }

        public T Find<T>() where T : DeviceObject
        {
            lock (Sync)
                return objects.OfType<T>().FirstOrDefault();
        }

        /// <summary>Tells every attached connection that the object list changed.</summary>
        public void Refresh()
        {
            foreach (SimConnection c in Attached())
                c.Client.RaiseClient(ms.ndcp.ClientListener.OnRefreshed, c);
        }

        internal List<SimConnection> Attached()
        {
            lock (Sync)
                return connections.ToList();
        }

        /// <summary>One object of each kind; ports are numbered from 1 per kind.</summary>
        public static Device CreateDefault()
        {
            Device d = new Device();
            d.Add(new SystemSim("system-0"));
            d.Add(new StorageSim("storage-0"));
            d.Add(new TransfererSim("transferer-0"));
            d.Add(new CapturerSim("capturer-1", "1"));
            d.Add(new ClipPlayerSim("clipplayer-1", "1"));
            d.Add(new RpSim("rp-1", "1"));
            d.Add(new SdiSim("sdi-1", "1"));
            d.Add(new Pws4000SeriesSim("pws4000series-0"));
            d.Add(new UrmSeriesSim("urmseries-0"));
            return d;
        }
    }

    /// <summary>
    /// One object of a device. Properties hold wire values (string, bool, long, double, List of
    /// values, string-keyed maps); only the names in Writable can be set by a client.
    /// </summary>
    public abstract class DeviceObject
    {
        public string Id { get; }
        public List<string> ClassNames { get; }
        public string Name { get; set; }
        public bool IsDisplay { get; set; } = true;
        public Device Device { get; internal set; }
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public Dictionary<string, object> Capabilities { get; } = new Dictionary<string, object>();
        protected HashSet<string> Writable { get; } = new HashSet<string>();
        internal readonly List<SimObject> handles = new List<SimObject>();

        protected DeviceObject(string className, string id, string name)
        {
            ClassNames = new List<string> { className };
            Id = id;
            Name = name;
        }

        protected Reply Refuse(int code, string message)
        {
            return Reply.Error(Id, code, 0, message);
        }

        internal Reply Subscribe(SimObject handle, bool on)
        {
            handle.Subscribed = on;
            return Reply.Ok();
        }

        internal virtual Reply GetProperty(List<string> names)
        {
            return Lookup(Properties, names, "property");
        }

        internal virtual Reply GetCapability(List<string> names)
        {
            return Lookup(Capabilities, names, "capability");
        }

        Reply Lookup(Dictionary<string, object> table, List<string> names, string what)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string name in names)
            {
                if (!table.ContainsKey(name))
                    return Refuse(404, "no such " + what + ": " + name);
                values[name] = table[name];
            }
            return Reply.Ok(("Result", new Dictionary<string, object> { { Id, values } }));
        }

        internal virtual Reply SetProperty(Dictionary<string, object> values)
        {
            foreach (string name in values.Keys)
            {
                if (!Writable.Contains(name))
                    return Refuse(403, "property is read-only: " + name);
            }
            Change(values);
            return Reply.Ok();
        }

        /// <summary>Sets one property and notifies subscribers.</summary>
        public void Change(string name, object value)
        {
            Change(new Dictionary<string, object> { { name, value } });
        }

        /// <summary>Sets properties and pushes them to every subscribed client object.</summary>
        public void Change(Dictionary<string, object> values)
        {
            List<SimObject> targets;
            lock (Device.Sync)
            {
                foreach (var v in values)
                    Properties[v.Key] = v.Value;
                targets = handles.ToList();
            }
            foreach (SimObject h in targets)
                h.Notify(new Dictionary<string, object>(values));
        }
    }

    /// <summary>Client side: the reader thread that delivers answers and connection events.</summary>
    internal unsafe sealed class SimClient : IDisposable
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread reader;
        ms.ndcp.ClientListener* listener;
        int lastMessageId;

        internal SimClient()
        {
            reader = new Thread(Read) { IsBackground = true, Name = "ndcp reader" };
            reader.Start();
        }

        void Read()
        {
            foreach (Action a in queue.GetConsumingEnumerable())
            {
                try
                {
                    a();
                }
                catch (System.Exception e)
                {
                    Trace.WriteLine("ndcp reader: " + e);
                }
            }
        }

        internal uint NextMessageId()
        {
            return (uint)Interlocked.Increment(ref lastMessageId);
        }

        /// <summary>Queues work for the reader; after Dispose nothing more is read.</summary>
        internal void Post(Action a)
        {
            try
            {
                queue.Add(a);
            }
            catch (InvalidOperationException)
            {
            }
        }

        internal void SetListener(ms.ndcp.ClientListener* l)
        {
            lock (queue)
                listener = l;
        }

        internal void RaiseClient(int slot, SimConnection c)
        {
            Post(() =>
            {
                lock (queue)
                {
                    if (listener != null && c.Inserted)
                        ((delegate*<ms.ndcp.ClientListener*, ms.ndcp.Connection*, void>)listener->vtbl[slot])(listener, c.Native);
                }
            });
        }

        internal SimConnection CreateConnection(string address, int port, string path, string query)
        {
            return new SimConnection(this, address, port, query);
        }

        internal SimConnection CreateUrmConnection(string address, string port, string path, string query, string rId, string key, string iv)
        {
            try
            {
                Gateway g = Gateway.Instance;
                SimConnection c = new SimConnection(this, Encoding.UTF8.GetString(g.Decrypt(address)), BitConverter.ToInt32(g.Decrypt(port), 0),
                    Encoding.UTF8.GetString(g.Decrypt(query)));
                g.Decrypt(path);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = g.Decrypt(key);
                    c.EId = aes.EncryptCbc(g.Decrypt(rId), g.Decrypt(iv), PaddingMode.PKCS7);
                }
                return c;
            }
            catch (CryptographicException)
            {
                return null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public void Dispose()
        {
            lock (queue)
                listener = null;
            queue.CompleteAdding();
        }
    }

    /// <summary>A connection to the device at one address and port.</summary>
    internal unsafe sealed class SimConnection
    {
        internal readonly SimClient Client;
        readonly string address;
        readonly int port;
        readonly string query;
        internal ms.ndcp.Connection* Native;
        /// <summary>The gateway's answer to the encrypted (HDCU) handshake; null on a plain connection.</summary>
        internal byte[] EId;
        internal bool Inserted;
        Device device;
        readonly List<SimObject> objects = new List<SimObject>();

        internal SimConnection(SimClient client, string address, int port, string query)
        {
            Client = client;
            this.address = address;
            this.port = port;
            this.query = query;
            Native = (ms.ndcp.Connection*)Module1.NewHandleBlock(this, 8ul);
        }

        internal bool Connected { get { return device != null; } }

        internal void Insert()
        {
            Inserted = true;
        }

        internal void Connect()
        {
            Client.Post(() =>
            {
                Device d = Gateway.Instance.Find(address, port, EId != null);
                if (d == null || !d.Accepts(query))
                {
                    Client.RaiseClient(ms.ndcp.ClientListener.OnDisconnected, this);
                    return;
                }
                lock (d.Sync)
                {
                    d.connections.Add(this);
                    device = d;
                }
                Client.RaiseClient(ms.ndcp.ClientListener.OnConnected, this);
                Client.RaiseClient(ms.ndcp.ClientListener.OnRefreshed, this);
            });
        }

        internal void Disconnect()
        {
            Client.Post(() =>
            {
                Detach();
                Client.RaiseClient(ms.ndcp.ClientListener.OnDisconnected, this);
            });
        }

        void Detach()
        {
            Device d = device;
            if (d == null)
                return;
            lock (d.Sync)
            {
                d.connections.Remove(this);
                device = null;
            }
        }

        internal List<DeviceObject> ObjectInfos()
        {
            Device d = device;
            return d == null ? new List<DeviceObject>() : d.Objects;
        }

        internal SimObject CreateObject(string id)
        {
            Device d = device;
            SimObject o = new SimObject(this, id, d?.Find(id));
            lock (objects)
                objects.Add(o);
            return o;
        }

        internal void DeleteObject(string id)
        {
            List<SimObject> gone;
            lock (objects)
            {
                gone = objects.Where(o => o.Id == id).ToList();
                objects.RemoveAll(o => o.Id == id);
            }
            gone.ForEach(o => o.Release());
        }

        internal void Release()
        {
            Detach();
            Native = null;
        }
    }

    /// <summary>A client's handle on one device object, with the listener that gets its answers.</summary>
    internal unsafe sealed class SimObject
    {
        readonly SimConnection connection;
        internal readonly string Id;
        internal DeviceObject Target;
        internal bool Subscribed;
        ms.ndcp.ObjectListener* listener;

        internal SimObject(SimConnection connection, string id, DeviceObject target)
        {
            this.connection = connection;
            Id = id;
            Target = target;
            if (target != null)
                lock (target.Device.Sync)
                    target.handles.Add(this);
        }

        internal void SetListener(ms.ndcp.ObjectListener* l)
        {
            lock (this)
                listener = l;
        }

        /// <summary>
        /// Sends a request; the device answers it on the reader thread through the given listener
        /// slot. 0 when the object is not reachable (no such object, or not connected).
        /// </summary>
        internal uint Send(int slot, Func<DeviceObject, Reply> request)
        {
            DeviceObject target = Target;
            if (target == null || !connection.Connected)
                return 0u;
            uint id = connection.Client.NextMessageId();
            connection.Client.Post(() =>
            {
                Reply r;
                lock (target.Device.Sync)
                    r = request(target);
                r.MessageId = id;
                Deliver(slot, r);
            });
            return id;
        }

        void Deliver(int slot, object body)
        {
            lock (this)
            {
                if (listener == null)
                    return;
                void* block = Module1.NewHandleBlock(body, 8ul);
                try
                {
                    ((delegate*<ms.ndcp.ObjectListener*, void*, void>)listener->vtbl[slot])(listener, block);
                }
                finally
                {
                    Module1.FreeHandleBlock(block);
                }
            }
        }

        internal void Notify(Dictionary<string, object> changed)
        {
            connection.Client.Post(() =>
            {
                if (Subscribed)
                    Deliver(ms.ndcp.ObjectListener.OnPropertyChangedNotify, changed);
            });
        }

        internal void Release()
        {
            SetListener(null);
            DeviceObject target = Target;
            Target = null;
            if (target != null)
                lock (target.Device.Sync)
                    target.handles.Remove(this);
        }
    }
}
