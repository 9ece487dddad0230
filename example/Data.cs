// Loads data/ (JSON) into the game's ScriptableObject catalogues, as the project's asset files
// would hold them. A JSON object fills an object's fields by name (private serialized ones too); a
// string in a field of asset type names an asset loaded before it (a quest catalogue, a pilot
// model prefab) or, for art and sound, a blank placeholder; a curve is a list of [time, value].
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// Holds the game's catalogues after Load and a registry of objects by name; Load must run
	/// before Asset or any scene code that reads these fields.
	/// </summary>
	public static class Data
	{
		/// <summary>
		/// Every object reachable by name: the prefabs, then each object whose JSON has a "name"
		/// key, added as soon as it is built. A later object with the same name replaces an earlier
		/// one. A string can only refer to a name registered before it is read.
		/// </summary>
		static readonly Dictionary<string, Object> Named = new Dictionary<string, Object>();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static GameplayData Gameplay;
		public static DialogDB Dialog;
		public static LevelData_Catalogus Levels;
		public static CharacterInfoCatalog Pilots;

		/// <summary>Loads every catalogue afresh (a new start of the program).</summary>
		public static void Load()
		{
			// Clearing first means a second Load keeps no objects from the previous one.
			Named.Clear();
			foreach (var kv in Prefabs.ByName) Named[kv.Key] = kv.Value;
			Gameplay = Read<GameplayData>("gameplay.json");
			Dialog = Read<DialogDB>("dialog.json");
			// quests.json is a list of quest catalogues that are only kept through Named. It is
			// read before levels.json, so a level's quest catalogue names resolve. Make throws for
			// a ScriptableObject name that is not registered yet.
			foreach (JsonNode quest in (JsonArray)Parse("quests.json")) Make(typeof(QuestCatalog), quest);
			Levels = Read<LevelData_Catalogus>("levels.json");
			Pilots = Read<CharacterInfoCatalog>("pilots.json");
		}

		/// <summary>
		/// Gives null both for an unknown name and for an object of another type.
		/// </summary>
		public static T Asset<T>(string name) where T : Object => Named.TryGetValue(name, out var o) ? o as T : null;

		static JsonNode Parse(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));
		static T Read<T>(string file) where T : ScriptableObject => (T)Make(typeof(T), Parse(file));

		/// <summary>
		/// Picks a conversion by the target type, tried in this order: scalars, enums, vectors and
		/// colours as arrays, curves, arrays and lists, then asset names. Anything else is an
		/// object filled key by key.
		/// </summary>
		static object Make(Type type, JsonNode node)
		{
			if (node == null) return null;
			if (type == typeof(string)) return (string)node;
			if (type == typeof(int)) return (int)node;
			if (type == typeof(float)) return (float)node;
			if (type == typeof(bool)) return (bool)node;
			// The enum is given by member name; an unknown name makes Enum.Parse throw.
			if (type.IsEnum) return Enum.Parse(type, (string)node);
			if (type == typeof(Vector2)) return new Vector2((float)node[0], (float)node[1]);
			// Alpha defaults to 1, so [1, 0, 0] gives opaque red (1, 0, 0, 1).
			if (type == typeof(Color)) return new Color((float)node[0], (float)node[1], (float)node[2], node.AsArray().Count > 3 ? (float)node[3] : 1f);
			if (type == typeof(AnimationCurve))
			{
				var keys = new List<Keyframe>();
				// Each key is [time, value]; for example, [[0, 0], [1, 2]] rises from 0 to 2 over
				// one second.
				foreach (JsonNode k in (JsonArray)node) keys.Add(new Keyframe((float)k[0], (float)k[1]));
				return new AnimationCurve(keys.ToArray());
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = new List<object>();
				foreach (JsonNode n in (JsonArray)node) items.Add(Make(element, n));
				// The element type is known only at run time, so the array is created by type and
				// filled slot by slot.
				if (type.IsArray) { Array a = Array.CreateInstance(element, items.Count); for (int i = 0; i < a.Length; i++) a.SetValue(items[i], i); return a; }
				var list = (IList)Activator.CreateInstance(type);
				foreach (object o in items) list.Add(o);
				return list;
			}
			// A bare string in a field of asset type is a reference by name. A JSON object builds
			// a new asset instead, through the path below.
			if (typeof(Object).IsAssignableFrom(type) && node is JsonValue)
			{
				string name = (string)node;
				if (Named.TryGetValue(name, out var asset)) return asset;
				// Catalogues and prefabs must already exist. Other asset types (art, sound) get a
				// blank placeholder named after the string. The placeholder is not added to Named,
				// so two fields naming the same missing sprite get two separate placeholders.
				if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(GameObject)) throw new InvalidDataException("data: no asset named " + name);
				var blank = (Object)Activator.CreateInstance(type, true);
				blank.name = name;
				return blank;
			}
			// ScriptableObjects must come from CreateInstance. Other types may have non-public
			// constructors, hence the true.
			object target = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
			foreach (var kv in (JsonObject)node)
			{
				// "name" is special only for engine objects; on plain classes it is looked up as
				// an ordinary field.
				if (kv.Key == "name" && target is Object named) { named.name = (string)kv.Value; Named[named.name] = named; continue; }
				FieldInfo f = FindField(type, kv.Key) ?? throw new InvalidDataException("data: " + type.Name + " has no field " + kv.Key);
				f.SetValue(target, Make(f.FieldType, kv.Value));
			}
			return target;
		}

		/// <summary>
		/// DeclaredOnly is used on each base type in turn because GetField on a derived type does
		/// not return a private field declared in a base class. The most derived match wins.
		/// </summary>
		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}
	}
}
