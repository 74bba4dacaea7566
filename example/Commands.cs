// The player's and the device's input, one command a line:
//   <object> Press                 presses the UI control there (name or path such as PanelPlayerName/Next; the nth of
//                                  same-named items of a list is name#n), if it is shown and enabled
//   type <object> <text>           puts text into the text field there, as the keyboard does
//   wait <seconds>                 runs frames
//   show                           prints the panels now shown with their texts and buttons
//   back | pause | resume          the device's Back key, the app losing and regaining the foreground
//   memorywarning                  the OS's low-memory warning, which the native side sends to NativeMessageHandler
//   tap <x> <y> [n]                a finger touches the screen there and lifts, n times (960x640 screen)
//   swipe <x1> <y1> <x2> <y2>      a finger touches at the first point, moves to the second over a few frames, lifts
//   guard | guardoff               two fingers touch and stay on the screen (through later commands) / lift
// Each command is followed by a few frames; what the game logs meanwhile is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Commands
{
	public static float FramesAfterCommand = 0.5f;

	public static void Execute(string line)
	{
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		float[] v = w[0] == "tap" || w[0] == "swipe" ? line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray() : null;
		switch (w[0])
		{
			case "start": Console.WriteLine(GameStart.RunUntilTitle(60) ? "title shown" : "no title after 60 s"); Show(); return;
			case "show": Show(); return;
			case "wait": Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return;
			case "tap": for (int i = 0; i < (v.Length > 2 ? v[2] : 1); i++) { Frame(T(TouchPhase.Began, v[0], v[1])); Frame(T(TouchPhase.Ended, v[0], v[1])); } break;
			case "swipe": for (int i = 0; i <= 4; i++) Frame(T(i == 0 ? TouchPhase.Began : i < 4 ? TouchPhase.Moved : TouchPhase.Ended, v[0] + (v[2] - v[0]) * i / 4, v[1] + (v[3] - v[1]) * i / 4)); break;
			case "guard": Frame(T(TouchPhase.Began, 300, 320, 0), T(TouchPhase.Began, 660, 320, 1)); held = new[] { T(TouchPhase.Stationary, 300, 320, 0), T(TouchPhase.Stationary, 660, 320, 1) }; break;
			case "guardoff": held = new Touch[0]; Frame(T(TouchPhase.Ended, 300, 320, 0), T(TouchPhase.Ended, 660, 320, 1)); break;
			case "back": Engine.PressKey(KeyCode.Escape); break;
			case "pause": case "resume": Engine.ApplicationPause(w[0] == "pause"); break;
			case "memorywarning": GameObject.Find("NativeMessageHandler").SendMessage("applicationDidReceiveMemoryWarning", "", SendMessageOptions.DontRequireReceiver); break;
			case "type":
				if (w.Length < 2) throw new Exception("type <object> <text>");
				string text = w.Length > 2 ? w[2] : "";
				(Object(w[1]).GetComponent<UITextField>() ?? throw new Exception(w[1] + " has no text field")).SetInputText(text, text.Length);
				break;
			default:
				if (w.Length != 2 || w[1] != "Press") throw new Exception("unknown command: " + line);
				Press(Object(w[0]));
				break;
		}
		Run(FramesAfterCommand);
	}

	// Fingers held on the screen (the guard) are touches of every frame the commands run; a tap or swipe uses the next finger.
	static Touch[] held = new Touch[0];
	static Touch T(TouchPhase phase, float x, float y, int finger = -1) { return new Touch { fingerId = finger < 0 ? held.Length : finger, phase = phase, position = new Vector2(x, y), tapCount = 1 }; }
	static void Frame(params Touch[] touches) { Engine.SetTouches(held.Concat(touches).ToArray()); Engine.Frame(); }
	static void Run(float s) { for (int i = Math.Max(1, (int)Math.Ceiling(s / Engine.FixedStep - 1e-4)); i > 0; i--) Frame(); }

	public static GameObject Object(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go != null) return go;
		foreach (Transform t in AllTransforms()) // inactive ones too; a copy's "(Clone)" may be left out
		{
			string p = "/" + Path(t);
			if (p.EndsWith("/" + path) || p.Replace("(Clone)", "").EndsWith("/" + path)) return t.gameObject;
		}
		throw new Exception("no object " + path);
	}

	// Every scene object below the active root objects, inactive ones included.
	static IEnumerable<Transform> AllTransforms()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Concat(SceneData.Roots().Select(g => g.transform))
			.Where(t => t.parent == null).Distinct().SelectMany(Tree);
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + Name(t); }

	// Items of one list that share a name are told apart by their place among them: name#1, name#2...
	static string Name(Transform t)
	{
		Transform[] same = t.parent.Cast<Transform>().Where(c => c.name == t.name).ToArray();
		return same.Length > 1 ? t.name + "#" + (Array.IndexOf(same, t) + 1) : t.name;
	}

	public static bool IsShown(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null && go.active;
	}

	// Only what show lists as pressable: a control that is shown (it and its parents active and not scaled to
	// nothing, not hidden) and enabled.
	static void Press(GameObject go)
	{
		AutoSpriteControlBase c = go.GetComponent<AutoSpriteControlBase>();
		if (c == null || c is UIProgressBar) throw new Exception(go.name + " has no control to press");
		for (Transform t = go.transform; t != null; t = t.parent) if (!Visible(t)) throw new Exception(go.name + " is not shown");
		if (c.IsHidden() || !c.controlIsEnabled) throw new Exception(go.name + " is " + (c.IsHidden() ? "hidden" : "disabled"));
		c.Press();
	}

	// Active panels (the message box included) with their visible texts and the controls that can be pressed.
	public static void Show()
	{
		foreach (UIPanelBase panel in AllTransforms().Select(t => t.GetComponent<UIPanelBase>()).Where(p => p != null && !(p is UIPanelManager) && Visible(p.transform)))
		{
			List<string> texts = new List<string>(), buttons = new List<string>();
			Collect(panel.transform, panel.transform, texts, buttons);
			Console.WriteLine("[" + Path(panel.transform) + "] " + string.Join(" ", texts) + (buttons.Count > 0 ? "  buttons: " + string.Join(", ", buttons) : ""));
		}
	}

	static void Collect(Transform root, Transform t, List<string> texts, List<string> buttons)
	{
		if (!Visible(t) || (t != root && t.GetComponent<UIPanelBase>() != null)) return;
		SpriteText s = t.GetComponent<SpriteText>();
		if (s != null && !s.IsHidden() && !string.IsNullOrEmpty(s.Text)) texts.Add("\"" + s.Text.Replace("\n", " ") + "\"");
		UITextField f = t.GetComponent<UITextField>();
		if (f != null) texts.Add(Rel(root, t) + "=[" + f.Text + "]");
		UIProgressBar bar = t.GetComponent<UIProgressBar>();
		if (bar != null) texts.Add(Rel(root, t) + "=" + bar.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
		PackedSprite ps = t.GetComponent<PackedSprite>();
		if (ps != null && ps.playingName.Length > 0) texts.Add(Rel(root, t) + "=" + ps.playingName);
		UIStateToggleBtn tg = t.GetComponent<UIStateToggleBtn>();
		if (tg != null && tg.states.Length > 0) texts.Add(Rel(root, t) + "=" + tg.states[tg.StateNum]);
		AutoSpriteControlBase b = t.GetComponent<AutoSpriteControlBase>();
		if (b != null && !(b is UIProgressBar) && b.controlIsEnabled && !b.IsHidden()) buttons.Add(Rel(root, t));
		foreach (Transform c in t) Collect(root, c, texts, buttons);
	}

	static string Rel(Transform root, Transform t) { return t == root ? root.name : Path(t).Substring(Path(root).Length + 1); }

	static bool Visible(Transform t) { return t.gameObject.active && t.localScale != Vector3.zero; }

	static IEnumerable<Transform> Tree(Transform t)
	{
		yield return t;
		foreach (Transform c in t) foreach (Transform d in Tree(c)) yield return d;
	}
}
