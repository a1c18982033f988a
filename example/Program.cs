using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The console host: plays the engine's part. It sets the persistent-data folder, registers the
	/// scenes and assets, loads the first scene, then steps frames and reads one command a line.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataPath = Environment.GetEnvironmentVariable("GAME_DATA") ??
				Path.Combine(Path.GetTempPath(), "game-host-data");
			// The product codes the game's server knows, as printed on the packs: "A,B" or "A:1,B"
			// (a code with its product index).
			string codes = Environment.GetEnvironmentVariable("GAME_CODES") ?? string.Empty;
			foreach (string code in codes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = code.Split(':');
				Services.BackendServer.IssueCode(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 0);
			}
			Start(dataPath, args.Length > 0 ? args[0] : Scenes.First);
			string line;
			while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string answer = Run(line);
				if (answer.Length > 0)
				{
					Console.WriteLine(answer);
				}
			}
			return 0;
		}

		/// <summary>Sets the data folder, registers the scenes and opens the first (or the named) one.</summary>
		public static void Start(string dataPath, string scene = Scenes.First)
		{
			Directory.CreateDirectory(dataPath);
			Application.SetPersistentDataPath(dataPath);
			Scenes.Register();
			SceneManager.LoadScene(scene);
			EngineLoop.Step();
		}

		/// <summary>Carries out one typed command and returns what it prints.</summary>
		public static string Run(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return string.Empty;
			}
			// A path may hold spaces, as names the game gives do ("Regulator bar 0"): for click and
			// hover it runs to the end of the line, for drag up to the two numbers.
			int pathWords = words[0] == "click" || words[0] == "hover" ? words.Length - 1 : words[0] == "drag" ? words.Length - 3 : 1;
			string argument = words.Length > 1 ? string.Join(" ", words, 1, Math.Max(1, pathWords)) : string.Empty;
			switch (words[0])
			{
				case "wait":
					EngineLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
					return string.Empty;
				case "show":
					return Show();
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
					EngineLoop.Step();
					return string.Empty;
				case "tilt":
					// The accelerometer reading (x y z in g), kept until the next tilt.
					Input.SetAcceleration(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture),
						float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
					EngineLoop.Step();
					return string.Empty;
				case "gui":
					// A click on the immediate-mode (OnGUI) button with that caption.
					GUI.Press(string.Join(" ", words.Skip(1)));
					EngineLoop.Step();
					return string.Empty;
			}
			GameObject target = Find(argument);
			if (target == null)
			{
				return "no object " + argument;
			}
			switch (words[0])
			{
				case "click":
					PointerInput.Click(target);
					break;
				case "type":
					target.GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
					break;
				case "drag":
					Vector2 delta = new Vector2(float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture),
						float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture));
					// Pressed where the object is (on an overlay canvas, world is screen position).
					PointerInput.Down(target, target.transform.position);
					EngineLoop.Step();
					PointerInput.Drag(target, delta);
					EngineLoop.Step();
					PointerInput.Up(target);
					break;
				case "hover":
					PointerInput.Enter(target);
					break;
				case "press":
					PointerInput.Down(target, target.transform.position);
					break;
				case "release":
					PointerInput.Up(target);
					break;
				default:
					return "unknown command " + words[0];
			}
			EngineLoop.Step();
			return string.Empty;
		}

		/// <summary>The path of an object from its root, names joined by '/'.</summary>
		public static string PathOf(Transform transform)
		{
			return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
		}

		/// <summary>The active object whose path is the given one, or ends with it.</summary>
		public static GameObject Find(string path)
		{
			List<GameObject> active = EngineLoop.AllGameObjects.Where(o => o.activeInHierarchy).ToList();
			return active.FirstOrDefault(o => PathOf(o.transform) == path) ??
				active.LastOrDefault(o => PathOf(o.transform).EndsWith("/" + path));
		}

		/// <summary>The top page (or every root) with its visible texts and buttons.</summary>
		public static string Show()
		{
			var lines = new List<string>();
			foreach (GameObject root in Scenes.ShownRoots())
			{
				lines.Add("[" + root.name + "]");
				foreach (Component component in root.GetComponentsInChildren<Component>(false))
				{
					var text = component as Text;
					if (text != null && text.enabled && text.text.Length > 0)
					{
						lines.Add("  " + PathOf(text.transform) + ": " + text.text);
					}
					var button = component as Button;
					if (button != null)
					{
						lines.Add("  " + PathOf(button.transform) + " [button" + (button.interactable ? "" : ", off") + "]");
					}
				}
			}
			List<string> drawn = GUI.Drawn;
			if (drawn.Count > 0)
			{
				lines.Add("[GUI]");
				lines.AddRange(drawn.Select(text => "  " + text.Replace("\n", "\n  ")));
			}
			return string.Join(Environment.NewLine, lines);
		}
	}
}
