// The scenes that the scripts load by name, built as the scene files hold them.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Scenes
	{
		public static void Build(string name)
		{
			switch (name)
			{
				case "CharacterSelect": Hub(); break;
				default: Debug.LogError("example: no scene named " + name); break;
			}
		}

		/// <summary>The root of a scene's screen-space UI; `look` lists its open children as panels.</summary>
		public const string CanvasName = "Canvas";
		public static Transform Canvas() => Example.Build.Obj(CanvasName, null, true).transform;

		static void Hub()
		{
			Transform canvas = Canvas();
			Example.Build.Add<Currency>("Wallet", canvas);
		}
	}

	public static class Prefabs
	{
		public static void Register() { }
	}
}
