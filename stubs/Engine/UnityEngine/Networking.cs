// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient on a background
// task; the operation turns done at the end of the frame that sent it (the frame waits for the
// reply), so callers resume on the main thread. STANDIN_HOSTS ("host=http://127.0.0.1:PORT,host2=...") sends a named
// host to another scheme, host and port.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public interface IMultipartFormSection
	{
		string sectionName { get; }
		byte[] sectionData { get; }
	}

	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal void Done() => isDone = true;
	}

	public class UnityWebRequest
	{
		private static readonly HttpClient sClient = new HttpClient();

		private readonly string mUrl;
		private readonly List<IMultipartFormSection> mForm;
		private Task<(int status, string reason, string body, string error)> mTask;
		private UnityWebRequestAsyncOperation mOperation;

		private UnityWebRequest(string url, List<IMultipartFormSection> form)
		{
			mUrl = url;
			mForm = form;
		}

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
		public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections) => new UnityWebRequest(uri, multipartFormSections);

		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			mOperation = new UnityWebRequestAsyncOperation();
			HttpContent content = null;
			if (mForm != null)
			{
				var form = new MultipartFormDataContent();
				foreach (var s in mForm) form.Add(new ByteArrayContent(s.sectionData), s.sectionName);
				content = form;
			}
			var url = MapHost(mUrl);
			mTask = Task.Run(async () =>
			{
				try
				{
					using (var reply = content == null ? await sClient.GetAsync(url) : await sClient.PostAsync(url, content))
						return ((int)reply.StatusCode, reply.ReasonPhrase, await reply.Content.ReadAsStringAsync(), (string)null);
				}
				catch (Exception e)
				{
					return (0, null, null, e.InnerException?.Message ?? e.Message);
				}
			});
			EngineLoop.FrameEnd += Poll;
			return mOperation;
		}

		private void Poll()
		{
			// The frame clock runs faster than real time: the frame waits (a while) for the reply, as if
			// the network answered within the frame, so a run does not depend on the machine's speed.
			if (!mTask.Wait(TimeSpan.FromSeconds(10))) return;
			EngineLoop.FrameEnd -= Poll;
			var r = mTask.Result;
			downloadHandler.text = r.body;
			if (r.error != null)
			{
				isNetworkError = true;
				error = r.error;
			}
			else if (r.status >= 400)
			{
				isHttpError = true;
				error = $"HTTP/1.1 {r.status} {r.reason}";
			}
			mOperation.Done();
		}

		internal static string MapHost(string url)
		{
			var map = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
			if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
			foreach (var pair in map.Split(','))
			{
				int eq = pair.IndexOf('=');
				if (eq <= 0 || !string.Equals(pair.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
				var target = new Uri(pair.Substring(eq + 1).Trim());
				return new UriBuilder(uri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri.ToString();
			}
			return url;
		}
	}
}
