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
			Application.Foreground();
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0].ToLowerInvariant())
			{
				case "look": return Look();
				case "tap": return Tap(arg) ? "tapped " + arg : "nothing to tap named " + arg;
				case "wait": Wait(Number(arg, 1)); return "";
				case "touch": Hold(0, Side(arg)); return "";
				case "hold": Hold(Number(arg.Split(' ')[0], 1), Side(arg)); return "";
				case "swipe": Swipe(arg.Contains("left") ? -1 : 1); return "";
				case "key": return Key(arg) ? "" : "no key named " + arg;
				case "slide": return Slide(arg) ? "" : "no slider named " + arg;
				case "quit": Shutdown(); return "bye";
				default: return "commands: look, tap NAME, touch [left|right|both], hold SECONDS [left|right|both], swipe left|right, key NAME, slide NAME VALUE, wait SECONDS, quit";
			}
		}

		public static void Wait(float seconds) => EngineLoop.Run(seconds);

		static float Number(string s, float fallback) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : fallback;
		static string Side(string arg) => arg.Contains("left") ? "left" : arg.Contains("both") ? "both" : "right";

		static Touch[] Touches(string side, TouchPhase phase)
		{
			Vector2 left = new Vector2(Screen.width * 0.1f, Screen.height * 0.5f), right = new Vector2(Screen.width * 0.9f, Screen.height * 0.5f);
			if (side == "both") return new[] { Input.MakeTouch(0, left, phase), Input.MakeTouch(1, right, phase) };
			return new[] { Input.MakeTouch(0, side == "left" ? left : right, phase) };
		}

		/// <summary>Touches the screen on one side (or both), holds for the time, and lets go.</summary>
		public static void Hold(float seconds, string side = "right")
		{
			Input.SetTouches(Touches(side, TouchPhase.Began));
			EngineLoop.Step();
			if (seconds > 0) Wait(seconds);
			Input.SetTouches(Touches(side, TouchPhase.Ended));
			EngineLoop.Step();
		}

		/// <summary>A quick horizontal swipe across the middle of the screen.</summary>
		public static void Swipe(int direction)
		{
			Vector2 from = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Input.SetTouches(Input.MakeTouch(0, from, TouchPhase.Began));
			EngineLoop.Step();
			for (int i = 1; i <= 3; i++)
			{
				Touch t = Input.MakeTouch(0, from + new Vector2(direction * Screen.width * 0.1f * i, 0), i < 3 ? TouchPhase.Moved : TouchPhase.Ended);
				Input.SetTouches(t);
				EngineLoop.Step();
			}
		}

		public static bool Key(string name)
		{
			if (!Enum.TryParse(name, true, out KeyCode key)) return false;
			Input.PressKey(key);
			EngineLoop.Step();
			Input.ReleaseKey(key);
			EngineLoop.Step();
			return true;
		}

		/// <summary>Taps the active button with this name or, failing that, the active object with this
		/// name (through EasyTouch, at its place on screen), then runs one frame.</summary>
		public static bool Tap(string name)
		{
			// "NAME N" taps the Nth of several buttons (or objects) that share a name, in the order they were made.
			Selectable button = Find<Selectable>(name);
			int space = name.LastIndexOf(' ');
			if (button == null && space > 0 && int.TryParse(name.Substring(space + 1), out int nth))
				button = Object.FindObjectsOfType<Selectable>().Where(c => Named(c, name.Substring(0, space))).Skip(nth - 1).FirstOrDefault();
			bool done = button != null && button.Tap();
			if (button == null)
			{
				GameObject go = GameObject.Find(name);
				if (go == null && space > 0 && int.TryParse(name.Substring(space + 1), out int n))
					go = Object.FindObjectsOfType<GameObject>().Where(g => g.name == name.Substring(0, space)).Skip(n - 1).FirstOrDefault();
				if (go != null)
				{
					Vector3 screen = Camera.main != null ? Camera.main.WorldToScreenPoint(go.transform.position) : Vector3.zero;
					HedgehogTeam.EasyTouch.EasyTouch.RaiseSimpleTap(screen, go);
					done = true;
				}
			}
			EngineLoop.Step();
			return done;
		}

		/// <summary>Sets the active slider with this name ("NAME VALUE") as a drag would, then runs one frame.</summary>
		public static bool Slide(string arg)
		{
			int space = arg.LastIndexOf(' ');
			Slider slider = space > 0 ? Find<Slider>(arg.Substring(0, space)) : null;
			if (slider != null) slider.Drag(Number(arg.Substring(space + 1), slider.value));
			EngineLoop.Step();
			return slider != null;
		}

		/// <summary>The active component on an object of this name, or at this end of a path ("Quest1/AbortButton").</summary>
		public static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault(c => Named(c, name));
		static bool Named(Component c, string name) => c.gameObject.activeInHierarchy && (c.name == name || PathOf(c.transform).EndsWith("/" + name));

		static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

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
			foreach (Slider s in Object.FindObjectsOfType<Slider>()) sb.Append("slider ").Append(s.name).Append(": ").AppendLine(s.value.ToString(CultureInfo.InvariantCulture));
			foreach (Toggle t in Object.FindObjectsOfType<Toggle>()) sb.Append("toggle ").Append(t.name).Append(": ").AppendLine(t.isOn ? "on" : "off");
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
				if (t.TypeInitializer == null) continue;
				// ConstructorInfo.Invoke does not run a type initializer again once it has run; a call does.
				var rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, null, t.Module, true);
				System.Reflection.Emit.ILGenerator il = rerun.GetILGenerator();
				il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
				il.Emit(System.Reflection.Emit.OpCodes.Ret);
				try { rerun.Invoke(null, null); } catch (TargetInvocationException) { }
			}
		}
	}
}
