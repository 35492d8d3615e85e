// Stand-in for the game's web service: an HTTP server on 127.0.0.1 that answers the paths the *Stub classes call.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer {
	private readonly HttpListener _listener = new HttpListener();
	private readonly GameStore _store = new GameStore();
	private Thread _thread;

	public GameServer(int port) {
		Port = port == 0 ? FreePort() : port;
		_listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		// The game is pointed at "localhost", which the listener matches by the Host header.
		_listener.Prefixes.Add("http://localhost:" + Port + "/");
	}

	public int Port { get; private set; }

	public string UrlBase {
		get { return "http://127.0.0.1:" + Port; }
	}

	// Time used for check-in days, request times and code expiry; tests may set it.
	public Func<DateTime> Clock {
		get { return _store.Clock; }
		set { _store.Clock = value; }
	}

	public static int FreePort() {
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public void Start() {
		_listener.Start();
		_thread = new Thread(Listen);
		_thread.IsBackground = true;
		_thread.Start();
	}

	public void Stop() {
		_listener.Close();
		if (_thread != null) {
			_thread.Join();
		}
	}

	public List<string> UnusedRedeemCodes() {
		lock (_store) {
			return _store.UnusedRedeemCodes();
		}
	}

	private void Listen() {
		while (true) {
			HttpListenerContext context;
			try {
				context = _listener.GetContext();
			} catch (HttpListenerException) {
				return;
			} catch (ObjectDisposedException) {
				return;
			} catch (InvalidOperationException) {
				return;
			}
			ThreadPool.QueueUserWorkItem(state => Answer(context));
		}
	}

	private void Answer(HttpListenerContext context) {
		string rawUrl = context.Request.RawUrl;
		int mark = rawUrl.IndexOf('?');
		string path = mark < 0 ? rawUrl : rawUrl.Substring(0, mark);
		var query = ParseQuery(mark < 0 ? string.Empty : rawUrl.Substring(mark + 1));

		int status = 200;
		string body;
		try {
			lock (_store) {
				body = _store.Answer(path, query);
			}
			if (body == null) {
				status = 404;
				body = GameStore.ErrorReply(GameStore.IllegalRequest);
			}
		} catch (ServiceError error) {
			body = GameStore.ErrorReply(error.Code);
		} catch (Exception error) {
			status = 500;
			body = GameStore.ErrorReply(GameStore.UnknownError);
			Console.Error.WriteLine(error);
		}

		try {
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentEncoding = Encoding.UTF8;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		} catch (HttpListenerException) {
		} catch (ObjectDisposedException) {
		}
	}

	private static Dictionary<string, string> ParseQuery(string query) {
		var result = new Dictionary<string, string>();
		foreach (string pair in query.Split('&')) {
			if (pair.Length == 0) {
				continue;
			}
			int equals = pair.IndexOf('=');
			string key = equals < 0 ? pair : pair.Substring(0, equals);
			string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
			result[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value);
		}
		return result;
	}
}

internal class ServiceError : Exception {
	public ServiceError(int code) : base("error_code " + code) {
		Code = code;
	}

	public int Code { get; private set; }
}
