// Stand-in for Unity's WWW: a real HTTP GET through .NET's HttpClient (which honours the standard
// proxy settings). A coroutine that yields it waits for the answer. Not the real engine.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		Task<byte[]> request;
		string failure;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			request = Fetch(url);
		}

		async Task<byte[]> Fetch(string address)
		{
			try
			{
				HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false);
				byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return body;
			}
			catch (Exception e)
			{
				failure = e.Message;
				return new byte[0];
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return request.Result; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// Reads the image's size from its PNG or JPEG header into the texture; nothing is decoded.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			byte[] b = bytes;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
			{
				tex.width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				tex.height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return;
			}
			for (int i = 2; i + 9 < b.Length && b[0] == 0xFF && b[1] == 0xD8; )
			{
				if (b[i] != 0xFF) break;
				byte marker = b[i + 1];
				int length = (b[i + 2] << 8) | b[i + 3];
				if (marker >= 0xC0 && marker <= 0xC3)
				{
					tex.height = (b[i + 5] << 8) | b[i + 6];
					tex.width = (b[i + 7] << 8) | b[i + 8];
					return;
				}
				i += 2 + length;
			}
		}

		public void Dispose() { }
	}
}
