// Stand-in for the Unity engine's object model and player: objects, components, scenes, the frame
// loop with its coroutines, time, input and the application. Unity is not on these machines; the host
// and the tests run the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool dead { get { return destroyed; } }

		static bool isNull(Object o) {
			return ReferenceEquals(o, null) || o.dead;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			return isNull(a) || isNull(b) ? isNull(a) && isNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !isNull(o);
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		internal Object clone() {
			return (Object)MemberwiseClone();
		}

		/// <summary>
		/// Only a GameObject can be copied here, and Awake goes to every copied MonoBehaviour even
		/// on inactive objects; Unity also clones single components and runs no Awake on inactive
		/// objects.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject copy = ((GameObject)original).copy(null);
			copy.name += "(Clone)";
			foreach (MonoBehaviour b in copy.all().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) {
				Loop.send(b, "Awake");
			}
			return copy;
		}

		/// <summary>
		/// Destruction happens at once, where Unity waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			obj.destroyed = true;
			if (!(obj is GameObject go)) {
				return;
			}
			GameObject.scene.Remove(go);
			foreach (Component part in go.components) {
				part.destroyed = true;
			}
			foreach (Transform child in go.transform.children.ToList()) {
				Destroy(child.gameObject);
			}
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Loop.send(c, "Awake");
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only a whole name matches; Unity also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) {
			return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A message that no component takes is dropped without a word, where Unity by default logs
		/// an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToList()) {
				Loop.send(c, methodName, value);
			}
		}

		internal IEnumerable<GameObject> all() {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.all()));
		}

		internal GameObject copy(Transform parent) {
			GameObject go = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform))) {
				Component k = (Component)c.clone();
				k.gameObject = go;
				k.started = false;
				go.components.Add(k);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy(go.transform);
			}
			return go;
		}
	}

	public class Component : Object {
		internal bool started;
		public GameObject gameObject { get; internal set; }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool dead {
			get { return destroyed || ReferenceEquals(gameObject, null) || gameObject.destroyed; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			Loop.start(this, routine);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		// Like Unity's, a new parent keeps the world position.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
			}
		}

		/// <summary>
		/// Always (0, 0, 1) whatever the rotation, where Unity's follows the transform's rotation.
		/// </summary>
		public Vector3 forward {
			get { return new Vector3(0, 0, 1); }
		}

		// A direct child by name, inactive ones too; the empty name gives this transform.
		public Transform FindChild(string name) {
			return name == string.Empty ? this : children.FirstOrDefault(c => c.gameObject.name == name);
		}
	}

	public class RectTransform : Component {
		public Rect rect;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored; Unity adds the required component.
		/// </summary>
		public RequireComponent(Type type) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public static class Time {
		public static float timeScale = 1;
		internal static float time;

		public static float deltaTime {
			get { return Loop.step * timeScale; }
		}
	}

	// The player's frame loop: each frame is Loop.step seconds of game time times Time.timeScale.
	public static class Loop {
		public const float step = 0.02f;
		static int frame;
		static readonly List<Routine> routines = new List<Routine>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public float until;
			public int frame;
		}

		public static void Frame() {
			frame++;
			Time.time += Time.deltaTime;
			Input.pressed = Input.pending;
			Input.pending = false;
			List<MonoBehaviour> live = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started)) {
				if (runs(b)) {
					b.started = true;
					send(b, "Start");
				}
			}
			// FixedUpdate runs once per frame here, not at Unity's fixed rate.
			if (Time.timeScale > 0) {
				each(live, "FixedUpdate");
				Physics2D.step();
			}
			each(live, "Update");
			resume(false);
			each(live, "LateUpdate");
			resume(true);
			Input.pressed = false;
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / step); i > 0; i--) {
				Frame();
			}
		}

		// Destroys every object, kept ones too, drops the coroutines and sets the time scale back to 1;
		// the tests start from here.
		public static void Reset() {
			foreach (GameObject go in GameObject.scene.ToList()) {
				Object.Destroy(go);
			}
			routines.Clear();
			Time.timeScale = 1;
		}

		static bool runs(Component c) {
			return !c.dead && (!(c is Behaviour) || ((Behaviour)c).enabled) && c.gameObject.activeInHierarchy;
		}

		static void each(List<MonoBehaviour> live, string message) {
			foreach (MonoBehaviour b in live.Where(b => b.started)) {
				send(b, message);
			}
		}

		// Calls the named method, private ones too, on an enabled component of an active object; what
		// it throws is printed and the loop goes on, as in Unity.
		internal static void send(Component c, string message, object arg = null) {
			if (message != "Awake" && !runs(c)) {
				return;
			}
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) {
				return;
			}
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void start(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			advance(r);
		}

		static void resume(bool endOfFrame) {
			foreach (Routine r in routines.ToList()) {
				// A routine stops only when its owner is destroyed; Unity also stops it when the
				// owner's object goes inactive.
				if (r.owner == null) {
					routines.Remove(r);
				}
				else if ((r.wait is WaitForEndOfFrame) == endOfFrame && (endOfFrame || (r.frame < frame && Time.time >= r.until))) {
					advance(r);
				}
			}
		}

		static void advance(Routine r) {
			r.frame = frame;
			bool more = false;
			try {
				more = r.body.MoveNext();
			}
			catch (Exception e) {
				Console.WriteLine(e);
			}
			if (!more) {
				routines.Remove(r);
				return;
			}
			r.wait = r.body.Current;
			WaitForSeconds w = r.wait as WaitForSeconds;
			r.until = w == null ? 0 : Time.time + w.seconds;
		}
	}

	public static class Resources {
		static readonly Dictionary<string, GameObject> originals = new Dictionary<string, GameObject>();

		// Holds an original for Load; it leaves the scene, as a prefab is not in it.
		public static void Register(string name, GameObject original) {
			foreach (GameObject go in original.all()) {
				GameObject.scene.Remove(go);
			}
			originals[name] = original;
		}

		/// <summary>
		/// Finds only what Register holds, not assets from a Resources folder as Unity does.
		/// </summary>
		public static Object Load(string path) {
			GameObject original;
			return originals.TryGetValue(path, out original) ? original : null;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer, Android, WSAPlayerARM }

	public enum DeviceType { Desktop, Handheld }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static void OpenURL(string url) {
			Console.WriteLine("[url] " + url);
		}
	}

	public static class SystemInfo {
		public static DeviceType deviceType {
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? DeviceType.Handheld : DeviceType.Desktop; }
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	// Kept as key=value lines in a file under Application.persistentDataPath.
	public static class PlayerPrefs {
		static string file {
			get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); }
		}

		static Dictionary<string, string> read() {
			return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		public static int GetInt(string key, int defaultValue) {
			string value;
			return read().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, string> prefs = read();
			prefs[key] = value.ToString();
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		// SetInt has written the file already.
		public static void Save() {
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("[log] " + message);
		}
	}

	public enum TouchPhase { Began }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// There is no touch screen here: a press comes from the host as a mouse press for one frame.
	public static class Input {
		internal static bool pending, pressed;
		public static Vector3 mousePosition;

		public static void Press(Vector3 screenPoint) {
			mousePosition = screenPoint;
			pending = true;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && pressed;
		}

		public static int touchCount {
			// Always 0 with no touches, unlike Unity on a touch device.
			get { return 0; }
		}

		public static Touch[] touches {
			get { return new Touch[0]; }
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string current;

		// Destroys what DontDestroyOnLoad did not keep, then builds the scene registered under name.
		public static void LoadScene(string name) {
			Console.WriteLine("[scene] " + name);
			foreach (GameObject go in GameObject.scene.Where(g => !g.kept && g.transform.parent == null).ToList()) {
				Object.Destroy(go);
			}
			current = name;
			Action build;
			// The scene is built at once; Unity finishes LoadScene in the next frame.
			if (scenes.TryGetValue(name, out build)) {
				build();
			}
		}
	}
}
