// Stand-in of Unity's engine: scene loading (UnityEngine.SceneManagement) from the scenes the host registers, web requests
// (UnityEngine.Networking) done for real with HttpClient, and ads (UnityEngine.Advertisements), which show nothing.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.RequestScene(sceneBuildIndex);
		}

		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(Engine.SceneIndex(sceneName));
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return Engine.RequestScene(sceneBuildIndex);
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data { get; internal set; }

		public string text
		{
			get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); }
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal Task task;

		internal void Check()
		{
			if (task.IsCompleted && !isDone) Complete();
		}
	}

	public class UnityWebRequest : System.IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly HttpRequestMessage request;
		UnityWebRequestAsyncOperation operation;
		public DownloadHandler downloadHandler = new DownloadHandler();
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }

		UnityWebRequest(HttpMethod method, string url)
		{
			request = new HttpRequestMessage(method, url);
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(HttpMethod.Get, uri);
		}

		public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
		{
			UnityWebRequest r = new UnityWebRequest(HttpMethod.Post, uri);
			r.request.Content = new FormUrlEncodedContent(formFields);
			return r;
		}

		public void SetRequestHeader(string name, string value)
		{
			// A Content-Type header is dropped here, where Unity sets it; the form content carries
			// its own type.
			if (name == "Content-Type") return;
			request.Headers.TryAddWithoutValidation(name, value);
		}

		/// <summary>Starts the request; a coroutine that yields the operation resumes when the answer is in.</summary>
		public UnityWebRequestAsyncOperation Send()
		{
			operation = new UnityWebRequestAsyncOperation();
			operation.task = Run();
			WebRequests.Add(operation);
			return operation;
		}

		async Task Run()
		{
			try
			{
				HttpResponseMessage response = await client.SendAsync(request);
				downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
			}
			catch (System.Exception e)
			{
				isNetworkError = true;
				error = e.Message;
			}
		}

		public void Dispose()
		{
			request.Dispose();
		}
	}

	internal static class WebRequests
	{
		static readonly List<UnityWebRequestAsyncOperation> running = new List<UnityWebRequestAsyncOperation>();

		internal static void Add(UnityWebRequestAsyncOperation op)
		{
			lock (running) running.Add(op);
		}

		internal static void Poll()
		{
			lock (running)
			{
				foreach (UnityWebRequestAsyncOperation op in running.ToArray())
				{
					op.Check();
					if (op.isDone) running.Remove(op);
				}
			}
		}
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Ad stand-in: shows nothing.</summary>
	public static class Advertisement
	{
		public static void Show()
		{
		}
	}
}
