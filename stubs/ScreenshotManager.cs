// Plain stand-in for the device photo-gallery plugin: there is no device gallery here, so the
// saved picture is copied into Gallery/ under Application.persistentDataPath.
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	public static IEnumerator SaveExisting(string path)
	{
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(gallery);
		File.Copy(path, Path.Combine(gallery, Path.GetFileName(path)), true);
		yield break;
	}
}
