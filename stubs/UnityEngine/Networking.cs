// Stand-in for the Unity engine: WWW and UnityWebRequest (real HTTP through HttpClient). Headless; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	/// <summary>
	/// The request starts in the constructor: a POST when there is post data, else a GET. The frame
	/// waits for it (EngineHost.TrackPending), so a coroutine that yields it goes on once the answer is in.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		readonly Task<HttpResult> _task;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			_task = HttpResult.Send(postData != null ? HttpMethod.Post : HttpMethod.Get, url, postData, headers);
			EngineHost.TrackPending(_task);
		}

		public override bool keepWaiting { get { return !_task.IsCompleted; } }
		public bool isDone { get { return _task.IsCompleted; } }

		/// <summary>Null on success; the failure, or the HTTP status as in "404 Not Found".</summary>
		public string error
		{
			get
			{
				if (!isDone) return null;
				var r = _task.Result;
				return r.networkError ?? (r.code >= 400 ? r.code + " " + r.reason : null);
			}
		}

		public string text { get { return isDone && _task.Result.data != null ? Encoding.UTF8.GetString(_task.Result.data) : ""; } }
	}
}

namespace UnityEngine.Networking
{
	/// <summary>The outcome of one request; filled on a worker thread before its task completes.</summary>
	internal sealed class HttpResult
	{
		internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		internal long code;
		internal string reason;
		internal byte[] data;
		internal string networkError;

		internal static Task<HttpResult> Send(HttpMethod method, string url, byte[] body, Dictionary<string, string> headers)
		{
			return Task.Run(async () =>
			{
				var result = new HttpResult();
				try
				{
					using (var request = new HttpRequestMessage(method, url))
					{
						if (body != null)
						{
							request.Content = new ByteArrayContent(body);
							request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
						}
						if (headers != null)
						{
							foreach (var h in headers)
							{
								if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
								{
									request.Content.Headers.Remove(h.Key);
									request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
								}
								else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						}
						using (var response = await client.SendAsync(request))
						{
							result.code = (long)response.StatusCode;
							result.reason = response.ReasonPhrase;
							result.data = await response.Content.ReadAsByteArrayAsync();
						}
					}
				}
				catch (HttpRequestException e)
				{
					result.networkError = e.HttpRequestError == HttpRequestError.NameResolutionError
						? "Cannot resolve destination host" : "Cannot connect to destination host";
				}
				catch (TaskCanceledException) { result.networkError = "Request timeout"; }
				catch (Exception e) { result.networkError = e.Message; }
				return result;
			});
		}
	}

	/// <summary>
	/// Done once the request's answer is in: set from the request's own task, so `completed` is raised on
	/// that worker thread (nothing in the game listens to it).
	/// </summary>
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal void Finish() { Complete(); }
	}

	public class UnityWebRequest
	{
		internal readonly string url;
		UnityWebRequestAsyncOperation _operation;
		HttpResult _result;
		int _doneFrame;

		public UnityWebRequest(string url) { this.url = url; }

		public DownloadHandler downloadHandler { get; set; }

		/// <summary>
		/// Starts a GET. The results are stored and the operation completed inside the tracked task, so
		/// by the time the frame has waited for it, isDone and everything else read the answer.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			_operation = new UnityWebRequestAsyncOperation();
			var send = HttpResult.Send(HttpMethod.Get, url, null, null);
			var task = send.ContinueWith(t =>
			{
				if (downloadHandler != null && t.Result.networkError == null) downloadHandler.Receive(t.Result.data);
				_result = t.Result;
				_doneFrame = EngineHost.frame + 1;
				_operation.Finish();
			}, TaskContinuationOptions.ExecuteSynchronously);
			EngineHost.TrackPending(task);
			return _operation;
		}

		/// <summary>As in Unity, downloadProgress reaches 1 when the data is in, a frame before isDone.</summary>
		public bool isDone { get { return downloadProgress == 1f && EngineHost.frame > _doneFrame; } }
		public bool isNetworkError { get { return isDone && _result.networkError != null; } }
		public bool isHttpError { get { return isDone && _result.networkError == null && _result.code >= 400; } }
		public float downloadProgress { get { return _operation != null && _operation.isDone ? 1f : 0f; } }

		/// <summary>Null on success; the failure, or the HTTP status as in "HTTP/1.1 404 Not Found".</summary>
		public string error
		{
			get
			{
				if (!isDone) return null;
				if (_result.networkError != null) return _result.networkError;
				return _result.code >= 400 ? "HTTP/1.1 " + _result.code + " " + _result.reason : null;
			}
		}
	}

	public class DownloadHandler
	{
		byte[] _data;

		/// <summary>Called on the request's worker thread, before the request counts as done.</summary>
		internal virtual void Receive(byte[] data) { _data = data; }

		public byte[] data { get { return _data; } }
		public string text { get { return _data == null ? null : Encoding.UTF8.GetString(_data); } }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }
}

namespace UnityEngine.Networking
{
	public static class UnityWebRequestAssetBundle
	{
		public static UnityWebRequest GetAssetBundle(string uri) { return GetAssetBundle(uri, default(Hash128), 0); }

		/// <summary>The hash and the CRC are not checked: no bundle cache here, every bundle is downloaded.</summary>
		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
		{
			return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle() };
		}
	}

	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		AssetBundle _bundle;

		internal DownloadHandlerAssetBundle() { }

		/// <summary>The bundle the request downloaded (the same one on every call), or null when it failed.</summary>
		public static AssetBundle GetContent(UnityWebRequest www)
		{
			var handler = www.downloadHandler as DownloadHandlerAssetBundle;
			if (handler == null || !www.isDone || www.error != null || handler.data == null) return null;
			if (handler._bundle == null) handler._bundle = new AssetBundle(www.url, handler.data);
			return handler._bundle;
		}
	}
}
