// Stand-in for Unity's bridge to Android's Java classes: there is no Android here, so each call is
// printed; a string result is the member's name and an object result is a new stand-in object.
using System;

namespace UnityEngine {
	public class AndroidJavaObject {
		readonly string name;

		public AndroidJavaObject(string className, params object[] args) {
			name = className;
		}

		public override string ToString() {
			return name;
		}

		public void Call(string methodName, params object[] args) {
			result<object>(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args) {
			return result<T>(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			return result<T>(methodName, args);
		}

		public T GetStatic<T>(string fieldName) {
			return result<T>(fieldName, null);
		}

		T result<T>(string member, object[] args) {
			string call = name + "." + member + (args == null ? string.Empty : "(" + string.Join(", ", args) + ")");
			Console.WriteLine("[android] " + call);
			object value = typeof(T) == typeof(string) ? call : typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(member) : null;
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}
