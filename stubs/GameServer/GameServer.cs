// Stand-in for the game's servers, which can't be had here: the version and coupon server behind
// game.example and coupon.game.example, and the content files. It listens on 127.0.0.1 only.
// Posted forms: req_id=request_version answers the version it was started with; register_serial
// and register_sticker answer 0 for a serial on its list not yet used (and mark it used), 2 for a
// used one and 1 for any other. A GET serves the file at that path from the content folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string version, folder;
	readonly HashSet<string> serials, used = new HashSet<string>();

	/// <summary>Serves on 127.0.0.1 at the port until disposed.</summary>
	public GameServer(int port, string version, IEnumerable<string> serials, string folder)
	{
		this.version = version;
		this.serials = new HashSet<string>(serials);
		this.folder = folder;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>Arguments: port, version, serials file, content folder. It serves until stopped.</summary>
	public static void Main(string[] args)
	{
		string serials = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "serials.txt");
		using (new GameServer(int.Parse(args[0]), args[1], File.ReadAllLines(serials).Select(s => s.Trim()).Where(s => s != ""), args.Length > 3 ? args[3] : "."))
		{
			Console.WriteLine("game server on 127.0.0.1:" + args[0] + ", version " + args[1]);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (HttpListenerException) { return; }
			catch (ObjectDisposedException) { return; }
			try { Answer(context); }
			finally { context.Response.Close(); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		if (context.Request.HttpMethod == "POST")
		{
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, string> form = body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2)
				.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
			string reqId, serial;
			form.TryGetValue("req_id", out reqId);
			form.TryGetValue("serial", out serial);
			if (reqId == "request_version") Write(context, version);
			else if (reqId == "register_serial" || reqId == "register_sticker") Write(context, Register(serial));
			else context.Response.StatusCode = 400;
			return;
		}
		string path = Path.GetFullPath(Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/')));
		if (!path.StartsWith(Path.GetFullPath(folder)) || !File.Exists(path)) { context.Response.StatusCode = 404; return; }
		byte[] file = File.ReadAllBytes(path);
		context.Response.OutputStream.Write(file, 0, file.Length);
	}

	string Register(string serial)
	{
		lock (used)
		{
			if (serial == null || !serials.Contains(serial)) return "1";
			return used.Add(serial) ? "0" : "2";
		}
	}

	static void Write(HttpListenerContext context, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
	}

	public void Dispose() { listener.Close(); }
}
