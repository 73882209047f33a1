// Stand-in for Unity's Resources (the game's src/Resources copied beside the build) and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// .txt loads as a TextAsset, .png as a Sprite, a .prefab placeholder as an empty GameObject of its name.
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!loaded.TryGetValue(path + typeof(T).Name, out Object asset))
			{
				string name = Path.GetFileName(path);
				if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt"))
					asset = new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
				else if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
				{
					Texture2D texture = Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
					asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
					asset.name = name;
				}
				else if (typeof(T) == typeof(GameObject) && File.Exists(file + ".prefab"))
					asset = new GameObject(name, false);
				loaded[path + typeof(T).Name] = asset;
			}
			return asset as T;
		}

		/// <summary>
		/// Frees nothing and reports done at once, while Unity unloads unreferenced assets; the
		/// cache above keeps everything loaded.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			download = client.GetByteArrayAsync(url);
		}

		public bool isDone { get { return download.IsCompleted; } }

		public string error { get { return download.IsCompleted && !download.IsCompletedSuccessfully ? download.Exception?.InnerException?.Message ?? "cancelled" : null; } }

		public byte[] bytes { get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// Unity decodes the image, while here only its size is read and the pixels stay blank.
		/// </summary>
		public Texture2D texture { get { return Texture2D.FromPng(bytes); } }

		public void Dispose()
		{
			download.Dispose();
		}
	}
}
