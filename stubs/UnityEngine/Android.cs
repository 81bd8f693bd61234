// Stand-in for Unity's bridge to Java on Android (AndroidJavaObject, AndroidJavaClass): there is no device
// here, so each call is logged with its class, method and arguments (Engine.AndroidCalls) and nothing ever
// calls back into the game. Not Unity's code: written from the game's scripts' calls.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public string ClassName { get; }

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			Record("<init>", args);
		}

		internal object Record(string method, object[] args)
		{
			AndroidCall call = new AndroidCall { ClassName = ClassName, Method = method, Args = args ?? new object[0] };
			Engine.AndroidCalls.Add(call);
			Debug.Log("Android: " + call);
			return null;
		}

		/// <summary>What a call hands back: a new Java object when one is asked for, the name for a string, else default.</summary>
		static T Result<T>(string name)
		{
			// Unity returns the Java method's own result; this gives a new object named after the
			// call, the name itself, or default.
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			if (typeof(T) == typeof(string)) return (T)(object)name;
			return default(T);
		}

		public void Call(string methodName, params object[] args) => Record(methodName, args);
		public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Result<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Result<T>(methodName); }
		public T GetStatic<T>(string fieldName) { Record(fieldName, null); return Result<T>(fieldName); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
