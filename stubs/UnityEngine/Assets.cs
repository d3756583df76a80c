// Plain stand-in for the engine's assets and platform services: textures (decoded and encoded
// with StbImageSharp and StbImageWriteSharp), text assets, audio state without a sound device,
// Resources, file:// WWW, async scene loads, Application settings and PlayerPrefs in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Pixels are kept with row 0 at the bottom, as the engine keeps them.</summary>
	public class Texture2D : Texture
	{
		private readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// Format and mipmap are ignored: every texture holds one float Color per pixel, where
		/// Unity stores the texture in the format given.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < width && y >= 0 && y < height)
				pixels[y * width + x] = color;
		}

		/// <summary>
		/// Empty, because GetPixel and EncodeToPNG read the pixel array directly. Unity's Apply
		/// uploads SetPixel changes to the GPU, which nothing here needs.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>There is no renderer: what it reads from the screen is black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					rgba[i] = ToByte(c.r);
					rgba[i + 1] = ToByte(c.g);
					rgba[i + 2] = ToByte(c.b);
					rgba[i + 3] = ToByte(c.a);
				}
			using (MemoryStream png = new MemoryStream())
			{
				new ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
				return png.ToArray();
			}
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);
		}

		internal static Texture2D Decode(byte[] data, string name)
		{
			ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			Texture2D texture = new Texture2D(image.Width, image.Height) { name = name };
			for (int y = 0; y < image.Height; y++)
				for (int x = 0; x < image.Width; x++)
				{
					int i = ((image.Height - 1 - y) * image.Width + x) * 4;
					texture.pixels[y * image.Width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			return texture;
		}
	}

	public sealed class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public sealed class AudioClip : Object
	{
	}

	/// <summary>There is no sound device: a source only keeps its state.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>A registered asset, else the text file Resources/path.txt beside the game.</summary>
		public static Object Load(string path, Type type)
		{
			if (Engine.assets.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset))
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Frees nothing and is done at once, where Unity unloads unreferenced assets and
			// finishes later.
			return new AsyncOperation { isDone = true };
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>Reads file:// URLs only; anything else, or a missing file, sets error.</summary>
	public sealed class WWW
	{
		private readonly byte[] bytes;
		private readonly string url;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (!url.StartsWith("file://"))
					throw new IOException("only file:// URLs can be read here");
				bytes = File.ReadAllBytes(url.Substring("file://".Length));
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string error { get; }

		public bool isDone
		{
			// Always true, because the constructor reads the file at once, where Unity's WWW
			// downloads over later frames.
			get { return true; }
		}

		public Texture2D texture
		{
			get { return bytes == null ? null : Texture2D.Decode(bytes, Path.GetFileNameWithoutExtension(url)); }
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		OSXPlayer,
		WindowsPlayer
	}

	public enum SystemLanguage
	{
		English,
		French,
		German,
		Italian,
		Spanish,
		Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; }
		public static string dataPath { get; set; } = string.Empty;
		public static string persistentDataPath { get; set; } = string.Empty;

		/// <summary>From the process's UI culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
				case "en": return SystemLanguage.English;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "it": return SystemLanguage.Italian;
				case "es": return SystemLanguage.Spanish;
				// Every other culture gives Unknown, where Unity has members for many more
				// languages.
				default: return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>The scene is built at the start of the next frame; the operation is then done.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadSceneAsync(name);
		}
	}

	/// <summary>Keys kept in PlayerPrefs.json under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, string> Read()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}

		/// <summary>
		/// Each set reads and rewrites the whole file at once, where Unity keeps changes in memory
		/// until PlayerPrefs.Save or quit.
		/// </summary>
		private static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}

		public static bool HasKey(string key)
		{
			return Read().ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			Write(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key)
		{
			return Read().TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
		}

		public static void SetString(string key, string value)
		{
			Write(key, value);
		}

		public static string GetString(string key)
		{
			return Read().TryGetValue(key, out string s) ? s : string.Empty;
		}
	}
}
