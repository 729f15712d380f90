// Stand-in for Unity's WWW and WWWForm (engine not available here): real HTTP with HttpClient, in the background.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		/// <summary>
		/// Counts the requests still running: Start raises it and the end of the background task
		/// lowers it. Unity's WWW has no such member.
		/// </summary>
		internal static int inFlight;

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public string url { get; private set; }

		// GET
		public WWW(string url) { Start(url, null); }

		// POST of the form's fields as application/x-www-form-urlencoded
		public WWW(string url, WWWForm form) { Start(url, new FormUrlEncodedContent(form.fields)); }

		void Start(string url, HttpContent content)
		{
			this.url = url;
			Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					using (HttpRequestMessage request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content })
					using (HttpResponseMessage response = await http.SendAsync(request, cancel.Token))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync(cancel.Token);
						if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
				finally
				{
					done = true;
					Interlocked.Decrement(ref inFlight);
				}
			});
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? m_Error : null; } }
		public byte[] bytes { get { return done ? m_Bytes : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

		// A new texture of the image's size (PNG or JPEG header); 8x8 when the data is no image, as Unity's "?" texture.
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
					return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
				if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
				{
					for (int i = 2; i + 8 < b.Length;)
					{
						int m = b[i + 1];
						if (b[i] != 0xFF || m == 0xFF) { i++; continue; }
						if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
							return new Texture2D(b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
						i += (m >= 0xD0 && m <= 0xD9) || m == 0x01 ? 2 : 2 + (b[i + 2] << 8 | b[i + 3]);
					}
				}
				return new Texture2D(8, 8);
			}
		}

		public void Dispose() { cancel.Cancel(); }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
