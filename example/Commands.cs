// Typed commands: the player's taps, drags, keys, touches and tilt, plus waiting and looking.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands {
	/// <summary>
	/// Only the quit command sets this, and Program's read loop checks it before reading each line.
	/// </summary>
	public static bool Quit;

	// One command; returns what it has to say ("" when it just did it).
	public static string Execute(string line) {
		// Everything from the first '#' on is dropped, so "click Next # go on" runs as "click
		// Next".
		int hash = line.IndexOf('#');
		line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
		if (line == "") return "";
		// sp and ls are the first and last spaces; when they are equal there is at most one
		// argument.
		int sp = line.IndexOf(' '), ls = line.LastIndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		// head is everything between the first and last space, and last is the final word, so
		// "slide Settings/VolumeSlider 0.3" gives cmd "slide", head "Settings/VolumeSlider" and
		// last "0.3". With one argument, as in "key Space", head is the whole rest and last is
		// empty, which the key case reads as up.
		string head = sp < ls ? line.Substring(sp + 1, ls - sp - 1).Trim() : rest, last = sp < ls ? line.Substring(ls + 1) : "";
		try {
			string err = null;
			// Widget commands only build tap here. It reaches EngineHost.Frame below only if err
			// is still null, so a failed lookup changes nothing in the scene.
			Action tap = null;
			switch (cmd) {
				case "click": {
					Button b = Get<Button>(rest, ref err);
					// A button over this one (an active child button, such as a lock overlay) takes the tap.
					Button over = b ? b.GetComponentsInChildren<Button>().FirstOrDefault(c => c != b) : null;
					if (over) err = rest + ": covered by " + over.name;
					if (err == null) tap = b.onClick.Invoke;
					break;
				}
				case "slide": { Slider s = Get<Slider>(head, ref err); float v = B.F(last); if (err == null) tap = () => s.value = v; break; }
				// Any word other than "on", including none, turns the toggle off.
				case "toggle": { Toggle t = Get<Toggle>(head, ref err); if (err == null) tap = () => t.isOn = last == "on"; break; }
				case "choose": { Dropdown d = Get<Dropdown>(head, ref err); int i = int.Parse(last); if (err == null) tap = () => d.value = i; break; }
				case "press":
				case "release": {
					GameObject g = Get<Transform>(rest, ref err)?.gameObject;
					if (err != null) break;
					// One event object is built for each command and is handed to every handler on
					// the object.
					PointerEventData e = new PointerEventData(null);
					tap = () => {
						// Every component that implements the matching pointer interface gets the
						// event, in component order.
						foreach (Component c in g.GetComponents<Component>()) {
							if (cmd == "press" && c is IPointerDownHandler down) down.OnPointerDown(e);
							if (cmd == "release" && c is IPointerUpHandler up) up.OnPointerUp(e);
						}
					};
					break;
				}
				// The key name is matched ignoring case, so "space" and "Space" both work. An
				// unknown name throws, and the catch below reports it.
				case "key": EngineHost.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), head, true), last == "down"); break;
				// Only the x axis carries the tilt; y and z stay zero.
				case "tilt": EngineHost.SetAcceleration(new Vector3(B.F(rest), 0, 0)); break;
				case "touch": {
					// Expects "touch <id> <x> <y> <phase>", such as "touch 0 640 360 Began". Fewer
					// than four words throws an index error, which the catch below reports.
					string[] p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					EngineHost.SetTouch(int.Parse(p[0]), new Vector2(B.F(p[1]), B.F(p[2])), (TouchPhase)Enum.Parse(typeof(TouchPhase), p[3], true));
					break;
				}
				// wait, show, cloud and quit return here and never reach the Frame call below.
				case "wait": EngineHost.Run(B.F(rest)); return "";
				case "show": return Show(rest);
				case "cloud": {
					// Puts a save file in the saved-games folder, as if another device had uploaded it.
					string dir = Path.Combine(Application.persistentDataPath, "cloud");
					Directory.CreateDirectory(dir);
					// Only the file name of rest is kept, so "saves/game.dat" lands as
					// cloud/game.dat, and a file already there is overwritten.
					File.Copy(rest, Path.Combine(dir, Path.GetFileName(rest)), true);
					return "";
				}
				case "quit": Quit = true; return "bye";
				default: return "unknown command: " + cmd + " (click, slide, toggle, choose, press, release, key, tilt, touch, wait, show, cloud, quit)";
			}
			if (err != null) return err;
			EngineHost.Frame(tap);
			return "";
		} catch (Exception e) {
			// Any throw, such as a bad number, an unknown enum name or a missing file, comes back
			// as one line with the exception type, its message and the top stack frame, so the
			// command loop keeps going.
			return "error: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim();
		}
	}

	// Like GameObject.Find, but also finds inactive objects under active roots.
	public static GameObject Find(string path) {
		// GameObject.Find returns only active objects, so inactive ones are looked for below.
		GameObject g = GameObject.Find(path);
		if (g) return g;
		string[] parts = path.Split('/');
		// Distinct gives each root a single pass, even though many of its objects are listed.
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct()) {
			// With slashes, the first part must name the root and the rest is looked up under it:
			// "Canvas/Settings/Close" looks for "Settings/Close" under the root named "Canvas".
			if (parts.Length > 1 && root.name == parts[0]) {
				Transform t = root.Find(string.Join("/", parts.Skip(1)));
				if (t) return t.gameObject;
			}
			// A bare name matches the first descendant with that name, inactive ones included,
			// taking the roots in whatever order they come.
			if (parts.Length == 1)
				foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
					if (t.name == path) return t.gameObject;
		}
		return null;
	}

	/// <summary>
	/// The checks run in order and the first failure wins: missing object, inactive object, no
	/// component of type T, then a Selectable that isn't interactable. On failure it returns null
	/// and err holds the reason.
	/// </summary>
	static T Get<T>(string path, ref string err) where T : Component {
		GameObject g = Find(path);
		T c = g ? g.GetComponent<T>() : null;
		if (!g) err = path + ": not found";
		else if (!g.activeInHierarchy) err = path + ": not active";
		else if (c == null) err = path + ": has no " + typeof(T).Name;
		else if (c is Selectable s && !s.interactable) err = path + ": not interactable";
		return err == null ? c : null;
	}

	/// <summary>
	/// At most two decimals, trailing zeros dropped and always a dot, so 0.456 gives "0.46" and 2
	/// gives "2".
	/// </summary>
	static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	static string V(Vector3 v) { return "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")"; }
	static string C(Color c) { return "rgba(" + N(c.r) + ", " + N(c.g) + ", " + N(c.b) + ", " + N(c.a) + ")"; }

	// What an object shows: active or not, position, and what each of its parts holds.
	public static string Show(string path) {
		GameObject g = Find(path);
		if (!g) return path + ": not found";
		List<string> s = new List<string> { path + ": " + (g.activeInHierarchy ? "active" : "inactive"), "position " + V(g.transform.position) };
		if (g.transform.eulerAngles != Vector3.zero) s.Add("rotation " + V(g.transform.eulerAngles));
		// Each component adds at most one entry, from the first type in the chain that it matches.
		// Types not listed add nothing.
		foreach (Component c in g.GetComponents<Component>()) {
			// Newlines are escaped so the whole answer stays on one output line.
			if (c is Text t) s.Add("text \"" + t.text.Replace("\n", "\\n") + "\"");
			else if (c is Image i) s.Add("colour " + C(i.color));
			else if (c is Button b) s.Add((b.interactable ? "interactable" : "not interactable") + (b.GetComponentInChildren<Text>(true) ? " label \"" + b.GetComponentInChildren<Text>(true).text + "\"" : ""));
			else if (c is Slider sl) s.Add("value " + N(sl.value) + (sl.interactable ? "" : " (locked)"));
			else if (c is Toggle tg) s.Add(tg.isOn ? "on" : "off");
			else if (c is Dropdown d) s.Add("value " + d.value + (d.options.Count > d.value ? " \"" + d.options[d.value].text + "\"" : ""));
			else if (c is Renderer rd) s.Add("materials " + string.Join(", ", rd.sharedMaterials.Select(m => m.name + " " + C(m.color))));
			else if (c is Light l) s.Add("intensity " + N(l.intensity));
			else if (c is Canvas cv) s.Add(cv.enabled ? "shown" : "hidden");
			else if (c is Camera cam) s.Add("camera " + (cam.enabled ? "on" : "off") + " fov " + N(cam.fieldOfView));
			else if (c is AudioSource a) s.Add("audio " + (a.clip ? a.clip.name : "none") + (a.isPlaying ? " playing" : " stopped") + " volume " + N(a.volume));
			else if (c is Rigidbody r) s.Add("mass " + N(r.mass) + " speed " + N(r.velocity.magnitude) + " m/s");
			else if (c is Drivetrain dt) s.Add("gear " + dt.gear + " rpm " + N(dt.rpm) + " " + N(dt.speed) + " km/h " + (dt.automatic ? "automatic" : "manual") + " torque " + N(dt.maxTorque) + " power " + N(dt.maxPower));
			else if (c is RCCCarControllerV2 rc) s.Add((rc.canControl ? "driving" : "held") + " mode " + rc.Mode + " class " + rc.CarClass + (rc.mobileController ? " on-screen" : " keyboard") + " steer " + N(rc.SteeringOutput));
			else if (c is CarDetails cd) s.Add("engine " + cd.EngineType + " " + cd.BaseEnginePower + " W " + cd.BaseEngineTorque + " Nm price " + cd.Price);
			else if (c is RCCUIController u) s.Add("input " + N(u.input));
			else if (c is StartLevel sl2) s.Add("timer " + N(sl2.RaceTimer) + " position " + sl2.Position);
			else if (c is SAICSmartAICar ai) s.Add(ai.canControl ? "AI driving" : "AI held");
		}
		// Only direct children are listed, by name.
		if (g.transform.childCount > 0)
			s.Add("children: " + string.Join(", ", g.transform.Cast<Transform>().Select(t => t.name)));
		return string.Join("; ", s);
	}
}
