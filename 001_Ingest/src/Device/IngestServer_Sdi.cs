/*
 * Tracks the SDI video inputs and reports their status. Each SDI object is kept by object id and
 * mapped to a port number taken from its Name. Both a requested Status and a pushed change end in
 * RaiseSdiPropertyChanged, which raises StatusChanged with ClassType.Sdi; unlike the recorder and
 * player ports, no display filter applies.
 */
using NDCPWrapper;
using NDCPWrapper.Sdi;
using NDCPWrapper.Type;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace Ingest.Device
{
    internal abstract partial class IngestServer
    {
        #region Public Methods

        /// <summary>
        /// Requests Status from every SDI object; the answers arrive through OnSdiGetProperty.
        /// </summary>
        public void GetAllSdiInfoAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (var id in sdiObjectDictionary.Keys)
            {
                GetSdiInfoAsync(id);
            }
        }

        /// <summary>
        /// Sends the same Status request as GetAllSdiInfoAsync; the two differ only in whether the
        /// command is logged.
        /// </summary>
        public void GetAllSdiStatusAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (var id in sdiObjectDictionary.Keys)
            {
                GetSdiStatusAsync(id);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// An unknown id sends nothing and raises no error.
        /// </summary>
        protected void GetSdiInfoAsync(string id)
        {
            List<string> propertyList = new List<string>
            {
                "Status",
            };
            if (sdiObjectDictionary.TryGetValue(id, out SdiObject sdi))
            {
                Logger.WriteCommand("SdiObject.GetSdiInfoAsync(), ServerId: {0}, Id: {1}", ServerId, id);
                sdi.GetProperty(propertyList);
            }
        }

        protected void GetSdiStatusAsync(string id)
        {
            List<string> propertyList = new List<string>
            {
                "Status",
            };
            if (sdiObjectDictionary.TryGetValue(id, out SdiObject sdi))
            {
                sdi.GetProperty(propertyList);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Wraps one SDI object. The port comes from the Name with "SDI-" removed, so "SDI-3" gives
        /// port 3; if the remainder is not a number, FormatException is thrown after the object has
        /// already been subscribed and stored. sdiPortInfoDictionary.Add throws for an id already
        /// present.
        /// </summary>
        private void CreateSdiObject(string id)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            SdiObject obj = Connection.CreateSdiObject(id);
            obj.InitializeListener();
            obj.GetPropertyResponseReceived += OnSdiGetProperty;
            obj.PropertyChangedNotifyReceived += OnSdiPropertyChanged;
            obj.UnsubscribeResponseReceived += OnObjectUnsubscribe;
            Logger.WriteCommand("SdiObject.Subscribe(), ServerId: {0}, Id: {1}", ServerId, id);
            obj.Subscribe();
            sdiObjectDictionary.TryAdd(id, obj);
            int port = int.Parse(obj.Name.Replace("SDI-", string.Empty));
            sdiPortInfoDictionary.Add(id, port);
        }

        /// <summary>
        /// Keys are copied to an array because entries are removed inside the loop;
        /// sdiPortInfoDictionary is left alone, and the callers clear it.
        /// </summary>
        private void DeleteAllSdiObject()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (string id in sdiObjectDictionary.Keys.ToArray())
            {
                SdiObject obj = sdiObjectDictionary[id];
                obj.GetPropertyResponseReceived -= OnSdiGetProperty;
                obj.PropertyChangedNotifyReceived -= OnSdiPropertyChanged;
                obj.UnsubscribeResponseReceived -= OnObjectUnsubscribe;
                _ = sdiObjectDictionary.TryRemove(id, out SdiObject info);
                Connection.DeleteSdiObject(obj.Id);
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
        /// Handles a Status response; the port is found through sdiPortInfoDictionary, and errors
        /// are only logged.
        /// </summary>
        private void OnSdiGetProperty(object sender, GetPropertyResponseReceivedEventArgs e)
        {
            if (sender is SdiObject)
            {
                string sdiId = (sender as SdiObject).Id;
                int portId = 0;
                if (sdiPortInfoDictionary.TryGetValue(sdiId, out portId))
                {
                    // Rejects null arguments or a response with neither error nor result, since &&
                    // binds tighter than ||.
                    if (e == null || e.Exception == null && e.Result == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(sdiId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        Dictionary<String, object> propertyDictionary = new Dictionary<string, object>();
                        if (e.Result.TryGetValue(sdiId, out propertyDictionary))
                        {
                            RaiseSdiPropertyChanged(portId, propertyDictionary);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a pushed SDI change and forwards it without a display check.
        /// </summary>
        private void OnSdiPropertyChanged(object sender, PropertyChangedNotifyReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is SdiObject)
            {
                string sdiId = (sender as SdiObject).Id;
                Logger.WriteSense("PropertyChangedNotifyReceived, ServerId: {0}, id: {1}", ServerId, sdiId);
                int portId = 0;
                if (sdiPortInfoDictionary.TryGetValue(sdiId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    RaiseSdiPropertyChanged(portId, e.Property);
                }
            }
        }

        /// <summary>
        /// Handles only Status, and only when the value is a Status instance; other keys are
        /// ignored.
        /// </summary>
        private void RaiseSdiPropertyChanged(int portId, Dictionary<string, object> propertyDictionary)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            foreach (var key in propertyDictionary.Keys)
            {
                switch (key)
                {
                    case "Status":
                        if (propertyDictionary[key] is Status)
                        {
                            Status status = propertyDictionary[key] as Status;
                            Logger.WriteInfo("SDI: serverId: {0}, portId: {1}, Status: {2}", ServerId, portId, status);
                            OnStatusChanged(portId, ClassType.Sdi, status);
                        }
                        break;
                }
            }
        }
    }

    #endregion


}
