// Stand-in for the game's server (not rebuilt): a plain HttpListener on 127.0.0.1 serving the API
// (/api/{route}, POST form-urlencoded or GET query), the asset bundles (/assets/{path}) and small web
// pages (/assets/pages/{name}). Requests are handled one at a time on a background thread under the state's lock.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace StandIn
{
	public class StandInServer : IDisposable
	{
		public int Port;
		public ServerState State = new ServerState();
		HttpListener listener;

		public string ApiUrl { get { return "http://127.0.0.1:" + Port + "/api/"; } }
		public string AssetUrl { get { return "http://127.0.0.1:" + Port + "/assets/"; } }

		// Port 0 picks a free loopback port.
		public StandInServer(int port = 0)
		{
			if (port == 0) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "StandInServer" }.Start();
		}

		public void Dispose()
		{
			listener?.Close();
		}

		void Serve()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return; // closed
				}
				try {
					Answer(context);
				} catch (Exception e) {
					Console.Error.WriteLine("StandInServer: " + e);
					try {
						context.Response.StatusCode = 500;
						context.Response.Close();
					} catch (Exception) {
					}
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
			int status = 200;
			string type = "application/octet-stream";
			byte[] body = null;
			if (path.StartsWith("/api/")) {
				var args = new NameValueCollection(context.Request.QueryString);
				if (context.Request.HasEntityBody) {
					using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) {
						args.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
					}
				}
				lock (State) {
					body = Encoding.UTF8.GetBytes(ServerApi.Handle(State, path.Substring("/api/".Length), args));
				}
				type = "application/json; charset=utf-8";
			} else if (path.StartsWith("/assets/pages/")) {
				string name = WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(path));
				body = Encoding.UTF8.GetBytes("<html><head><title>" + name + "</title></head><body><h1>" + name
					+ "</h1><p>Stand-in page of the game's server.</p></body></html>");
				type = "text/html; charset=utf-8";
			} else if (path.StartsWith("/assets/")) {
				lock (State) {
					body = AssetBundles.Get(State, path.Substring("/assets/".Length));
				}
			}
			if (body == null) {
				status = 404;
				body = Encoding.UTF8.GetBytes("Not found: " + path);
				type = "text/plain";
			}
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
