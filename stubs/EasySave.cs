// Small working replacement of the Easy Save asset: one file per name under
// Application.persistentDataPath (osxDataPath and windowsDataPath on those platforms). Mode.Off
// stores plain text; Mode.Default encrypts with AES when encryptionOn, keyed by encryptionPassword.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EasySave
{
	public enum Mode
	{
		Off,
		Default
	}

	private const string Encrypted = "aes:";

	public static string osxDataPath;
	public static string windowsDataPath;
	public static bool encryptionOn;
	public static string encryptionPassword;

	private static string Folder
	{
		get
		{
			switch (Application.platform)
			{
			case RuntimePlatform.OSXPlayer: return osxDataPath;
			case RuntimePlatform.WindowsPlayer: return windowsDataPath;
			default: return Application.persistentDataPath;
			}
		}
	}

	public static bool fileExists(string name)
	{
		return File.Exists(Path.Combine(Folder, name));
	}

	public static void save(int[] value, string name, Mode mode)
	{
		Write(string.Join(",", value), name, mode);
	}

	public static void saveInt(int value, string name, Mode mode)
	{
		Write(value.ToString(), name, mode);
	}

	public static void saveString(string value, string name, Mode mode)
	{
		Write(value, name, mode);
	}

	public static void saveBool(bool value, string name, Mode mode)
	{
		Write(value ? "1" : "0", name, mode);
	}

	public static int[] loadIntArray(string name)
	{
		string text = Read(name);
		return text.Length == 0 ? new int[0] : text.Split(',').Select(int.Parse).ToArray();
	}

	public static int loadInt(string name)
	{
		return int.Parse(Read(name));
	}

	public static string loadString(string name)
	{
		return Read(name);
	}

	public static bool loadBool(string name)
	{
		return Read(name) == "1";
	}

	private static Aes Cipher()
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(encryptionPassword ?? string.Empty));
		return aes;
	}

	private static void Write(string text, string name, Mode mode)
	{
		Directory.CreateDirectory(Folder);
		if (mode == Mode.Default && encryptionOn)
			using (Aes aes = Cipher())
				text = Encrypted + Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV)).ToArray());
		File.WriteAllText(Path.Combine(Folder, name), text);
	}

	private static string Read(string name)
	{
		string text = File.ReadAllText(Path.Combine(Folder, name));
		if (!text.StartsWith(Encrypted))
			return text;
		byte[] data = Convert.FromBase64String(text.Substring(Encrypted.Length));
		using (Aes aes = Cipher())
			return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
	}
}
