/*
 * Event data for a finished capturer format query. It derives straight from EventArgs, so it keeps
 * its own server and port ids and carries no exception. Format and frame rate stay strings as
 * given; width and height are integers.
 */
using System;

namespace Ingest.Device
{
    public class GetCapturerFormatCompletedEventArgs : EventArgs
    {
        public GetCapturerFormatCompletedEventArgs(int serverId, int portId, string format, string frameRate, int width, int height)
        {
            this.ServerId = serverId;
            this.PortId = portId;
            this.Format = format;
            this.FrameRate = frameRate;
            this.Width = width;
            this.Height = height;
        }

        public int ServerId { get; private set; }

        public int PortId { get; private set; }

        public string Format { get; private set; }

        public string FrameRate { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
