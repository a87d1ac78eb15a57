using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>Turns the player's typed commands into touches, keys and frames, and prints the screen
	/// and the saved values.</summary>
	public class Runner
	{
		readonly TextWriter output;

		public Runner(TextWriter output) { this.output = output; }

		public bool Quit { get { return Application.quitRequested; } }

		/// <summary>A new player with every scene registered, loading the first scene.</summary>
		public void Start(string scene)
		{
			PlayerLoop.Reset();
			PlayerPrefs.Reload();
			Application.quitRequested = false;
			Scenes.RegisterAll();
			PlayerLoop.LoadScene(scene);
		}

		public void Execute(string line)
		{
			string[] word = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0 || word[0].StartsWith("#")) return;
			switch (word[0])
			{
				case "send":
					GameObject button = word.Length > 3 ? Button(word[3]) : null;
					// NGUI sends nothing for a button whose collider is off.
					if (Taps() && (button == null || button.GetComponent<Collider>() == null || button.GetComponent<Collider>().enabled))
						Find(word[1]).SendMessage(word[2], button);
					PlayerLoop.Frame();
					break;
				case "press":
				case "release":
					if (Taps()) Find(word[1]).SendMessage("OnPress", word[0] == "press");
					PlayerLoop.Frame();
					break;
				case "type":
					Find(word[1]).GetComponent<UIInput>().text = string.Join(" ", word.Skip(2));
					PlayerLoop.Frame();
					break;
				case "mouse":
					Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0f);
					PlayerLoop.Frame();
					break;
				case "click":
					Input.Click();
					PlayerLoop.Frame();
					break;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), word[1], true);
					Input.SetKey(key, true);
					PlayerLoop.Run(Math.Max(Number(word[2]), PlayerLoop.Step));
					Input.SetKey(key, false);
					break;
				case "wait":
					PlayerLoop.Run(Number(word[1]));
					break;
				case "show":
					Show();
					break;
				case "prefs":
					foreach (KeyValuePair<string, object> kv in PlayerPrefs.All().OrderBy(kv => kv.Key, StringComparer.Ordinal))
						output.WriteLine(kv.Key + " = " + kv.Value);
					break;
				case "scene":
					PlayerLoop.LoadScene(word[1]);
					break;
				default:
					output.WriteLine("unknown command: " + word[0]);
					break;
			}
		}

		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		/// <summary>NGUI's cameras take taps only while their mouse and touch input are on.</summary>
		static bool Taps()
		{
			foreach (UICamera cam in UnityEngine.Object.FindObjectsOfType<UICamera>())
				if (!cam.useMouse && !cam.useTouch) return false;
			return true;
		}

		/// <summary>The active object of that name, or at that path of names from its root.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Scenes.Active())
				if (go.name == name || Path(go) == name) return go;
			throw new ArgumentException("no active object named " + name);
		}

		static GameObject Button(string name)
		{
			foreach (GameObject go in Scenes.Active()) if (go.name == name) return go;
			GameObject blank = new GameObject(name);
			UnityEngine.Object.Destroy(blank);
			return blank;
		}

		static string Path(GameObject go)
		{
			return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
		}

		/// <summary>Every visible label's text and sprite's name, by object path.</summary>
		public void Show()
		{
			foreach (GameObject go in Scenes.Active())
			{
				UIWidget widget = go.GetComponent<UIWidget>();
				if (widget == null || !widget.enabled || !Visible(go.transform)) continue;
				string shown = widget is UILabel ? ((UILabel)widget).text : widget is UISprite ? ((UISprite)widget).spriteName : null;
				if (!string.IsNullOrEmpty(shown)) output.WriteLine(Path(go) + ": " + shown.Replace("\n", "\\n"));
			}
		}

		/// <summary>Not faded out nor scaled to nothing, nor under a parent or panel that is.</summary>
		static bool Visible(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (Math.Abs(t.localScale.x) < 1E-3f || Math.Abs(t.localScale.y) < 1E-3f) return false;
				UIWidget w = t.GetComponent<UIWidget>();
				if (w != null && w.alpha < 0.01f) return false;
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null && p.alpha < 0.01f) return false;
			}
			return true;
		}
	}
}
