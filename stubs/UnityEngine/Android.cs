// Stand-in for Unity's Android Java bridge: no Java here; every call is recorded in Calls
// ("Class.method(args)") and answers a default value (a new bridge object where one is asked for);
// moveTaskToBack puts the app in the background, as the phone would.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>Every call made through the bridge, in order (for tests; cleared by EngineLoop.Reset).</summary>
		public static readonly List<string> Calls = new List<string>();
		static AndroidJavaObject() => EngineLoop.OnReset(Calls.Clear);
		readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args) : this(className, true) { Record("new", args); }
		protected AndroidJavaObject(string className, bool quiet) { m_ClassName = className; }

		T Answer<T>(string member, object[] args)
		{
			Record(member, args);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + member, true) : default;
		}
		void Record(string member, object[] args) => Calls.Add(m_ClassName + "." + member + "(" + string.Join(", ", args) + ")");

		public void Call(string methodName, params object[] args) => Record(methodName, args);
		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "moveTaskToBack") Application.Background();
			return Answer<T>(methodName, args);
		}
		public T Get<T>(string fieldName) => Answer<T>(fieldName, new object[0]);
		public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, new object[0]);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
