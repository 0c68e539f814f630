// Small builders the scenes share: objects, UI widgets wired to game methods, colliders, blank art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Extension helpers that every scene builder shares; Add and T let scene code chain on GameObjects
/// and Components alike.
/// </summary>
static class B {
	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(name);
		// SetParent keeps the local values, so x, y and z are relative to the parent, or world
		// coordinates when there is none.
		if (parent) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}
	public static T Add<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }
	public static T Add<T>(this Component c) where T : Component { return c.gameObject.AddComponent<T>(); }
	/// <summary>
	/// Finds by a path relative to this component's transform and returns null when nothing
	/// matches.
	/// </summary>
	public static Transform T(this Component c, string path) { return c.transform.Find(path); }

	// UI objects carry a RectTransform, as in a Canvas.
	public static GameObject Ui(string name, Transform parent, bool active = true) {
		GameObject g = new GameObject(name, typeof(RectTransform));
		g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}
	public static Text Txt(Transform p, string name, string text = "") { Text t = Ui(name, p).Add<Text>(); t.text = text; return t; }
	public static Image Img(Transform p, string name, bool active = true) { return Ui(name, p, active).Add<Image>(); }

	// A button with an Image and, unless text is null, a Text child; every action is a listener.
	public static Button Btn(Transform p, string name, string text, params UnityAction[] acts) {
		GameObject g = Ui(name, p);
		Button b = g.Add<Button>();
		b.image = g.Add<Image>();
		// The label child is always named "Text", which Scenes.GetCoins finds by path. Passing
		// null text leaves the button with no children, which Scenes.Swatch relies on.
		if (text != null) Txt(g.transform, "Text", text);
		// Listeners are added, and later run, in the given order.
		foreach (UnityAction a in acts) b.onClick.AddListener(a);
		return b;
	}
	public static Slider Sld(Transform p, string name, float min, float max, float val, UnityAction<float> act) {
		Slider s = Ui(name, p).Add<Slider>();
		// The starting value is set before the listener is attached, so building the slider
		// doesn't call the game method; Tgl sets isOn in the same order.
		s.minValue = min; s.maxValue = max; s.value = val;
		s.onValueChanged.AddListener(act);
		return s;
	}
	public static Toggle Tgl(Transform p, string name, bool on, UnityAction<bool> act) {
		Toggle t = Ui(name, p).Add<Toggle>();
		t.isOn = on;
		t.onValueChanged.AddListener(act);
		return t;
	}
	public static Dropdown Drop(Transform p, string name, string[] opts, UnityAction<int> act) {
		Dropdown d = Ui(name, p).Add<Dropdown>();
		// Options are added before the listener, and value is left at its default.
		foreach (string o in opts) d.options.Add(new Dropdown.OptionData(o));
		d.onValueChanged.AddListener(act);
		return d;
	}
	public static Canvas Canvas(string name) {
		GameObject g = Ui(name, null);
		// The scaler is given a reference resolution of 1280 by 720.
		g.Add<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
		return g.Add<Canvas>();
	}

	public static BoxCollider Box(string name, Transform p, Vector3 pos, Vector3 size, bool trigger = false) {
		GameObject g = Go(name, p, pos.x, pos.y, pos.z);
		BoxCollider c = g.Add<BoxCollider>();
		c.size = size; c.isTrigger = trigger;
		return c;
	}
	// Flat ground whose top is at height y, centred under (x, z).
	public static void Ground(float x, float y, float z, float sx, float sz) { Box("Ground", null, new Vector3(x, y - 0.5f, z), new Vector3(sx, 1, sz)); }
	/// <summary>
	/// Intensity defaults to 0, so a light made without one starts dark.
	/// </summary>
	public static Light Lt(Transform p, string name, float intensity = 0) { Light l = Go(name, p).Add<Light>(); l.intensity = intensity; return l; }

	// Blank art: one cube mesh, plain materials, sprites and silent clips.
	static Mesh cube;
	/// <summary>
	/// The mesh is built once and cached in cube, so every Model shares one mesh object; code that
	/// needs a separate mesh makes its own.
	/// </summary>
	public static Mesh Cube() {
		if (cube) return cube;
		cube = new Mesh(); cube.name = "Cube";
		List<Vector3> v = new List<Vector3>();
		// Bit 0 of i picks x, bit 1 picks y and bit 2 picks z, each -0.5 or 0.5: i = 6 (binary
		// 110) gives (-0.5, 0.5, 0.5).
		for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
		cube.vertices = v.ToArray();
		// Twelve triangles, two for each face of the unit cube.
		cube.triangles = new int[] { 0,2,1, 1,2,3, 4,5,6, 5,7,6, 0,1,4, 1,5,4, 2,6,3, 3,6,7, 0,4,2, 2,4,6, 1,3,5, 3,7,5 };
		return cube;
	}
	public static Material Mat(string name) { Material m = new Material(Shader.Find("Standard")); m.name = name; return m; }
	public static GameObject Model(string name, Transform p, Material m, float x = 0, float y = 0, float z = 0) {
		GameObject g = Go(name, p, x, y, z);
		g.Add<MeshFilter>().sharedMesh = Cube();
		g.Add<MeshRenderer>().sharedMaterial = m;
		return g;
	}
	/// <summary>
	/// A blank 4 by 4 texture whose pivot is the bottom-left corner.
	/// </summary>
	public static Sprite Spr(string name) { Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); s.name = name; return s; }
	/// <summary>
	/// 44100 samples at 44100 Hz in one channel make a clip one second long.
	/// </summary>
	public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }
	/// <summary>
	/// Invariant culture makes "0.3" parse the same on every locale; malformed text throws a
	/// FormatException.
	/// </summary>
	public static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
}
