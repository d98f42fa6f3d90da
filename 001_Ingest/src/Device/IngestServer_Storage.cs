/*
 * Handles storage objects: clip lists, clip details, delete, rename, size queries, and USB device
 * mount, unmount, format and new-folder requests. Each storage object's position in
 * storageObjectList is its storageId. A command checks that index, sends the request and returns;
 * the matching response handler finds the index again with FindIndex on the sender's id, logs any
 * error and raises a completion event on a thread-pool task. Raw clip lists are converted by
 * ParseOnGetClipList, which a derived class supplies, and a finished list can trigger one more
 * request when CommandPool reports a waiting GetClipList command. Device commands always go to the
 * first storage object.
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
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Utility;

namespace Ingest.Device
{
    internal abstract partial class IngestServer
    {
        #region Events

        /// <summary>
        /// Raised after every clip-list response: on success with the parsed list, on error with a
        /// null list and the wrapper's exception.
        /// </summary>
        public event EventHandler<GetClipListCompletedEventArgs> GetClipListCompleted;

        /// <summary>
        /// Raised with a one-element ClipInfo list on success, or with a null list and the
        /// exception on error.
        /// </summary>
        public event EventHandler<GetClipInfoCompletedEventArgs> GetClipInfoCompleted;

        /// <summary>
        /// Raised for every delete response; the arguments carry the exception only when the device
        /// reported an error.
        /// </summary>
        public event EventHandler<StorageInfoEventArgs> DeleteCompleted;

        /// <summary>
        /// Raised for every rename response, carrying the exception only when the device reported
        /// an error.
        /// </summary>
        public event EventHandler<StorageInfoEventArgs> RenameCompleted;

        /// <summary>
        /// Raised for each Capacity value found in a storage property response.
        /// </summary>
        public event EventHandler<CapacityChangedEventArgs> CapacityChanged;

        /// <summary>
        /// Raised for each AvailableSize value found in a storage property response.
        /// </summary>
        public event EventHandler<AvailableSizeChangedEventArgs> AvailableSizeChanged;

        /// <summary>
        /// Raised after a storage property response has been processed, with the capacity and
        /// available size found in it, or 0 for any that was absent.
        /// </summary>
        public event EventHandler<GetStoragePropertyCompletedEventArgs> GetStoragePropertyCompleted;

        /// <summary>
        /// Raised for every mount response, with the device id taken from the response.
        /// </summary>
        public event EventHandler<MountCompletedEventArgs> MountCompleted;

        public event EventHandler<UnMountCompletedEventArgs> UnMountCompleted;

        public event EventHandler<FormatCompletedEventArgs> FormatCompleted;

        public event EventHandler<NewFolderCompletedEventArgs> NewFolderCompleted;

        #endregion Events


        #region Properties

        /// <summary>
        /// Dispose(bool) sets this to null; Dispose(bool) and ClientDisconnect check it for null
        /// before use.
        /// </summary>
        protected CommandPool CommandPool { get => commandPool; set => commandPool = value; }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Sends a clip-list request and returns the wrapper's return value unchanged; the list
        /// itself arrives through OnStorageGetClipList as GetClipListCompleted. A negative id
        /// passes the check, but the List indexer then throws the same exception type, so every
        /// out-of-range id ends in ArgumentOutOfRangeException.
        /// </summary>
        public virtual uint GetClipListAsync(int storageId)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            if (storageId < storageObjectList.Count)
            {
                Logger.WriteCommand("StorageObject.GetClipList(), ServerId: {0}, Id: {1}, storageId: {2}", ServerId, storageObjectList[storageId].Id, storageId);
                return storageObjectList[storageId].GetClipList();
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Throws NotImplementedException here; a derived class has to override it before external
        /// clip lists can be requested.
        /// </summary>
        public virtual uint GetExternalClipListAsync(int storageId, string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws NotImplementedException unless a derived class overrides it.
        /// </summary>
        public virtual uint GetWarningAsync(int storageId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws NotImplementedException unless a derived class overrides it.
        /// </summary>
        public virtual uint GetNasTransferDestPathConfigAsync(int storageId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws NotImplementedException unless a derived class overrides it.
        /// </summary>
        public virtual void GetCcuBasicConfigAsync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Requests details for one file on the given storage and returns the wrapper's return
        /// value. The answer raises GetClipInfoCompleted through OnStorageGetClipInfo; the index
        /// rule is the same as for GetClipListAsync.
        /// </summary>
        public virtual uint GetClipInfoAsync(int storageId, string fileName)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            if (storageId < storageObjectList.Count)
            {
                Logger.WriteCommand("StorageObject.GetClipList(), ServerId: {0}, Id: {1}, storageId: {2}", ServerId, storageObjectList[storageId].Id, storageId);
                return storageObjectList[storageId].GetClipInfo(fileName);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sends the delete and returns; the outcome arrives as DeleteCompleted, with the exception
        /// set if the device refused.
        /// </summary>
        public void DeleteAsync(int storageId, string clipName)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            if (storageId < storageObjectList.Count)
            {
                Logger.WriteCommand("StorageObject.Delete(), ServerId: {0}, Id: {1}, storageId: {2} clipName: {3}", ServerId, storageObjectList[storageId].Id, storageId, clipName);
                storageObjectList[storageId].Delete(clipName);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Requests four properties, but RaiseStoragePropertyChanged acts only on Capacity and
        /// AvailableSize; Status and Removable only reach the debug log by key.
        /// </summary>
        public void GetStorageInfoAsync(int storageId)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            if (storageId < storageObjectList.Count)
            {
                List<string> propertyList = new List<string>
                {
                    "Status",
                    "Removable",
                    "Capacity",
                    "AvailableSize",
                };
                Logger.WriteCommand("StorageObject.GetProperty(), ServerId: {0}, Id: {1}, storageId: {2}", ServerId, storageObjectList[storageId].Id, storageId);
                storageObjectList[storageId].GetProperty(propertyList);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The wrapper's return value is only logged; the outcome arrives later as RenameCompleted.
        /// </summary>
        public void RenameAsync(int storageId, string clipName, string newClipName)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            if (storageId < storageObjectList.Count)
            {
                Logger.WriteCommand("StorageObject.Rename(), ServerId: {0}, Id: {1}, storageId: {2} clipName: {3} newClipName: {4}", ServerId, storageObjectList[storageId].Id, storageId, clipName, newClipName);
                uint result = storageObjectList[storageId].Rename(clipName, newClipName);
                Logger.WriteDebug("result: {0}", result);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Always targets the first storage object, so it throws ArgumentOutOfRangeException when
        /// none exists. Returns true when the wrapper's return value is nonzero; the mount outcome
        /// arrives later as MountCompleted.
        /// </summary>
        public bool MountAsync(string deviceId)
        {
            if (storageObjectList[0].Mount(deviceId) != 0) return true;
            return false;
        }

        /// <summary>
        /// Same rules as MountAsync; the outcome arrives as UnMountCompleted.
        /// </summary>
        public bool UnMountAsync(string deviceId)
        {
            if (storageObjectList[0].UnMount(deviceId) != 0) return true;
            return false;
        }

        /// <summary>
        /// Same rules as MountAsync, sending USBFormat; the outcome arrives as FormatCompleted.
        /// </summary>
        public bool FormatAsync(string deviceId)
        {
            if (storageObjectList[0].USBFormat(deviceId) != 0) return true;
            return false;
        }

        /// <summary>
        /// Same rules as MountAsync; the argument goes to NewFolder as given, and the outcome
        /// arrives as NewFolderCompleted with the path from the response.
        /// </summary>
        public bool NewFolderAsync(string deviceId)
        {
            if (storageObjectList[0].NewFolder(deviceId) != 0) return true;
            return false;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Raises GetClipListCompleted on a task, then asks CommandPool to remove a waiting
        /// GetClipList command keyed by ServerId as text. If one was waiting, a new request for the
        /// same storage is sent, so a further GetClipListCompleted follows with a newer list. This
        /// check runs even when nobody subscribes to the event.
        /// </summary>
        protected void OnGetClipListCompleted(int storageId, List<FileInfo> clipList, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            EventHandler<GetClipListCompletedEventArgs> handler = GetClipListCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    GetClipListCompletedEventArgs e = new GetClipListCompletedEventArgs(ServerId, storageId, clipList, exception);
                    handler(this, e);
                });
            }
            // Runs on the response thread, not inside the event task, so the new request may go
            // out before subscribers have handled the current list.
            if (CommandPool.RemoveAndGetIsExistsWaitingCommand("GetClipList", ServerId.ToString()))
            {
                _ = GetClipListAsync(storageId);
            }
        }

        /// <summary>
        /// Raises GetClipInfoCompleted on a task; unlike the clip-list path, no follow-up request
        /// is sent.
        /// </summary>
        protected void OnGetClipInfoCompleted(int storageId, List<ClipInfo> clipList, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            EventHandler<GetClipInfoCompletedEventArgs> handler = GetClipInfoCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    GetClipInfoCompletedEventArgs e = new GetClipInfoCompletedEventArgs(ServerId, storageId, clipList, exception);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Converts the wrapper's raw clip-list strings into FileInfo entries. The base version
        /// throws, so a successful clip-list response throws inside OnStorageGetClipList unless a
        /// derived class overrides this.
        /// </summary>
        protected virtual List<FileInfo> ParseOnGetClipList(List<string> input)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws NotImplementedException unless a derived class overrides it.
        /// </summary>
        protected virtual List<FileInfo> ParseOnGetExternalClipList(List<string> input)
        {
            throw new NotImplementedException();
        }

        #endregion Protected Methods


        #region Private Methods

        /// <summary>
        /// Builds a file entry from the wrapper's clip info, keeping the modify time to the second.
        /// The DateTime constructor throws ArgumentOutOfRangeException if any field is out of
        /// range, such as month 13.
        /// </summary>
        private FileInfo ConvertClipInfoToFileInfo(NDCPWrapper.Type.ClipInfo clipInfo)
        {
            Datetime dt = clipInfo.ModifyDatetime;
            DateTime dateTime = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
            return new FileInfo(FileInfoType.File, clipInfo.ClipName, dateTime, clipInfo.FileSize);
        }

        /// <summary>
        /// Wraps one storage object and appends it, so creation order fixes each storageId and the
        /// first object created becomes the target of the device commands. Handlers are attached
        /// before Subscribe so its responses reach them.
        /// </summary>
        private void CreateStorageObject(string id)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            StorageObject obj = Connection.CreateStorageObject(id);

            obj.InitializeListener();
            obj.GetClipListResponseReceived += OnStorageGetClipList;
            obj.DeleteResponseReceived += OnStorageDelete;
            obj.RenameResponseReceived += OnStorageRename;
            obj.GetPropertyResponseReceived += OnStorageGetProperty;
            obj.UnsubscribeResponseReceived += OnObjectUnsubscribe;
            obj.GetClipInfoResponseReceived += OnStorageGetClipInfo;
            obj.MountResponseReceived += OnMount;
            obj.UnMountResponseReceived += OnUnMount;
            obj.USBFormatResponseReceived += OnFormat;
            obj.NewFolderResponseReceived += OnNewFolder;

            Logger.WriteCommand("StorageObject.Subscribe(), ServerId: {0}, Id: {1}", ServerId, obj.Id);
            obj.Subscribe();

            storageObjectList.Add(obj);

        }

        /// <summary>
        /// Walks the list from the end so removing the current item leaves the unvisited indexes
        /// unchanged. Handlers are detached before disposal; no Connection delete call is made for
        /// storage objects.
        /// </summary>
        private void DeleteAllStorageObject()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            for (int i = storageObjectList.Count - 1; i > -1; i--)
            {
                StorageObject obj = storageObjectList[i];
                obj.GetClipListResponseReceived -= OnStorageGetClipList;
                obj.DeleteResponseReceived -= OnStorageDelete;
                obj.RenameResponseReceived -= OnStorageRename;
                obj.GetPropertyResponseReceived -= OnStorageGetProperty;
                obj.UnsubscribeResponseReceived -= OnObjectUnsubscribe;
                obj.GetClipInfoResponseReceived -= OnStorageGetClipInfo;
                obj.MountResponseReceived -= OnMount;
                obj.UnMountResponseReceived -= OnUnMount;
                obj.USBFormatResponseReceived -= OnFormat;
                obj.NewFolderResponseReceived -= OnNewFolder;

                storageObjectList.Remove(obj);
                // An InvalidOperationException from Dispose is logged and the loop continues;
                // other exception types propagate.
                try
                {
                    obj.Dispose();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.WriteWarn("Release Failed. {0} : {1}", ex.Message, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Handles a clip-list response; clipId here holds the storage object's id, and senders not
        /// in the list are ignored. On success, the raw list goes through ParseOnGetClipList; on
        /// error, a warning is logged and the event carries a null list and the exception.
        /// </summary>
        private void OnStorageGetClipList(object sender, GetClipListResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is StorageObject)
            {
                string clipId = (sender as StorageObject).Id;
                Logger.WriteCommand("GetClipListResponseReceived, ServerId: {0}, id: {1}", ServerId, clipId);
                int storageId = storageObjectList.FindIndex(o => o.Id == clipId);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(clipId, storageId, e.Exception);
                    if (e.Exception == null)
                    {
                        List<FileInfo> clipList = ParseOnGetClipList(e.ClipList);
                        OnGetClipListCompleted(storageId, clipList);
                    }
                    else
                    {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}", ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message);
                        OnGetClipListCompleted(storageId, null, e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a clip-info response. On success, the wrapper's ClipInfo goes into a one-element
        /// ClipInfo list for GetClipInfoCompleted; on error, the list is null.
        /// </summary>
        private void OnStorageGetClipInfo(object sender, GetClipInfoResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is StorageObject)
            {
                string clipId = (sender as StorageObject).Id;
                Logger.WriteCommand("GetClipListResponseReceived, ServerId: {0}, id: {1}", ServerId, clipId);
                int storageId = storageObjectList.FindIndex(o => o.Id == clipId);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(clipId, storageId, e.Exception);
                    if (e.Exception == null)
                    {
                        FileInfo clipList = ConvertClipInfoToFileInfo(e.ClipInfo);
                        OnGetClipInfoCompleted(storageId, new List<ClipInfo> { new ClipInfo(e.ClipInfo) });
                    }
                    else
                    {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}", ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message);
                        OnGetClipInfoCompleted(storageId, null, e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a storage property response. Because &amp;&amp; binds tighter than ||, the check
        /// below rejects null arguments or a response with neither error nor result. Properties are
        /// forwarded only when there is no error and the result has an entry under the object's own
        /// id.
        /// </summary>
        private void OnStorageGetProperty(object sender, GetPropertyResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is StorageObject)
            {
                string id = (sender as StorageObject).Id;
                Logger.WriteCommand("GetPropertyResponseReceived, ServerId: {0}, id: {1}", ServerId, id);
                int storageId = storageObjectList.FindIndex(o => o.Id == id);
                if (storageId != -1)
                {
                    if (e == null || e.Exception == null && e.Result == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, storageId, e.Exception);
                    Dictionary<String, object> propertyDictionary;
                    if (e.Exception == null && e.Result.TryGetValue(id, out propertyDictionary))
                    {
                        RaiseStoragePropertyChanged(storageId, propertyDictionary);
                    }
                }
            }
        }

        /// <summary>
        /// Every delete response with arguments raises DeleteCompleted, passing the exception,
        /// which is null on success.
        /// </summary>
        private void OnStorageDelete(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is StorageObject)
            {
                string id = (sender as StorageObject).Id;
                Logger.WriteCommand("DeleteResponseReceived, ServerId: {0}, id: {1}", ServerId, id);
                int storageId = storageObjectList.FindIndex(o => o.Id == id);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, storageId, e.Exception);
                    OnDeleteCompleted(storageId, e.Exception);
                }
            }
        }

        /// <summary>
        /// Every rename response with arguments raises RenameCompleted, passing the exception,
        /// which is null on success.
        /// </summary>
        private void OnStorageRename(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is StorageObject)
            {
                string id = (sender as StorageObject).Id;
                Logger.WriteCommand("RenameResponseReceived, ServerId: {0}, id: {1}", ServerId, id);
                int storageId = storageObjectList.FindIndex(o => o.Id == id);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, storageId, e.Exception);
                    OnRenameCompleted(storageId, e.Exception);
                }
            }
        }

        /// <summary>
        /// Raises a change event for each recognised size, then one combined event. Example:
        /// {"Capacity": 1000L, "AvailableSize": 400L} raises CapacityChanged 1000, then
        /// AvailableSizeChanged 400, then GetStoragePropertyCompleted with 1000 and 400. With only
        /// Capacity present, the combined event carries 1000 and 0. Values must be boxed long; a
        /// size boxed as int is skipped.
        /// </summary>
        private void RaiseStoragePropertyChanged(int storageId, Dictionary<string, object> propertyDictionary)
        {
            long capacity = 0;
            long availableSize = 0;
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            foreach (String key in propertyDictionary.Keys)
            {
                Logger.WriteDebug("propertyDictionary.Key: {0}", key);
                switch (key)
                {
                    case "Capacity":
                        if (propertyDictionary[key] is long)
                        {
                            capacity = (long)propertyDictionary[key];
                            OnCapacityChanged(storageId, capacity);
                        }
                        break;

                    case "AvailableSize":
                        if (propertyDictionary[key] is long)
                        {
                            availableSize = (long)propertyDictionary[key];
                            OnAvailableSizeChanged(storageId, availableSize);
                        }
                        break;
                }
            }

            // Both sizes start at 0, so the combined event is raised even when neither key was
            // present; it is held back only when a reported size is negative.
            if ((capacity >= 0) && (availableSize >= 0))
            {
                OnGetStoragePropertyCompleted(storageId, capacity, availableSize);
            }
        }

        /// <summary>
        /// The constructor that takes an exception is used only when the device reported an error.
        /// </summary>
        private void OnDeleteCompleted(int storageId, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            EventHandler<StorageInfoEventArgs> handler = DeleteCompleted;
            if (handler != null)
            {
                Task.Run(() =>
                {
                    StorageInfoEventArgs e = exception == null ? new StorageInfoEventArgs(ServerId, storageId) : new StorageInfoEventArgs(ServerId, storageId, exception);
                    handler(this, e);
                });
            }
        }

        private void OnRenameCompleted(int storageId, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);
            EventHandler<StorageInfoEventArgs> handler = RenameCompleted;
            if (handler != null)
            {
                Task.Run(() =>
                {
                    StorageInfoEventArgs e = exception == null ? new StorageInfoEventArgs(ServerId, storageId) : new StorageInfoEventArgs(ServerId, storageId, exception);
                    handler(this, e);
                });
            }
        }

        private void OnCapacityChanged(int storageId, long capacity)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}, availableSize: {2}", ServerId, storageId, capacity);
            EventHandler<CapacityChangedEventArgs> handler = CapacityChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    CapacityChangedEventArgs e = new CapacityChangedEventArgs(ServerId, storageId, capacity);
                    handler(this, e);
                });
            }
        }

        private void OnAvailableSizeChanged(int storageId, long availableSize)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}, availableSize: {2}", ServerId, storageId, availableSize);
            EventHandler<AvailableSizeChangedEventArgs> handler = AvailableSizeChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    AvailableSizeChangedEventArgs e = new AvailableSizeChangedEventArgs(ServerId, storageId, availableSize);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Carries the sizes as found, without the debug log line the other raisers write.
        /// </summary>
        private void OnGetStoragePropertyCompleted(int storageId, long capacity, Int64 availableSize)
        {
            EventHandler<GetStoragePropertyCompletedEventArgs> handler = GetStoragePropertyCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    GetStoragePropertyCompletedEventArgs e = new GetStoragePropertyCompletedEventArgs(ServerId, storageId, capacity, availableSize);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Handles a mount response; unknown senders are ignored and null arguments are logged at
        /// info level. Every response with arguments raises MountCompleted, with the exception when
        /// one is set.
        /// </summary>
        private void OnMount(object sender, MountResponseReceivedEventArgs e)
        {
            if (sender is StorageObject)
            {
                string id = (sender as StorageObject).Id;
                int storageId = storageObjectList.FindIndex(o => o.Id == id);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteInfo("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, storageId, e.Exception);
                    OnMountCompleted(storageId, e.DeviceId, e.Exception);
                }
            }
        }

        /// <summary>
        /// The serverId parameter receives the storage index from OnMount and is only written to
        /// the log; the event carries this server's ServerId and the device id.
        /// </summary>
        private void OnMountCompleted(int serverId, string deviceId, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteInfo("MountCompleted! ServerId: {0}, storageId: {1}", ServerId, serverId);
            EventHandler<MountCompletedEventArgs> handler = MountCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    MountCompletedEventArgs e = exception == null ? new MountCompletedEventArgs(ServerId, deviceId) : new MountCompletedEventArgs(ServerId, deviceId, exception);
                    handler(this, e);
                });
            }
        }


        /// <summary>
        /// Handles an unmount response the same way as OnMount and raises UnMountCompleted.
        /// </summary>
        private void OnUnMount(object sender, UnMountResponseReceivedEventArgs e)
        {
            if (sender is StorageObject)
            {
                string id = (sender as StorageObject).Id;
                int storageId = storageObjectList.FindIndex(o => o.Id == id);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteInfo("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, storageId, e.Exception);
                    OnUnMountCompleted(storageId, e.DeviceId, e.Exception);
                }
            }
        }

        /// <summary>
        /// As in OnMountCompleted, serverId receives the storage index and only reaches the log.
        /// </summary>
        private void OnUnMountCompleted(int serverId, string deviceId, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteInfo("UnMountCompleted! ServerId: {0}, storageId: {1}, deviceId: {2}", ServerId, serverId, deviceId);
            EventHandler<UnMountCompletedEventArgs> handler = UnMountCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    UnMountCompletedEventArgs e = exception == null ? new UnMountCompletedEventArgs(ServerId, deviceId) : new UnMountCompletedEventArgs(ServerId, deviceId, exception);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Handles a USB format response the same way as OnMount and raises FormatCompleted.
        /// </summary>
        private void OnFormat(object sender, USBFormatResponseReceivedEventArgs e)
        {
            if (sender is StorageObject)
            {
                string id = (sender as StorageObject).Id;
                int storageId = storageObjectList.FindIndex(o => o.Id == id);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteInfo("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, storageId, e.Exception);
                    OnFormatCompleted(storageId, e.DeviceId, e.Exception);
                }
            }
        }

        /// <summary>
        /// serverId receives the storage index and only reaches the log; the event carries ServerId
        /// and the device id.
        /// </summary>
        private void OnFormatCompleted(int serverId, string deviceId, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteInfo("FormatCompleted! ServerId: {0}, storageId: {1}", ServerId, serverId);
            EventHandler<FormatCompletedEventArgs> handler = FormatCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    FormatCompletedEventArgs e = exception == null ? new FormatCompletedEventArgs(ServerId, deviceId) : new FormatCompletedEventArgs(ServerId, deviceId, exception);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Handles a new-folder response the same way as OnMount, passing on the path from the
        /// response.
        /// </summary>
        private void OnNewFolder(object sender, NewFolderResponseReceivedEventArgs e)
        {
            if (sender is StorageObject)
            {
                string id = (sender as StorageObject).Id;
                int storageId = storageObjectList.FindIndex(o => o.Id == id);
                if (storageId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteInfo("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, storageId, e.Exception);
                    OnNewFolderCompleted(storageId, e.Path, e.Exception);
                }
            }
        }

        /// <summary>
        /// serverId receives the storage index and only reaches the log; the event carries ServerId
        /// and the path.
        /// </summary>
        private void OnNewFolderCompleted(int serverId, string path, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteInfo("NewFolderCompleted! ServerId: {0}, storageId: {1}", ServerId, serverId);
            EventHandler<NewFolderCompletedEventArgs> handler = NewFolderCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    NewFolderCompletedEventArgs e = exception == null ? new NewFolderCompletedEventArgs(ServerId, path) : new NewFolderCompletedEventArgs(ServerId, path, exception);
                    handler(this, e);
                });
            }
        }

        #endregion Private Methods
    }
}
