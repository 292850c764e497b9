// Stand-in for the web page that tells the time (not the page): a small HTTP server on 127.0.0.1,
// on a free port, whose page holds <div id=i_time> and the time as HH:MM:SS.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class TimePage : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string Url;
    // This machine's clock unless the host sets another.
    public Func<DateTime> Clock = () => DateTime.Now;

    public TimePage()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            byte[] page = Encoding.UTF8.GetBytes("<html><body><div id=i_time>" + Clock().ToString("HH:mm:ss") + "</div></body></html>");
            context.Response.ContentType = "text/html";
            await context.Response.OutputStream.WriteAsync(page);
            context.Response.Close();
        }
    }

    public void Dispose() { listener.Close(); }
}
