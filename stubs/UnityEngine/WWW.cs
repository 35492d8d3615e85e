// Stand-in for Unity's WWW: a real HTTP GET on a background task; a coroutine yielding it resumes on a later frame, with text or error.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : IDisposable {
		private static readonly HttpClient _client = new HttpClient();
		private readonly Task<string> _request;
		private string _error;

		public WWW(string url) {
			this.url = url;
			_request = Get(url);
		}

		private async Task<string> Get(string url) {
			try {
				using (HttpResponseMessage response = await _client.GetAsync(url).ConfigureAwait(false)) {
					string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) {
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
					return body;
				}
			} catch (Exception e) {
				_error = e.Message;
				return string.Empty;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return _request.IsCompleted; } }
		public string text { get { return isDone ? _request.Result : string.Empty; } }
		public string error { get { return isDone ? _error : null; } }

		public void Dispose() { }
	}
}
