// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient, sent when SendWebRequest is called, done in the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
	public abstract class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }
		public void Dispose() => data = null;
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) => this.data = data;
	}

	public abstract class DownloadHandler : IDisposable
	{
		public byte[] data { get; internal set; }
		public string text => data == null ? null : Encoding.UTF8.GetString(data);
		public void Dispose() => data = null;
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public sealed class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request) : base(Time.frameCount + 1) => webRequest = request;
		public UnityWebRequest webRequest { get; private set; }
	}

	/// <summary>
	/// The exchange happens (blocking) inside SendWebRequest; result, error and responseCode show from the next frame.
	/// No reply, or no network (Host.Reachability), gives ConnectionError; a status of 400 or more gives ProtocolError with the body kept.
	/// </summary>
	public class UnityWebRequest : IDisposable
	{
		public enum Result
		{
			InProgress,
			Success,
			ConnectionError,
			ProtocolError,
			DataProcessingError
		}

		/// <summary>
		/// Every request gets a fixed 30-second timeout, and the stub has no timeout property. In
		/// Unity the timeout defaults to 0, which means no limit.
		/// </summary>
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		UnityWebRequestAsyncOperation _operation;
		Result _result;
		string _error;
		long _responseCode;

		public UnityWebRequest(string url, string method) => (this.url, this.method) = (url, method);
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

		public string url { get; set; }
		public string method { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public bool isDone => _operation != null && _operation.isDone;
		public Result result => isDone ? _result : Result.InProgress;
		public string error => isDone ? _error : null;
		public long responseCode => isDone ? _responseCode : 0;

		public void SetRequestHeader(string name, string value) => _headers[name] = value;

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (_operation != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; it cannot be sent twice.");
			}
			try
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					throw new HttpRequestException("the network is not reachable");
				}
				Exchange();
			}
			catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is InvalidOperationException || e is UriFormatException || e is IOException)
			{
				(_result, _error) = (Result.ConnectionError, "Cannot connect to destination host (" + e.Message + ")");
			}
			return _operation = new UnityWebRequestAsyncOperation(this);
		}

		void Exchange()
		{
			using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url))
			{
				if (uploadHandler?.data != null)
				{
					message.Content = new ByteArrayContent(uploadHandler.data);
					message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
				}
				foreach (KeyValuePair<string, string> header in _headers)
				{
					if (header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						message.Content?.Headers.Remove(header.Key);
						message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
					else
					{
						message.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				using (HttpResponseMessage response = _client.Send(message))
				using (MemoryStream body = new MemoryStream())
				{
					response.Content.ReadAsStream().CopyTo(body);
					_responseCode = (long)response.StatusCode;
					if (downloadHandler != null)
					{
						downloadHandler.data = body.ToArray();
					}
					_result = _responseCode >= 400 ? Result.ProtocolError : Result.Success;
					_error = _responseCode >= 400 ? "HTTP/1.1 " + _responseCode + " " + response.ReasonPhrase : null;
				}
			}
		}

		public void Dispose()
		{
			uploadHandler?.Dispose();
			downloadHandler?.Dispose();
		}
	}
}
