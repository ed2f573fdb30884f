// Stands in for the game's HTTP server: an HttpListener on a loopback port that answers the game's
// API and analytics requests from the state it keeps (Api).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;
        readonly string stateFile;

        public string Url { get; private set; }
        public Api Api { get; private set; }

        Server(int port, string stateFile)
        {
            Api = new Api();
            this.stateFile = stateFile;
            if (stateFile != null && File.Exists(stateFile))
            {
                Api.State = State.Load(stateFile);
            }
            if (port == 0)
            {
                port = FreePort();
            }
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        /// <summary>
        /// Starts the server on 127.0.0.1:<paramref name="port"/> (0: a free port); with a state file, it goes on
        /// from the state kept there and keeps its state there when it is closed.
        /// </summary>
        public static Server Start(int port, string stateFile = null)
        {
            return new Server(port, stateFile);
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Cookie session = context.Request.Cookies["PHPSESSID"];
                Reply reply;
                lock (Api)
                {
                    reply = Api.Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body, session == null ? null : session.Value);
                }
                if (reply.SessionId != null)
                {
                    context.Response.AppendHeader("Set-Cookie", "PHPSESSID=" + reply.SessionId + "; path=/");
                }
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                try
                {
                    context.Response.StatusCode = 500;
                }
                catch (Exception)
                {
                    // the answer had already begun
                }
            }
            finally
            {
                try
                {
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // the server was closed while answering: no one is left to answer
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
            if (stateFile != null)
            {
                lock (Api)
                {
                    Api.State.Save(stateFile);
                }
            }
        }
    }

    /// <summary>One answer: status, body and, where a session starts, its cookie.</summary>
    public class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json";
        public byte[] Body = new byte[0];
        public string SessionId;

        public static Reply Json(string json)
        {
            return new Reply { Body = Encoding.UTF8.GetBytes(json) };
        }
    }
}
