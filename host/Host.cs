// The start: a console program that plays the Unity player's part. It registers the scenes, loads
// Home, runs the frames and takes the player's taps as commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {
	public static void Main(string[] args) {
		bool debug = false;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--platform") {
				Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
			}
			else if (args[i] == "--data") {
				Application.persistentDataPath = args[++i];
			}
			else if (args[i] == "--debug") {
				debug = true;
			}
		}
		Start(debug);
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine()) {
			Do(line);
		}
	}

	// debug stands for the director's "Is Debugging" box in the editor: Home then shows reset and unlock.
	public static void Start(bool debug = false) {
		Scenes.Register();
		if (debug) {
			GameDirector.director._isDebugging = true;
		}
		SceneManager.LoadScene("Home");
		Loop.Frame();
	}

	public static void Do(string line) {
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string name = words.Length > 1 ? words[1] : string.Empty;
		try {
			switch (words.Length == 0 ? string.Empty : words[0]) {
				case "click":
					click(name);
					break;
				case "tap":
					tap(name);
					break;
				case "wait":
					Loop.Run(float.Parse(name, CultureInfo.InvariantCulture));
					break;
				case "show":
					show();
					break;
				case "":
					break;
				default:
					Console.WriteLine("commands: click NAME, tap NAME, wait SECONDS, show");
					break;
			}
		}
		catch (Exception e) {
			Console.WriteLine(e);
		}
	}

	// A button or toggle runs the handler that its scene wires to it; an inactive one cannot be clicked.
	static void click(string name) {
		Selectable target = UnityEngine.Object.FindObjectsOfType<Selectable>().FirstOrDefault(s => s.name == name && s.enabled);
		if (target == null) {
			Console.WriteLine("nothing to click named " + name);
			return;
		}
		target.onClick();
		Loop.Frame();
	}

	// A press on the screen where the object is, for one frame.
	static void tap(string name) {
		GameObject target = GameObject.Find(name);
		if (target == null || Camera.main == null) {
			Console.WriteLine("nothing to tap named " + name);
			return;
		}
		Vector3 v = Camera.main.WorldToViewportPoint(target.transform.position);
		Input.Press(new Vector3(v.x * Screen.width, v.y * Screen.height, 0));
		Loop.Frame();
	}

	static void show() {
		Console.WriteLine("scene " + SceneManager.current);
		foreach (GameObject root in GameObject.scene.Where(g => g.transform.parent == null)) {
			show(root, 1);
		}
	}

	static void show(GameObject go, int depth) {
		if (!go.activeSelf) {
			return;
		}
		string line = new string(' ', depth * 2) + go.name;
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled && text.text != string.Empty) {
			line += ": " + text.text;
		}
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null && toggle.isOn) {
			line += " [on]";
		}
		if (go.GetComponent<Rigidbody2D>() != null || go.GetComponent<Camera>() != null) {
			line += string.Format(CultureInfo.InvariantCulture, " at ({0:0.00}, {1:0.00})", go.transform.position.x, go.transform.position.y);
		}
		if (go.transform.localScale.x != 1) {
			line += string.Format(CultureInfo.InvariantCulture, " scaled {0:0.00}", go.transform.localScale.x);
		}
		Console.WriteLine(line);
		foreach (Transform child in go.transform.children) {
			show(child.gameObject, depth + 1);
		}
	}
}
