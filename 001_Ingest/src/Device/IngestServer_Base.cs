/*
 * Manages the connection and the lifetime of everything built on it. The constructor creates the
 * empty tables. ConnectAsync attaches to the client's events and opens a connection, directly for
 * some models and through an RSA and AES handshake for others. OnPortRefreshed reconciles port
 * objects with the device's current object list. ClientDisconnect tears everything down in one
 * place and raises DisconnectCompleted, while Dispose disconnects and waits for Connected to turn
 * false. The shared raisers for status, timecode, file path and video events run their subscribers
 * on thread-pool tasks.
 */
using NDCPWrapper;
using NDCPWrapper.Capturer;
using NDCPWrapper.ClipPlayer;
using NDCPWrapper.Rp;
using NDCPWrapper.Sdi;
using NDCPWrapper.Storage;
using NDCPWrapper.Sys;
using NDCPWrapper.Transferer;
using NDCPWrapper.Type;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Utility;

namespace Ingest.Device
{
    internal abstract partial class IngestServer : IDisposable
    {
        #region Events

        /// <summary>
        /// Raised synchronously on the caller's thread by OnConnectCompleted, unlike the other
        /// events.
        /// </summary>
        public event EventHandler<ServerInfoEventArgs> ConnectCompleted;

        /// <summary>
        /// Raised by ClientDisconnect after all objects are released, with objectIdDictionary
        /// already cleared.
        /// </summary>
        public event EventHandler<ServerInfoEventArgs> DisconnectCompleted;

        /// <summary>
        /// Raised after each refresh that ran, once the port objects have been reconciled.
        /// </summary>
        public event EventHandler<ServerInfoEventArgs> RefreshCompleted;

        public event EventHandler<FilePathChangedEventArgs> FilePathChanged;

        public event EventHandler<TimecodeChangedEventArgs> CurrentTimecodeChanged;

        public event EventHandler<TimecodeChangedEventArgs> FileTimecodeChanged;

        /// <summary>
        /// Raised with the device status word mapped to StatusType and the status messages turned
        /// into StatusInfo entries; Capturer, ClipPlayer, Rp and SDI ports all share it and are
        /// told apart by ClassType.
        /// </summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public event EventHandler<VideoChangedEventArgs> VideoChanged;

        #endregion Events


        #region Properties

        /// <summary>
        /// Set by the constructor, and replaced by ConnectAsync when the server id or address
        /// matches.
        /// </summary>
        public int ServerId { get; private set; }

        /// <summary>
        /// ClientDisconnect sets this to false; Dispose(true) waits until it is false.
        /// </summary>
        public bool Connected { get; private set; }

        public bool Removed { get; set; }

        protected WSClient Client { get; set; }

        protected WSConnection Connection { get; set; }

        /// <summary>
        /// The constructor creates it empty.
        /// </summary>
        protected Dictionary<string, bool> ObjectUnsubscribeDictionary { get; set; }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Standard dispose pattern: releases through Dispose(true) and tells the runtime the
        /// finalizer is no longer needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stores the id and client and creates every table empty, so members can use them before
        /// any connection exists; objects are added only once the device's object list arrives.
        /// </summary>
        public IngestServer(int id, WSClient client)
        {
            ServerId = id;
            Client = client;
            objectIdDictionary = new Dictionary<string, int>();
            CapturerPortInfoDictionary = new ConcurrentDictionary<int, CapturerPortInfo>();
            clipPlayerPortInfoDictionary = new ConcurrentDictionary<int, ClipPlayerPortInfo>();
            RpPortInfoDictionary = new ConcurrentDictionary<int, RpPortInfo>();
            storageObjectList = new List<StorageObject>();
            transferObjectList = new List<TransfererObject>();
            sdiObjectDictionary = new ConcurrentDictionary<string, SdiObject>();
            sdiPortInfoDictionary = new Dictionary<string, int>();
            ObjectUnsubscribeDictionary = new Dictionary<string, bool>();
            RecordingFileDictionary = new Dictionary<int, List<string>>();
        }

