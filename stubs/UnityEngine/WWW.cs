// Stand-in for the Unity engine (UnityEngine): WWW, a download over real HTTP that a coroutine can yield.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		byte[] data = new byte[0];
		string errorText;
		Texture2D textureValue;

		string url;

		// The GET runs in the background; isDone turns true when it has ended.
		public WWW(string url)
		{
			this.url = url;
			Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
					{
						errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
			done = true;
		}

		public bool isDone
		{
			get { return done; }
		}

		public string error
		{
			get { return errorText; }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		// Images are not decoded: a blank texture.
		public Texture2D texture
		{
			get
			{
				if (textureValue == null)
				{
					textureValue = new Texture2D(2, 2);
				}
				return textureValue;
			}
		}

	}
}
