/*
 * Stand-in for the web page of a recording server (the page at http://<control host>/ whose <title>
 * names the model: PWS-4400, PWS-4500 or BPU4800). Listens on 127.0.0.1:<port> and answers every
 * GET with a page titled with the model it plays.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace MwaStandIn
{
    public sealed class DevicePage : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string title;

        DevicePage(int port, string title)
        {
            this.title = title;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Task.Run(Listen);
        }

        public static DevicePage Start(int port, string title)
        {
            return new DevicePage(port, title);
        }

        public void Dispose()
        {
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
                var bytes = Encoding.UTF8.GetBytes(string.Format("<html><head><title>{0}</title></head><body></body></html>", WebUtility.HtmlEncode(title)));
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