        /// <summary>
        /// Runs Dispose(false), which skips the disconnect and the wait and only releases
        /// CommandPool.
        /// </summary>
        ~IngestServer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Opens the connection for one server. Client events are attached first. If the server id
        /// or address matches, the stored id, address and port are replaced and an open connection
        /// is dropped. The PWS4400, PWS4500 and BPU4800 models connect directly, the HDCU models
        /// use an encrypted handshake, and any other model gets no connection. Every handshake
        /// failure, including an exception, ends in ClientDisconnect.
        /// </summary>
        public void ConnectAsync(int serverId, string address, int port, string path, string query, ServerModel serverModel)
        {
            try
            {
                // Any earlier attachment is removed first, so each handler is attached once;
                // ClientDisconnect removes it.
                Client.Connected -= OnClientConnected;
                Client.Disconnected -= OnClientDisconnected;
                Client.Refreshed -= OnPortRefreshed;
                Client.Connected += OnClientConnected;
                Client.Disconnected += OnClientDisconnected;
                Client.Refreshed += OnPortRefreshed;
            }
            catch (System.Exception ee)
            {
                Logger.WriteDebug(ee.ToString());
            }

            // Because of the ||, a matching id with a new address and a new id at the same address
            // both take this path.
            if (ServerId == serverId || this.address == address)
            {
                ServerId = serverId;
                this.address = address;
                this.port = port;
                if (Connection != null && Connected)
                {
                    Connection.Disconnect();
                    Connection.Dispose();
                    Connection = null;
                }
            }
            switch (serverModel)
            {
                case ServerModel.PWS4400:
                case ServerModel.PWS4500:
                case ServerModel.BPU4800:
                    Connection = Client.CreateConnection(address, port, path, query);
                    Logger.WriteCommand("WSConnection.Connect(), ServerId: {0}", ServerId);
                    Connection.Connect();
                    break;

                case ServerModel.HDCU3500:
                case ServerModel.HDCU5500:
                case ServerModel.HDCU5000:
                    try
                    {
                        // Random request id that must come back, encrypted under the new AES key,
                        // before the connection is used.
                        string rId = Guid.NewGuid().ToString();
                        byte[] iv;
                        byte[] key = null;
                        RSAParameters param = new RSAParameters();
                        // A fresh AES key and IV are made for every connection attempt.
                        CreateKey(out iv, out key);
                        Load(out param);
                        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                        {
                            rsa.ImportParameters(param);
                            // Each value is encrypted separately with the public key using PKCS#1 v1.5
                            // padding (the false argument) and sent as Base64; the AES key and IV go
                            // the same way, so the answer can be encrypted under them.
                            String eaddress = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(address), false));
                            // The port is sent as the four bytes from BitConverter, in the machine's
                            // byte order.
                            String eport = Convert.ToBase64String(rsa.Encrypt(BitConverter.GetBytes(port), false));
                            String epath = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(path), false));
                            String equery = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(query), false));
                            String erId = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(rId), false));
                            String ekey = Convert.ToBase64String(rsa.Encrypt(key, false));
                            String eiv = Convert.ToBase64String(rsa.Encrypt(iv, false));
                            Connection = Client.CreateUrmConnection(eaddress, eport, epath, equery, erId, ekey, eiv);
                        }
                        if (Connection != null)
                        {
                            // EId is turned into Base64 only because Decrypt takes Base64 text,
                            // which it turns back into bytes.
                            String response = Convert.ToBase64String(Connection.EId);
                            String text = Decrypt(response, iv, key);
                            // The connection is inserted into the client and connected only when
                            // the decrypted answer equals the request id; any other answer
                            // disconnects.
                            if (rId.Equals(text))
                            {
                                Logger.WriteCommand("WSConnection.Connect(), ServerId: {0}", ServerId);
                                Client.InsertConnection(Connection);
                                Connection.Connect();
                            }
                            else
                            {
                                Logger.WriteWarn("Create Connection Failed, ServerId: {0}", ServerId);
                                ClientDisconnect();
                            }
                        }
                        else
                        {
                            Logger.WriteWarn("Create Connection Failed, ServerId: {0}", ServerId);
                            ClientDisconnect();
                        }
                    }
                    catch (System.Exception e)
                    {
                        Logger.WriteWarn("Create Connection Failed, ServerId: {0}, Message: {1}", ServerId, e.Message);
                        ClientDisconnect();
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks the connection to disconnect and returns without waiting; with no connection it
        /// does nothing. Connected is cleared only by ClientDisconnect.
        /// </summary>
        public virtual void DisconnectAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (Connection != null)
            {
                Logger.WriteCommand("WSConnection.Disconnect(), ServerId: {0}", ServerId);
                Connection.Disconnect();
            }
        }

        #endregion Public Methods


        #region Protected Methods

        /// <summary>
        /// disposed makes repeat calls return at once. With disposing true, it disconnects and then
        /// blocks, polling every 100 ms, until Connected is false, so it waits for
        /// ClientDisconnect. Both paths dispose CommandPool and set it to null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Logger.WriteDebug("ServerId: {0}, disposing: {1}", ServerId, disposing);
            if (disposed) return;
            if (disposing)
            {
                DisconnectAsync();
                while (Connected) { Thread.Sleep(100); }
            }
            if (CommandPool != null)
            {
                CommandPool.Dispose();
                CommandPool = null;
            }
            disposed = true;
        }

        /// <summary>
        /// Creates an object for each entry based on its first class name; unknown class names are
        /// skipped. Storage and Transferer objects get their index from the order of this list.
        /// </summary>
        protected virtual void CreateObject(List<ObjectInfo> objectInfo)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            objectInfo.ForEach(o =>
            {
                Logger.WriteDebug("ClassName: {0}", o.ClassName[0]);
                switch (o.ClassName[0])
                {
                    case "System":
                        CreateSystemObject(o.Id);
                        break;

                    case "Capturer":
                        CreateCapturerObject(o.Id, o.IsDisplay);
                        break;

                    case "ClipPlayer":
                        CreateClipPlayerObject(o.Id, o.IsDisplay);
                        break;

                    case "Rp":
                        CreateRpObject(o.Id, o.IsDisplay);
                        break;

                    case "Storage":
                        CreateStorageObject(o.Id);
                        break;

                    case "Transferer":
                        CreateTransferObject(o.Id);
                        break;

                    case "SDI":
                        CreateSdiObject(o.Id);
                        break;
                }
            });
        }

        /// <summary>
        /// Reconciles port objects with the connection's current list, and does nothing until the
        /// System object exists. Known Capturer, ClipPlayer and Rp ids only get their display flag
        /// updated, and new ones are created; SDI objects are only ever created. When the list
        /// holds none of these four kinds, all port objects are deleted and both id maps cleared.
        /// Storage, Transferer and System objects are left alone.
        /// </summary>
        protected virtual void OnPortRefreshed(object sender, EventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            List<ObjectInfo> objectList = Connection.ObjectIds;
            if (systemObject != null)
            {
                // Stays true only when no entry in the list is a Capturer, ClipPlayer, Rp or SDI
                // object, which includes an empty list.
                bool isClear = true;
                objectList.ForEach(o =>
                {
                    Logger.WriteInfo("ClassName: {0}, object ID: {1}, isDisplay: {2}", o.ClassName[0], o.Id, o.IsDisplay);
                    switch (o.ClassName[0])
                    {
                        case "Capturer":
                            Logger.WriteInfo("ClassName: {0}, uuid: {1}", o.ClassName[0], o.Id);
                            isClear = false;
                            // The check uses the shared objectIdDictionary, so a known id is
                            // updated rather than created again.
                            if (objectIdDictionary.ContainsKey(o.Id))
                            {
                                UpdateCapturerObject(o.Id, o.IsDisplay);
                            }
                            else
                            {
                                CreateCapturerObject(o.Id, o.IsDisplay);
                            }
                            break;

                        case "ClipPlayer":
                            Logger.WriteInfo("ClassName: {0}, uuid: {1}", o.ClassName[0], o.Id);
                            isClear = false;
                            if (objectIdDictionary.ContainsKey(o.Id))
                            {
                                UpdateClipPlayerObject(o.Id, o.IsDisplay);
                            }
                            else
                            {
                                CreateClipPlayerObject(o.Id, o.IsDisplay);
                            }
                            break;

                        case "Rp":
                            Logger.WriteInfo("ClassName: {0}, uuid: {1}", o.ClassName[0], o.Id);
                            isClear = false;
                            if (objectIdDictionary.ContainsKey(o.Id))
                            {
                                UpdateRpObject(o.Id, o.IsDisplay);
                            }
                            else
                            {
                                CreateRpObject(o.Id, o.IsDisplay);
                            }
                            break;

                        case "SDI":
                            Logger.WriteInfo("ClassName: {0}, uuid: {1}", o.ClassName[0], o.Id);
                            isClear = false;
                            if (!sdiObjectDictionary.ContainsKey(o.Id))
                            {
                                CreateSdiObject(o.Id);
                            }
                            break;
                    }
                });

                if (isClear)
                {
                    DeleteAllCapturerObject();
                    DeleteAllClipPlayerObject();
                    DeleteAllRpObject();
                    DeleteAllSdiObject();
                    objectIdDictionary.Clear();
                    sdiPortInfoDictionary.Clear();
                }
                OnRefreshCompleted();
            }
        }

        #endregion Protected Methods


        #region Private Methods

        /// <summary>
        /// Runs the subscribers synchronously rather than on a task.
        /// </summary>
        private void OnConnectCompleted()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            EventHandler<ServerInfoEventArgs> handler = ConnectCompleted;
            if (handler != null)
            {
                ServerInfoEventArgs e = new ServerInfoEventArgs(ServerId);
                handler(this, e);
            }
        }

        /// <summary>
        /// Clears objectIdDictionary before raising DisconnectCompleted on a thread-pool task.
        /// </summary>
        private void OnDisconnectCompleted()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            objectIdDictionary.Clear();
            EventHandler<ServerInfoEventArgs> handler = DisconnectCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    ServerInfoEventArgs e = new ServerInfoEventArgs(ServerId);
                    handler(this, e);
                });
            }
        }

        private void OnRefreshCompleted()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            EventHandler<ServerInfoEventArgs> handler = RefreshCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    ServerInfoEventArgs e = new ServerInfoEventArgs(ServerId);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Raises FilePathChanged on a thread-pool task, carrying only the file name.
        /// </summary>
        private void OnFilePathChanged(int portId, string filePath)
        {
            EventHandler<FilePathChangedEventArgs> handler = FilePathChanged;
            if (handler != null)
            {
                Task.Run(() =>
                {
                    FilePathChangedEventArgs e = new FilePathChangedEventArgs(ServerId, portId, filePath);
                    handler(this, e);
                });
            }
        }

        private void OnVideoChanged(int portId, Video video)
        {
            EventHandler<VideoChangedEventArgs> handler = VideoChanged;
            if (handler != null)
            {
                Task.Run(() =>
                {
                    VideoChangedEventArgs e = new VideoChangedEventArgs(ServerId, portId, video);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Maps the device's status word to StatusType and builds StatusInfo entries from each
        /// message's code, severity and text before starting the task. When nobody subscribes, no
        /// mapping happens.
        /// </summary>
        private void OnStatusChanged(int portId, ClassType classType, Status status)
        {
            Logger.WriteInfo("ServerId: {0}, portId: {1}, classType: {2}, status: {3}", ServerId, portId, classType, status);
            EventHandler<StatusChangedEventArgs> handler = StatusChanged;
            if (handler != null)
            {
                StatusType statusType;
                // The match is exact and case-sensitive: "NOT EXIST" gives NotExist, while "idle"
                // or any unlisted word gives None.
                switch (status.StatusInfo)
                {
                    case "IDLE":
                        statusType = StatusType.Idle;
                        break;

                    case "PREPARING":
                        statusType = StatusType.Preparing;
                        break;

                    case "READY":
                        statusType = StatusType.Ready;
                        break;

                    case "STANDBY":
                        statusType = StatusType.Standby;
                        break;

                    case "CAPTURING":
                        statusType = StatusType.Capturing;
                        break;

                    case "STOPPING":
                        statusType = StatusType.Stopping;
                        break;

                    case "PAUSING":
                        statusType = StatusType.Pausing;
                        break;

                    case "PLAYING":
                        statusType = StatusType.Playing;
                        break;

                    case "CLOSING":
                        statusType = StatusType.Closing;
                        break;

                    case "UNLOCK":
                        statusType = StatusType.Unlock;
                        break;

                    case "LOCKED":
                        statusType = StatusType.Locked;
                        break;

                    case "NOT EXIST":
                        statusType = StatusType.NotExist;
                        break;

                    case "NO AUDIO":
                        statusType = StatusType.NoAudio;
                        break;

                    default:
                        statusType = StatusType.None;
                        break;
                }
                List<StatusInfo> statusList = new List<StatusInfo>();
                foreach (StatusMessage message in status.MessageList)
                {
                    StatusInfo info = new StatusInfo
                    {
                        Code = message.Code,
                        Severity = message.Severity,
                        Message = message.Message,
                    };
                    statusList.Add(info);
                }
                _ = Task.Run(() =>
                {
                    StatusChangedEventArgs e = new StatusChangedEventArgs(ServerId, portId, classType, statusType, statusList);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Passes the timecode's parts to the event arguments one by one.
        /// </summary>
        private void OnCurrentTimecodeChanged(int portId, ClassType classType, Timecode timecode)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, classType: {2}, currentTimecode: {3}", ServerId, portId, classType, timecode);
            EventHandler<TimecodeChangedEventArgs> handler = CurrentTimecodeChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    TimecodeChangedEventArgs e = new TimecodeChangedEventArgs(
                        ServerId, portId, classType, timecode.Format, timecode.Hour, timecode.Minute, timecode.Second, timecode.Frame, timecode.Field);
                    handler(this, e);
                });
            }
        }

        private void OnFileTimecodeChanged(int portId, ClassType classType, Timecode timecode)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, classType: {2}, currentTimecode: {3}", ServerId, portId, classType, timecode);
            EventHandler<TimecodeChangedEventArgs> handler = FileTimecodeChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    TimecodeChangedEventArgs e = new TimecodeChangedEventArgs(
                        ServerId, portId, classType, timecode.Format, timecode.Hour, timecode.Minute, timecode.Second, timecode.Frame, timecode.Field);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Logs a wrapper exception's code, detail and message when one is present; null means
        /// success, and nothing is written.
        /// </summary>
        private void WriteCommandNDCPWrapperException(string id, int portId, NDCPWrapper.Exception exception)
        {
            if (exception != null)
            {
                Logger.WriteCommand("ServerId: {0}, Id: {1}, portId: {2}, Code: {3}, Detail: {4}, Message: {5}", ServerId, id, portId, exception.Code, exception.Detail, exception.Message);
            }
        }

        /// <summary>
        /// The client is shared by every server, so only this server's connection counts: it
        /// marks the server connected, creates the objects the device lists and raises
        /// ConnectCompleted.
        /// </summary>
        private void OnClientConnected(object sender, EventArgs e)
        {
            if (Connection == null || sender != Connection) { return; }
            Logger.WriteDebug("ServerId: {0}", ServerId);
            Connected = true;
            CreateObject(Connection.ObjectIds);
            OnConnectCompleted();
        }

        /// <summary>
        /// Tears this server down when its own connection is lost.
        /// </summary>
        private void OnClientDisconnected(object sender, EventArgs e)
        {
            if (Connection == null || sender != Connection) { return; }
            Logger.WriteDebug("ServerId: {0}", ServerId);
            ClientDisconnect();
        }

        /// <summary>
        /// Records for each object whether the device accepted its unsubscribe.
        /// </summary>
        private void OnObjectUnsubscribe(object sender, ResponseReceivedEventArgs e)
        {
            NDCPWrapper.Object obj = sender as NDCPWrapper.Object;
            WriteCommandNDCPWrapperException(obj?.Id, -1, e.Exception);
            if (obj != null)
            {
                lock (ObjectUnsubscribeDictionary) { ObjectUnsubscribeDictionary[obj.Id] = e.Exception == null; }
            }
        }

        /// <summary>
        /// Single teardown path: deletes every kind of object, disposes the connection, detaches
        /// the client handlers, clears CommandPool, hands the server's gateway back through
        /// GatewayHolder, sets Connected to false, and raises DisconnectCompleted last. Connected
        /// turns false only here, and Dispose(true) waits for exactly that.
        /// </summary>
        private void ClientDisconnect()
        {
            DeleteAllCapturerObject();
            DeleteAllClipPlayerObject();
            DeleteAllRpObject();
            DeleteAllStorageObject();
            DeleteAllTransferObject();
            DeleteAllSdiObject();
            sdiPortInfoDictionary.Clear();
            DeleteAllSystemObject();
            if (Connection != null)
            {
                Connection.Dispose();
                Connection = null;
            }
            if (Client != null)
            {
                Client.Connected -= OnClientConnected;
                Client.Disconnected -= OnClientDisconnected;
                Client.Refreshed -= OnPortRefreshed;
            }
            if (CommandPool != null)
            {
                CommandPool.RemoveCommand();
            }
            GatewayHolder.GetInstance().RefundGatewayByRemove(ServerId);
            Connected = false;
            OnDisconnectCompleted();
        }

        /// <summary>
        /// Generates a random 256-bit AES key and 128-bit IV for CBC with PKCS7 padding; Decrypt
        /// uses the same settings with these values.
        /// </summary>
        private void CreateKey(out byte[] iv, out byte[] key)
        {
            int numberBit = 128;
            int keyBit = 256;
            using (AesCryptoServiceProvider aesCsp = new AesCryptoServiceProvider())
            {
                aesCsp.BlockSize = numberBit;
                aesCsp.KeySize = keyBit;
                aesCsp.Mode = CipherMode.CBC;
                aesCsp.Padding = PaddingMode.PKCS7;
                aesCsp.GenerateIV();
                aesCsp.GenerateKey();
                iv = aesCsp.IV;
                key = aesCsp.Key;
            }
        }
        #region rsa関連メソッド郡

        /// <summary>
        /// Strips the PEM framing lines and any line breaks, decodes the Base64 body, and reads
        /// modulus and exponent from the DER bytes.
        /// </summary>
        private void Load(out RSAParameters param)
        {
            byte[] pbyDER = null;
            string Key = GatewayPublicKey().Replace("-----BEGIN RSA PUBLIC KEY-----", string.Empty).Replace("-----END RSA PUBLIC KEY-----", string.Empty);
            Key = new Regex(@"\r?\n").Replace(Key, string.Empty);
            pbyDER = Convert.FromBase64String(Key);
            param = CreateParameter(pbyDER);
        }

        /// <summary>
        /// The public key the handshake encrypts with: the PEM file named by the environment
        /// variable GATEWAY_PUBLIC_KEY_FILE or the appSettings key GatewayPublicKeyFile (the
        /// variable wins; a relative path is taken from the application folder), else pubKey.
        /// </summary>
        private string GatewayPublicKey()
        {
            string file = Environment.GetEnvironmentVariable(GatewayPublicKeyFileEnvironmentVariable);
            if (string.IsNullOrEmpty(file))
            {
                file = System.Configuration.ConfigurationManager.AppSettings[GatewayPublicKeyFileSettingKey];
            }
            if (string.IsNullOrEmpty(file))
            {
                return pubKey;
            }
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file)).Trim();
        }

        /// <summary>
        /// The first Read takes the content of the outer DER SEQUENCE; a second reader over that
        /// content takes the two INTEGERs inside it, modulus first and exponent second.
        /// </summary>
        private RSAParameters CreateParameter(byte[] der)
        {
            byte[] buf = null;
            using (BinaryReader br = new BinaryReader(new MemoryStream(der)))
            {
                buf = Read(br);
            }

            RSAParameters rsaParam = new RSAParameters();

            using (BinaryReader br = new BinaryReader(new MemoryStream(buf)))
            {
                rsaParam.Modulus = Read(br);
                rsaParam.Exponent = Read(br);
            }

            return rsaParam;
        }
        /// <summary>
        /// Reads one DER element and returns its content, skipping the tag byte. A length byte
        /// below 0x80 is the length itself; otherwise its low seven bits give the number of length
        /// bytes that follow, stored reversed so that BitConverter.ToInt32 reads them
        /// little-endian. Example: 0x82 0x01 0x0A gives two length bytes, data[1] = 0x01 and
        /// data[0] = 0x0A, so the length is 266. Length fields of up to four bytes fit the buffer.
        /// </summary>
        private byte[] Read(BinaryReader reader)
        {
            reader.ReadByte();

            int length = 0;
            byte readData = reader.ReadByte();
            if ((readData & 0x80) == 0x80)
            {
                int ndata = readData & 0x7f;
                byte[] data = new byte[4];
                for (int i = (ndata - 1); i >= 0; i--)
                {
                    data[i] = reader.ReadByte();
                }
                length = BitConverter.ToInt32(data, 0);
            }
            else
            {
                length = readData;
            }

            if (length == 0)
            {
                return new byte[0];
            }

            // A leading zero byte, which DER puts before an INTEGER whose top bit is set to keep
            // it positive, is skipped and taken off the length; any other byte is put back by
            // seeking one step.
            byte tmp = reader.ReadByte();
            if (tmp == 0)
            {
                length--;
            }
            else
            {
                reader.BaseStream.Seek(-1, SeekOrigin.Current);
            }
            return reader.ReadBytes(length);
        }
        #endregion rsa関連メソッド郡

        #region aes関連メソッド群
        /// <summary>
        /// Decrypts Base64 ciphertext with the given key and IV under the same AES settings as
        /// CreateKey, and returns only the first line of the plaintext. A failure to decrypt throws
        /// out of here and is caught by ConnectAsync, which disconnects.
        /// </summary>
        private String Decrypt(String cipherText, byte[] iv, byte[] key)
        {
            String rtn = String.Empty;
            int numberBit = 128;
            int keyBit = 256;
            using (AesCryptoServiceProvider aesCsp = new AesCryptoServiceProvider())
            {
                aesCsp.BlockSize = numberBit;
                aesCsp.KeySize = keyBit;
                aesCsp.Mode = CipherMode.CBC;
                aesCsp.Padding = PaddingMode.PKCS7;
                aesCsp.IV = iv;
                aesCsp.Key = key;

                using (MemoryStream msDecrypt = new
                    MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    using (ICryptoTransform ct = aesCsp.CreateDecryptor())
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, ct, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                rtn = srDecrypt.ReadLine();
                            }
                        }
                    }
                }
            }
            return rtn;
        }
        #endregion aes関連メソッド群
    }

    #endregion
}
