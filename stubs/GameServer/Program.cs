// The game server's stand-in: a plain HTTP server on 127.0.0.1 that serves the routes that
// src/PRIDEREN/Service/Generic/LorrorioBackend.cs calls. It reads and writes the client's own
// request and response classes (Thrift JSON or binary, as the request's content type says), keeps
// each player's profile in memory for the run and answers from it.
// Usage: GameServer [http://127.0.0.1:PORT/ | --port N] [--data FILE]   (or GAMESERVER_PORT / GAMESERVER_DATA)
using System;
using System.IO;
using System.Net;
using Lorrorio.Unity.Serialization;
using Thrift.Protocol;

namespace GameServer
{
	public class ServerError : Exception
	{
		public readonly int Status;

		public ServerError(int status, string message) : base(message)
		{
			Status = status;
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			string port = Environment.GetEnvironmentVariable("GAMESERVER_PORT") ?? "8090";
			string data = Environment.GetEnvironmentVariable("GAMESERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data", "gamedata.json");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length) port = args[++i];
				else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i].StartsWith("http://", StringComparison.Ordinal)) port = new Uri(args[i]).Port.ToString();
			}

			HttpListener listener = Start(port, data);
			Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
			Console.Out.Flush();
			while (listener.IsListening)
			{
				System.Threading.Thread.Sleep(200);
			}
			return 0;
		}

		/// <summary>
		/// Starts serving on 127.0.0.1 at the port, with the data set at dataPath, on a background
		/// thread; Stop on the listener ends it.
		/// </summary>
		public static HttpListener Start(string port, string dataPath)
		{
			Routes routes = new Routes(new World(GameData.Load(dataPath)));
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			System.Threading.Thread loop = new System.Threading.Thread(() =>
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
						break;
					}
					try
					{
						Serve(routes, context);
					}
					catch (Exception e)
					{
						Console.WriteLine("GameServer: " + e);
					}
				}
			});
			loop.IsBackground = true;
			loop.Start();
			return listener;
		}

		static void Serve(Routes routes, HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			bool json = (request.ContentType ?? request.Headers["Accept"] ?? "application/json").Contains("json");
			byte[] body;
			using (MemoryStream memory = new MemoryStream())
			{
				request.InputStream.CopyTo(memory);
				body = memory.ToArray();
			}

			int status = 200;
			byte[] answer;
			try
			{
				Call call = new Call(request.HttpMethod, request.Url, request.Headers["Authorization"], body, json);
				if (call.Method == "GET" && call.Route == "killswitch")
				{
					answer = System.Text.Encoding.UTF8.GetBytes(routes.KillSwitch);
					response.ContentType = "application/json";
				}
				else if (call.Method == "GET" && call.Route.StartsWith("configuration/", StringComparison.Ordinal) && call.Route.EndsWith("/ExtractedBuildInfo.json", StringComparison.Ordinal))
				{
					answer = System.Text.Encoding.UTF8.GetBytes(routes.Configuration);
					response.ContentType = "application/json";
				}
				else if (call.Method == "GET" && call.Route.StartsWith("bundle/", StringComparison.Ordinal))
				{
					answer = routes.Bundles.Get(call.Route);
					response.ContentType = "application/octet-stream";
				}
				else
				{
					TBase result = routes.Handle(call);
					answer = json ? ThriftHelper.Serialize<TJSONProtocol>(result) : ThriftHelper.Serialize<TBinaryProtocol>(result);
					response.ContentType = json ? "application/json" : "application/x-thrift";
				}
			}
			catch (ServerError e)
			{
				status = e.Status;
				answer = System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(new { message = e.Message }));
				response.ContentType = "application/json";
			}
			catch (Exception e)
			{
				status = 500;
				answer = System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(new { message = e.Message }));
				response.ContentType = "application/json";
			}
			Console.WriteLine(string.Format("{0} {1} -> {2}", request.HttpMethod, request.Url.PathAndQuery, status));
			response.StatusCode = status;
			response.ContentLength64 = answer.Length;
			response.OutputStream.Write(answer, 0, answer.Length);
			response.Close();
		}
	}

	/// <summary>
	/// One request: its method, its route after "api/", the query, the bearer token and the body.
	/// </summary>
	public class Call
	{
		public readonly string Method;
		public readonly string Route;
		public readonly System.Collections.Specialized.NameValueCollection Query;
		public readonly string Token;
		readonly byte[] _body;
		readonly bool _json;

		public Call(string method, Uri url, string authorization, byte[] body, bool json)
		{
			Method = method;
			string path = Uri.UnescapeDataString(url.AbsolutePath);
			int api = path.IndexOf("api/", StringComparison.Ordinal);
			Route = api < 0 ? path.TrimStart('/') : path.Substring(api + 4);
			Query = System.Web.HttpUtility.ParseQueryString(url.Query);
			Token = authorization != null && authorization.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7) : null;
			_body = body;
			_json = json;
		}

		public T Body<T>() where T : class, TBase, new()
		{
			if (_body.Length == 0)
			{
				return new T();
			}
			return _json ? ThriftHelper.DeserializeFromByteArray<T, TJSONProtocol>(_body) : ThriftHelper.DeserializeFromByteArray<T, TBinaryProtocol>(_body);
		}
	}
}
