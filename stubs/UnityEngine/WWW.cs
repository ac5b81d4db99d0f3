// Stand-in for the Unity engine (not Unity): WWW as a real HTTP GET. The proxy is read from
// HTTP_PROXY when the request starts, so a setting can point the game's fixed host names at a
// stand-in server on this machine. The Runner lets each request end before the next frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		private static List<Task> sPending = new List<Task>();

		public string url { get; private set; }
		public string text { get; private set; }
		/// <summary>Null on success; the status line for an HTTP error; on a failed host-name lookup a text with "(Could not contact DNS servers)".</summary>
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string _url)
		{
			url = _url;
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
			lock (sPending) sPending.Add(Task.Run(() => fetch(proxy)));
		}

		private async Task fetch(string _proxy)
		{
			HttpClientHandler handler = new HttpClientHandler();
			handler.UseProxy = !string.IsNullOrEmpty(_proxy);
			if (handler.UseProxy) handler.Proxy = new WebProxy(_proxy);
			try
			{
				using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				{
					HttpResponseMessage response = await client.GetAsync(url);
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (HttpRequestException e) when (e.HttpRequestError == HttpRequestError.NameResolutionError || (e.InnerException as SocketException)?.SocketErrorCode == SocketError.HostNotFound)
			{
				error = "Couldn't resolve host '" + new Uri(url).Host + "' (Could not contact DNS servers)";
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			text = text ?? "";
			isDone = true;
		}

		internal static void waitForPending()
		{
			Task[] pending;
			lock (sPending) { pending = sPending.ToArray(); sPending.Clear(); }
			Task.WaitAll(pending, TimeSpan.FromSeconds(15));
		}
	}
}
