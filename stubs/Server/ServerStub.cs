// Stands in for the game maker's servers: HTTP services (attendance, event league, gacha, notice, ranking,
// install ping) and the two TCP servers (publisher gift/receipt, receipt registration), all on 127.0.0.1.
// Tests start it in-process with ServerStub.Start(...) and read Requests; Program.Main is the console start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public sealed class ServerStub
{
	readonly HttpListener _http = new HttpListener();
	readonly List<TcpListener> _tcp = new List<TcpListener>();
	readonly List<string> _log = new List<string>();
	readonly Dictionary<string, List<int[]>> _gifts;
	readonly ServerState _state = new ServerState();
	readonly string _stateFile;
	readonly HttpServices _services;
	volatile bool _stopped;

	public int HttpPort { get; private set; }
	public int PublisherPort { get; private set; }
	public int ReceiptPort { get; private set; }

	/// <summary>Every request answered so far, one line each, in order.</summary>
	public string[] Requests { get { lock (_log) return _log.ToArray(); } }

	ServerStub(string stateFile)
	{
		_stateFile = stateFile;
		if (stateFile != null && File.Exists(stateFile)) _state = JsonSerializer.Deserialize<ServerState>(File.ReadAllText(stateFile));
		_gifts = _state.Gifts;
		_services = new HttpServices(this, _state);
	}

	/// <summary>Starts the servers (a TCP port 0 is any free one; the properties tell which); with a state file, what
	/// they keep is read from it and written back as it changes.</summary>
	public static ServerStub Start(int httpPort = 8090, int publisherPort = 8091, int receiptPort = 8092, string stateFile = null)
	{
		var s = new ServerStub(stateFile) { HttpPort = httpPort };
		s._http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
		s._http.Start();
		new Thread(s.HttpLoop) { IsBackground = true }.Start();
		s.PublisherPort = s.Listen(publisherPort, c => new PublisherSession(s, c).Run());
		s.ReceiptPort = s.Listen(receiptPort, c => new ReceiptSession(s, c).Run());
		return s;
	}

	public void Stop()
	{
		_stopped = true;
		_http.Close();
		foreach (TcpListener l in _tcp) l.Stop();
	}

	/// <summary>Gift types as the client's RalratiaHelper.OnGiftCheck reads them: 1 gold, 2 cash.</summary>
	public static int GiftType(string type)
	{
		switch (type.ToLowerInvariant()) {
		case "gold": return 1;
		case "cash": return 2;
		default: return int.Parse(type);
		}
	}

	/// <summary>Queues a gift, unless the user already has or had the same one (a restart given the same options).</summary>
	public void QueueGift(string uuid, int type, int count)
	{
		lock (_state) {
			if (Has(_gifts, uuid, type, count) || Has(_state.Given, uuid, type, count)) return;
			if (!_gifts.TryGetValue(uuid, out List<int[]> list)) _gifts[uuid] = list = new List<int[]>();
			list.Add(new[] { type, count });
			SaveState();
		}
	}

	static bool Has(Dictionary<string, List<int[]>> gifts, string uuid, int type, int count)
	{
		return gifts.TryGetValue(uuid, out List<int[]> list) && list.Exists(g => g[0] == type && g[1] == count);
	}

	/// <summary>Hands out and removes every gift queued for the user.</summary>
	internal List<int[]> TakeGifts(string uuid)
	{
		lock (_state) {
			_gifts.TryGetValue(uuid, out List<int[]> list);
			_gifts.Remove(uuid);
			if (list != null) {
				if (!_state.Given.TryGetValue(uuid, out List<int[]> given)) _state.Given[uuid] = given = new List<int[]>();
				given.AddRange(list);
				SaveState();
			}
			return list ?? new List<int[]>();
		}
	}

	internal void SaveState()
	{
		if (_stateFile != null)
			lock (_state) File.WriteAllText(_stateFile, JsonSerializer.Serialize(_state));
	}

	internal void Log(string line)
	{
		lock (_log) _log.Add(line);
		Console.WriteLine(line);
	}

	int Listen(int port, Action<TcpClient> session)
	{
		var l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		_tcp.Add(l);
		new Thread(() => {
			while (!_stopped) {
				TcpClient c;
				try { c = l.AcceptTcpClient(); } catch (Exception) { return; }
				new Thread(() => { using (c) { try { session(c); } catch (Exception e) when (e is IOException || e is SocketException) { } } }) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
		return ((IPEndPoint)l.LocalEndpoint).Port;
	}

	void HttpLoop()
	{
		while (!_stopped) {
			HttpListenerContext ctx;
			try { ctx = _http.GetContext(); } catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
		}
	}

	void Serve(HttpListenerContext ctx)
	{
		var req = new HttpRequest { Query = ctx.Request.QueryString };
		using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) req.Body = r.ReadToEnd();
		string path = ctx.Request.Url.AbsolutePath;
		byte[] data;
		try {
			data = _services.Answer(path.Substring(path.LastIndexOf('/') + 1), req);
			if (data == null) {
				ctx.Response.StatusCode = 404;
				data = Encoding.UTF8.GetBytes("not found");
			}
		} catch (Exception e) {
			req.Note = "error: " + e.Message;
			ctx.Response.StatusCode = 500;
			data = Encoding.UTF8.GetBytes(e.Message);
		}
		Log((ctx.Request.HttpMethod + " " + path + " " + req.Note).TrimEnd());
		try {
			ctx.Response.ContentType = req.ContentType;
			ctx.Response.ContentLength64 = data.Length;
			ctx.Response.OutputStream.Write(data, 0, data.Length);
			ctx.Response.Close();
		} catch (Exception) { } // stopped while answering
	}

	static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	internal static string Json(object value) { return JsonSerializer.Serialize(value, JsonOptions); }
}

/// <summary>
/// What the servers keep across a restart: the attendance event's start and each user's check-ins, the gifts queued
/// and given, the league points and rewards given, the best scores and names.
/// </summary>
public sealed class ServerState
{
	public DateTime EventStart { get; set; } = DateTime.UtcNow.Date.AddDays(-3);
	public Dictionary<string, int> AttendCount { get; set; } = new Dictionary<string, int>();
	public Dictionary<string, DateTime> NextAttend { get; set; } = new Dictionary<string, DateTime>();
	public Dictionary<string, int> RankingPts { get; set; } = new Dictionary<string, int>();
	public HashSet<string> Rewarded { get; set; } = new HashSet<string>();
	public Dictionary<string, Dictionary<string, long>> Scores { get; set; } = new Dictionary<string, Dictionary<string, long>>();
	public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();
	public Dictionary<string, List<int[]>> Gifts { get; set; } = new Dictionary<string, List<int[]>>();
	public Dictionary<string, List<int[]>> Given { get; set; } = new Dictionary<string, List<int[]>>();
}

/// <summary>One HTTP request: its query, body, the reply's content type and the note written to the log.</summary>
sealed class HttpRequest
{
	public System.Collections.Specialized.NameValueCollection Query;
	public string Body;
	public string Note = "";
	public string ContentType = "application/json; charset=utf-8";
}

/// <summary>
/// The AES text encoding of the client's AESCipher("YOUR_AES_KEY", "YOUR_AES_IV"): AES-128-CBC with PKCS7
/// padding, key and IV being the UTF-8 bytes of those strings zero-padded to 16 bytes, the cipher text
/// carried as Base64.
/// </summary>
static class AesText
{
	static readonly byte[] Key = Fit("YOUR_AES_KEY"), IV = Fit("YOUR_AES_IV");

	static byte[] Fit(string s)
	{
		var b = new byte[16];
		byte[] raw = Encoding.UTF8.GetBytes(s);
		Array.Copy(raw, b, Math.Min(raw.Length, 16));
		return b;
	}

	public static string Encrypt(string text)
	{
		using (Aes aes = Aes.Create()) {
			aes.Key = Key;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), IV));
		}
	}

	public static string Decrypt(string text)
	{
		using (Aes aes = Aes.Create()) {
			aes.Key = Key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text.Trim()), IV));
		}
	}
}
