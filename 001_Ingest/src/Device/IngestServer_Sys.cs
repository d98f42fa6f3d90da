/*
 * Handles the single System object, which reports the device's Product. GetSystemInfoAsync asks
 * for that property, and the response becomes a ProductChanged event raised on a thread-pool task.
 * CreateSystemObject must have run before the request is sent.
 */
using NDCPWrapper;
using NDCPWrapper.Sys;
using NDCPWrapper.Type;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utility;

namespace Ingest.Device
{
    internal abstract partial class IngestServer
    {
        #region Events

        public event EventHandler<ProductChangedEventArgs> ProductChanged;

        #endregion Events


        #region Public Methods

        /// <summary>
        /// While systemObject is still null this throws NullReferenceException, so it works only
        /// after the object list has created the System object.
        /// </summary>
        public void GetSystemInfoAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            List<string> propertyList = new List<string>
            {
                "Product",
            };
            Logger.WriteCommand("StorageObject.GetProperty(), ServerId: {0}, Id: {1}", ServerId, systemObject.Id);
            systemObject.GetProperty(propertyList);
        }

        #endregion Public Methods


        #region Private Methods

        /// <summary>
        /// Keeps the object in systemObject; OnPortRefreshed acts only once this field is set.
        /// </summary>
        private void CreateSystemObject(string id)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            SystemObject obj = Connection.CreateSystemObject(id);

            obj.InitializeListener();
            obj.GetPropertyResponseReceived += OnSystemGetProperty;
            Logger.WriteCommand("StorageObject.Subscribe(), ServerId: {0}, Id: {1}", ServerId, obj.Id);
            obj.Subscribe();

            systemObject = obj;
        }

        /// <summary>
        /// Does nothing when there is no System object. The field is set to null only when Dispose
        /// succeeds; if Dispose throws InvalidOperationException, that is logged and the reference
        /// is kept.
        /// </summary>
        private void DeleteAllSystemObject()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (systemObject == null)
            {
                return;
            }
            systemObject.GetPropertyResponseReceived -= OnSystemGetProperty;
            try
            {
                systemObject.Dispose();
                systemObject = null;
            }
            catch (InvalidOperationException ex)
            {
                Logger.WriteWarn("Release Failed. {0} : {1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Looks up the result under the stored systemObject's id rather than the sender's; a
        /// response with an error is dropped without being logged.
        /// </summary>
        private void OnSystemGetProperty(object sender, GetPropertyResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is SystemObject)
            {
                Logger.WriteCommand("GetPropertyResponseReceived, ServerId: {0}, id: {1}", ServerId, systemObject.Id);
                if (e == null || e.Exception == null && e.Result == null)
                {
                    Logger.WriteWarn("EventArgs is invalid");
                    return;
                }
                Dictionary<String, object> propertyDictionary;
                if (e.Exception == null && e.Result.TryGetValue(systemObject.Id, out propertyDictionary))
                {
                    RaiseSystemPropertyChanged(propertyDictionary);
                }
            }
        }

        /// <summary>
        /// Acts only on the Product key; other keys are written to the debug log and skipped.
        /// </summary>
        private void RaiseSystemPropertyChanged(Dictionary<string, object> propertyDictionary)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (KeyValuePair<String, object> property in propertyDictionary)
            {
                Logger.WriteDebug("propertyDictionary.Key: {0}", property.Key);
                switch (property.Key)
                {
                    case "Product":
                        if (property.Value is Product)
                        {
                            Product status = property.Value as Product;
                            OnProductChanged(status);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Logs the product's text form, then raises ProductChanged on a thread-pool task.
        /// </summary>
        private void OnProductChanged(Product product)
        {
            Logger.WriteDebug("ServerId: {0}, product: {1}", ServerId, product.ToString());
            EventHandler<ProductChangedEventArgs> handler = ProductChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    ProductChangedEventArgs e = new ProductChangedEventArgs(ServerId, product);
                    handler(this, e);
                });
            }
        }

        #endregion Private Methods
    }
}
