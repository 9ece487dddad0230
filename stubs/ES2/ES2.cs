// Stand-in for Easy Save 2: a real store on disk. A key is "file?tag=name"; each file name is one
// JSON file under Application.persistentDataPath holding its tags; values are stored by their
// public fields (int, bool, float, string, DateTime and the game's record classes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

	static void Split(string key, out string file, out string tag)
	{
		int i = key.IndexOf("?tag=", StringComparison.Ordinal);
		file = i < 0 ? key : key.Substring(0, i);
		tag = i < 0 ? null : key.Substring(i + 5);
	}

	static string FilePath(string file) => Path.Combine(Application.persistentDataPath, file);

	static JsonObject Read(string file)
	{
		string p = FilePath(file);
		return File.Exists(p) ? JsonNode.Parse(File.ReadAllText(p)) as JsonObject ?? new JsonObject() : new JsonObject();
	}

	static void Write(string file, JsonObject data) => File.WriteAllText(FilePath(file), data.ToJsonString());

	public static bool Exists(string key)
	{
		Split(key, out string file, out string tag);
		if (!File.Exists(FilePath(file))) return false;
		return tag == null || Read(file).ContainsKey(tag);
	}

	public static void Save<T>(T value, string key)
	{
		Split(key, out string file, out string tag);
		JsonObject data = Read(file);
		data[tag ?? "_"] = JsonSerializer.SerializeToNode(value, s_Options);
		Write(file, data);
	}

	public static T Load<T>(string key)
	{
		Split(key, out string file, out string tag);
		JsonObject data = Read(file);
		if (!data.TryGetPropertyValue(tag ?? "_", out JsonNode node))
			throw new InvalidOperationException("ES2: no data at " + key);
		return node == null ? default : node.Deserialize<T>(s_Options);
	}

	public static void Delete(string key)
	{
		Split(key, out string file, out string tag);
		if (tag == null) { File.Delete(FilePath(file)); return; }
		JsonObject data = Read(file);
		if (data.Remove(tag)) Write(file, data);
	}

	public static void DeleteDefaultFolder()
	{
		foreach (string f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
	}
}
