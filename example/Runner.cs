// Plays the engine's part: starts the game, runs the frame loop at a fixed frame time, and turns
// commands into taps, touches, keys and time passing; `look` prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	public static class Runner
	{
		public static bool Quit => Application.QuitRequested;

		/// <summary>A fresh start of the program: statics as loaded, nothing in the scene, the hub loading.</summary>
		public static void Boot(string scene = "CharacterSelect")
		{
			StaticReset.Run(typeof(SaveLoad).Assembly);
			EngineLoop.Reset();
			SceneManager.Builder = Scenes.Build;
			Prefabs.Register();
			Data.Load();
			SceneManager.LoadScene(scene);
			EngineLoop.Step();
			EngineLoop.Step();
		}

		public static void Shutdown() => Application.Quit();

		public static string Execute(string line)
		{
			string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return "";
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0].ToLowerInvariant())
			{
				case "look": return Look();
				case "tap": return Tap(arg) ? "tapped " + arg : "nothing to tap named " + arg;
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
				case "quit": Shutdown(); return "bye";
				default: return "commands: look, tap NAME, touch, hold SECONDS, swipe DIRECTION, key NAME, wait SECONDS, quit";
			}
		}

		public static void Wait(float seconds) => EngineLoop.Run(seconds);

		/// <summary>Taps the active button (or tappable object) with this name, then runs one frame.</summary>
		public static bool Tap(string name)
		{
			Button button = Find<Button>(name);
			bool done = button != null && button.Tap();
			EngineLoop.Step();
			return done;
		}

		public static T Find<T>(string name) where T : Component =>
			Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name && c.gameObject.activeInHierarchy);

		public static string Look()
		{
			var sb = new StringBuilder();
			sb.Append("scene: ").AppendLine(string.Join(" + ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
			var panels = Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null && g.name == Scenes.CanvasName)
				.SelectMany(c => c.transform.Cast<Transform>())
				.Where(t => t.gameObject.activeInHierarchy).Select(t => t.name).ToList();
			if (panels.Count > 0) sb.Append("panels: ").AppendLine(string.Join(", ", panels));
			foreach (TMP_Text t in Object.FindObjectsOfType<TMP_Text>())
				if (t.enabled && !string.IsNullOrEmpty(t.text)) sb.Append("text ").Append(t.name).Append(": ").AppendLine(t.text);
			foreach (Text t in Object.FindObjectsOfType<Text>())
				if (t.enabled && !string.IsNullOrEmpty(t.text)) sb.Append("text ").Append(t.name).Append(": ").AppendLine(t.text);
			var buttons = Object.FindObjectsOfType<Button>().Where(b => b.interactable && b.enabled).Select(b => b.name).ToList();
			if (buttons.Count > 0) sb.Append("buttons: ").AppendLine(string.Join(", ", buttons));
			return sb.ToString().TrimEnd();
		}
	}

	/// <summary>A new process starts with every static as its initialiser sets it; tests run many
	/// starts in one process, so each start sets the game's statics back the same way.</summary>
	static class StaticReset
	{
		public static void Run(Assembly assembly)
		{
			foreach (Type t in assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				try { t.TypeInitializer?.Invoke(null, null); } catch (TargetInvocationException) { }
			}
		}
	}
}
