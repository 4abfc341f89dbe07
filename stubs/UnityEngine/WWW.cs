// Stand-in for Unity's WWW and WWWForm: real HTTP requests (HttpClient) and local files ("file:///").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task tache;
		byte[] octets = new byte[0];

		public string error { get; private set; }
		public string text => System.Text.Encoding.UTF8.GetString(octets);
		public bool isDone => tache.IsCompleted;

		public WWW(string url)
		{
			tache = url.StartsWith("file:///") ? Task.Run(() => octets = File.ReadAllBytes(url.Substring(8))) : Envoyer(new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage requete = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
			foreach (KeyValuePair<string, string> h in headers)
				if (h.Key == "Content-Type")
					requete.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
				else
					requete.Headers.TryAddWithoutValidation(h.Key, h.Value);
			tache = Envoyer(requete);
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public void Dispose() => octets = new byte[0];

		async Task Envoyer(HttpRequestMessage requete)
		{
			try
			{
				HttpResponseMessage reponse = await client.SendAsync(requete);
				octets = await reponse.Content.ReadAsByteArrayAsync();
				if (!reponse.IsSuccessStatusCode)
					error = (int)reponse.StatusCode + " " + reponse.ReasonPhrase;
			}
			catch (HttpRequestException e)
			{
				error = e.Message;
			}
		}

		internal bool Attendre()
		{
			try
			{
				tache.Wait(TimeSpan.FromSeconds(30));
			}
			catch (AggregateException e)
			{
				error = e.InnerException.Message;
			}
			return true;
		}

		public Texture2D texture
		{
			get
			{
				Attendre();
				try
				{
					ImageResult image = ImageResult.FromMemory(octets, ColorComponents.RedGreenBlueAlpha);
					Texture2D t = new Texture2D(image.Width, image.Height);
					// A file that is not an image gives null here, unlike Unity, which returns a
					// small question-mark texture.
					t.pixels = image.Data;
					return t;
				}
				catch (Exception)
				{
					return null;
				}
			}
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> champs = new List<KeyValuePair<string, string>>();
		readonly List<(string nom, byte[] octets, string fichier, string type)> fichiers = new List<(string, byte[], string, string)>();
		MultipartFormDataContent multipart;

		public void AddField(string fieldName, string value) => champs.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => fichiers.Add((fieldName, contents, fileName, mimeType));

		MultipartFormDataContent Multipart()
		{
			if (multipart == null)
			{
				multipart = new MultipartFormDataContent();
				foreach (KeyValuePair<string, string> c in champs)
					multipart.Add(new StringContent(c.Value), c.Key);
				foreach ((string nom, byte[] octets, string fichier, string type) f in fichiers)
				{
					ByteArrayContent contenu = new ByteArrayContent(f.octets);
					contenu.Headers.ContentType = MediaTypeHeaderValue.Parse(f.type);
					multipart.Add(contenu, f.nom, f.fichier);
				}
			}
			return multipart;
		}

		public byte[] data => fichiers.Count > 0
			? Multipart().ReadAsByteArrayAsync().Result
			: System.Text.Encoding.UTF8.GetBytes(string.Join("&", champs.Select(c => WebUtility.UrlEncode(c.Key) + "=" + WebUtility.UrlEncode(c.Value))));

		public Dictionary<string, string> headers => new Dictionary<string, string>
		{
			["Content-Type"] = fichiers.Count > 0 ? Multipart().Headers.ContentType.ToString() : "application/x-www-form-urlencoded"
		};
	}
}
