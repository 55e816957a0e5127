// Stand-in of the game's web site: the forgot-password form and the banner image, over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace Server
{
	internal sealed class Site
	{
		private readonly GameServer server;
		private readonly List<SiteRequest> requests = new List<SiteRequest>();
		private readonly byte[] banner = Png.Make(2, 1, new byte[] { 0xE0, 0x30, 0x30, 0xFF, 0x30, 0x60, 0xE0, 0xFF });
		private HttpListener listener;

		internal Site(GameServer server)
		{
			this.server = server;
		}

		internal IList<SiteRequest> Requests
		{
			get
			{
				lock (requests)
				{
					return requests.ToList();
				}
			}
		}

		// HttpListener cannot pick a port itself, so port 0 takes one the system has just handed
		// out as free.
		internal void Start()
		{
			if (server.HttpPort == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				server.HttpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			HttpListener http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + server.HttpPort + "/");
			http.Start();
			listener = http;
			Thread thread = new Thread(() => Serve(http));
			thread.IsBackground = true;
			thread.Name = "Site";
			thread.Start();
		}

		internal void Stop()
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
		}

		private void Serve(HttpListener http)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = http.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
				{
					server.Say("site: the answer could not be sent: " + e.Message);
				}
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			IDictionary<string, string> form = ReadForm(request);
			lock (requests)
			{
				requests.Add(new SiteRequest(request.HttpMethod, path, form));
			}
			server.Say("site: " + request.HttpMethod + " " + path);
			HttpListenerResponse response = context.Response;
			if (path == "/forgot-password")
			{
				if (request.HttpMethod != "POST")
				{
					Send(response, 405, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("POST only"));
					return;
				}
				string email;
				form.TryGetValue("email", out email);
				Send(response, 200, "application/json; charset=utf-8", ForgotPassword(email));
			}
			else if (path == "/banner.png" && request.HttpMethod == "GET")
			{
				Send(response, 200, "image/png", banner);
			}
			else
			{
				Send(response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found"));
			}
		}

		// {"error":false|true,"message":"..."}: known email or not.
		private byte[] ForgotPassword(string email)
		{
			bool error;
			string message;
			if (string.IsNullOrEmpty(email) || !AccountStore.IsValidEmail(email))
			{
				error = true;
				message = "Please enter valid email id";
			}
			else if (server.Accounts.FindByEmail(email) == null)
			{
				error = true;
				message = "No account is registered with " + email + ".";
			}
			else
			{
				error = false;
				message = "A link to reset your password has been sent to " + email + ".";
			}
			server.Say("site: forgot password for " + email + ": " + message);
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					writer.WriteStartObject();
					writer.WriteBoolean("error", error);
					writer.WriteString("message", message);
					writer.WriteEndObject();
				}
				return stream.ToArray();
			}
		}

		private static IDictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (!request.HasEntityBody || request.ContentType == null
				|| !request.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
			{
				return form;
			}
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			System.Collections.Specialized.NameValueCollection fields = HttpUtility.ParseQueryString(body);
			foreach (string key in fields.AllKeys)
			{
				if (key != null)
				{
					form[key] = fields[key];
				}
			}
			return form;
		}

		private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
		{
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}
}
