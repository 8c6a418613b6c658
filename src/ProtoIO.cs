using UnityEngine;
using System.IO;
using ProtoBuf;

/// <summary>
/// Reads and writes the saved protobuf files, one per model, in Application.persistentDataPath.
/// </summary>
public static class ProtoIO {

	static string PathFor(string filename) {
		return Path.Combine(Application.persistentDataPath, filename);
	}

	/// <summary>
	/// False, with a null model, when the file is missing or can't be read; the caller starts fresh.
	/// </summary>
	public static bool LoadFromFile<T>(string filename, out T model) where T : class {
		model = null;
		string path = PathFor(filename);
		if (!File.Exists(path))
			return false;

		try {
			using (FileStream file = File.OpenRead(path)) {
				model = Serializer.Deserialize<T>(file);
			}
		} catch (System.Exception e) {
			Debug.Log("Can't read " + filename + ": " + e.Message);
			model = null;
		}
		return model != null;
	}

	public static void SaveToFile<T>(string filename, T model) where T : class {
		using (FileStream file = File.Create(PathFor(filename))) {
			Serializer.Serialize(file, model);
		}
	}
}
