// Stand-in for the game's server: serves HTTP on 127.0.0.1 only. It answers the settings request,
// the connectivity probe and the game's requests by name, keeping each player's state in memory,
// made from the seed file. Each request is answered by the method of Handlers named like it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		public const string SETTINGS_HOST = "settings.backend.gameserver.example";
		public const string PROBE_HOST = "www.msftncsi.com";

		private readonly HttpListener mListener = new HttpListener();
		private readonly Thread mThread;
		private readonly object mLock = new object();

		/// <summary>Every player, by user id.</summary>
		public readonly Dictionary<string, JsonObject> players = new Dictionary<string, JsonObject>();
		public readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
		/// <summary>The sessions that get the player's waiting events: the game listens for them once
		/// it asks for the player's data.</summary>
		internal readonly HashSet<string> listening = new HashSet<string>();
		public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public readonly JsonObject seed;
		/// <summary>The names of the requests answered, in order.</summary>
		public readonly List<string> log = new List<string>();
		public readonly List<JsonObject> crashReports = new List<JsonObject>();

		/// <summary>Raised with each request answered: its name, data and reply.</summary>
		public event Action<string> OnRequest;

		public int port { get; private set; }

		public string url
		{
			get { return "http://127.0.0.1:" + port + "/"; }
		}

		/// <summary>Whether the settings let players log in to the real social network.</summary>
		public bool canLoginToRealNetwork = true;

		/// <summary>Starts serving on the port (0: a free one).</summary>
		public Server(int port, string seedPath = null)
		{
			seed = (JsonObject)JsonNode.Parse(File.ReadAllText(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json")));
			foreach (JsonNode p in seed["players"]?.AsArray() ?? new JsonArray())
			{
				JsonObject player = (JsonObject)p.DeepClone();
				players[(string)player["user_id"]] = player;
			}
			for (int attempt = 0; ; attempt++)
			{
				this.port = port != 0 ? port : new Random().Next(20000, 60000);
				try
				{
					mListener.Prefixes.Clear();
					mListener.Prefixes.Add(url);
					mListener.Start();
					break;
				}
				catch (HttpListenerException) when (port == 0 && attempt < 20)
				{
				}
			}
			mThread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			mThread.Start();
		}

		public void Dispose()
		{
			try
			{
				mListener.Stop();
				mListener.Close();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void Serve()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = mListener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					lock (mLock)
					{
						Answer(ctx);
					}
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[server] " + e);
					ctx.Response.StatusCode = 500;
				}
				finally
				{
					ctx.Response.Close();
				}
			}
		}

		private void Answer(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath.Trim('/');
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			if (path.StartsWith(SETTINGS_HOST))
			{
				JsonObject data = new JsonObject { ["serverURL"] = url, ["canLoginToRealNetwork"] = canLoginToRealNetwork };
				Write(ctx, new JsonObject { ["status"] = "ok", ["data"] = data }.ToJsonString());
			}
			else if (path.StartsWith(PROBE_HOST))
			{
				Write(ctx, "Microsoft NCSI");
			}
			else if (path == "api")
			{
				Write(ctx, Api(JsonNode.Parse(body)).ToJsonString());
			}
			else if (files.TryGetValue(path, out byte[] file))
			{
				ctx.Response.OutputStream.Write(file, 0, file.Length);
			}
			else
			{
				ctx.Response.StatusCode = 404;
			}
		}

		private static void Write(HttpListenerContext ctx, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>One call holds several requests; the answer holds one reply for each.</summary>
		private JsonArray Api(JsonNode call)
		{
			Call c = new Call(this, (string)call["sid"]);
			JsonArray replies = new JsonArray();
			foreach (JsonNode request in call["requests"].AsArray())
			{
				string name = (string)request["name"];
				log.Add(name);
				JsonObject reply = c.Run(name, request["data"]);
				replies.Add(reply);
				OnRequest?.Invoke(name + " " + request["data"]?.ToJsonString() + " -> " + reply.ToJsonString());
			}
			return replies;
		}
	}

	/// <summary>The state one request is answered from, and what its reply carries.</summary>
	public class Call
	{
		private static readonly Dictionary<string, MethodInfo> sHandlers = new Dictionary<string, MethodInfo>();

		public readonly Server server;
		public string sid;
		public JsonNode data;
		public JsonObject reply;

		static Call()
		{
			foreach (MethodInfo m in typeof(Handlers).GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				sHandlers[m.Name] = m;
			}
		}

		public Call(Server server, string sid)
		{
			this.server = server;
			this.sid = sid;
		}

		/// <summary>The logged-in player, or null.</summary>
		public JsonObject player
		{
			get { return sid != null && server.sessions.TryGetValue(sid, out string id) ? server.players[id] : null; }
		}

		internal JsonObject Run(string name, JsonNode data)
		{
			this.data = data;
			reply = new JsonObject { ["status"] = "success" };
			if (!sHandlers.TryGetValue(name, out MethodInfo handler))
			{
				return Error(404, "unknown request " + name);
			}
			JsonNode body;
			try
			{
				body = (JsonNode)handler.Invoke(null, new object[] { this });
			}
			catch (TargetInvocationException e) when (e.InnerException is CallError)
			{
				return Error(((CallError)e.InnerException).code, e.InnerException.Message);
			}
			if (body != null)
			{
				reply["body"] = body;
			}
			if (name == "getCurrentUser")
			{
				server.listening.Add(sid);
			}
			if (server.listening.Contains(sid))
			{
				PushEvents();
			}
			return reply;
		}

		private JsonObject Error(int code, string message)
		{
			return new JsonObject { ["status"] = "error", ["errorCode"] = code, ["errorMsg"] = message };
		}

		/// <summary>Hands the player's waiting events to this reply.</summary>
		private void PushEvents()
		{
			JsonObject p = player;
			if (p != null && p["pendingEvents"] is JsonArray events && events.Count > 0)
			{
				reply["events"] = events.DeepClone();
				events.Clear();
			}
		}

		/// <summary>The logged-in player; a request without one is refused.</summary>
		public JsonObject Player()
		{
			return player ?? throw new CallError(401, "not logged in");
		}
	}

	/// <summary>A refused request: its reply has status error and this code.</summary>
	public class CallError : Exception
	{
		public readonly int code;

		public CallError(int code, string message) : base(message)
		{
			this.code = code;
		}
	}

	/// <summary>The requests' answers: one public static method per request name, in one file per
	/// part of the game.</summary>
	public static partial class Handlers
	{
	}
}
