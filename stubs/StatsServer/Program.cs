// Stand-in for the game's stats server: listens at the address the game's setting names (by default
// http://127.0.0.1:8012/), writes one line per request it receives (the query HttpClient sends: type, user,
// game name, channel, version, item and amount) to its output, and answers 200.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StatsServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8012/";
            Start(prefix, Console.Out);
            Console.WriteLine("stats server listening at " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Serves on a background thread until the returned listener is stopped.</summary>
        public static HttpListener Start(string prefix, TextWriter output)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    var line = new StringBuilder();
                    foreach (string key in context.Request.QueryString.AllKeys)
                        line.Append(line.Length > 0 ? " " : "").Append(key).Append('=').Append(context.Request.QueryString[key]);
                    lock (output) output.WriteLine(line.ToString());
                    output.Flush();
                    byte[] body = Encoding.UTF8.GetBytes("ok");
                    context.Response.StatusCode = 200;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
