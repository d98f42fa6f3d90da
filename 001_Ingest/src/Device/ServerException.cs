/*
 * Wraps an NDCPWrapper exception as a System.Exception, copying its code, detail, id and message
 * into read-only properties.
 */
using NDCPWrapper;
using System;

namespace Ingest.Device
{
    public class ServerException : System.Exception
    {
        public ServerException(NDCPWrapper.Exception exception)
        {
            // A null argument copies nothing: Code and Detail stay 0, and Id and MessageString
            // stay null.
            if (exception != null)
            {
                this.Code = exception.Code;
                this.Detail = exception.Detail;
                this.Id = exception.Id;
                this.MessageString = exception.Message;
            }
        }

        public int Code { get; private set; }

        public int Detail { get; private set; }

        public string Id { get; private set; }

        public string MessageString { get; private set; }
    }
}
