// Does the engine's part: starts a scene, runs frames, feeds typed input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>Clears the engine, reads PlayerPrefs from the file (none when null) and starts scene level.</summary>
	public static void Start(string prefsFile, int level)
	{
		Engine.Reset();
		PlayerPrefs.Load(prefsFile);
		Launch(level);
		Frame();
	}

	/// <summary>Loads scene level on a phone-sized screen, keeping the PlayerPrefs in memory; its scripts start at the next frame.</summary>
	public static void Launch(int level)
	{
		Screen.width = 2048;
		Screen.height = 1536;
		Engine.SceneBuilder = Scenes.Build;
		Application.levelCount = Scenes.Count;
		Application.LoadLevel(level);
		Frame();
	}

	/// <summary>Runs one typed command; false once it is quit.</summary>
	public static bool Run(string line)
	{
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		try
		{
			switch (a[0])
			{
				case "frames": for (int i = int.Parse(a[1]); i > 0; i--) Frame(); break;
				case "key":
					KeyCode key = Enum.Parse<KeyCode>(a[1], true);
					Input.keysDown.Add(key);
					Frame();
					Input.keysUp.Add(key);
					Frame();
					break;
				case "touch": Touch(new Vector2(Number(a[1]), Number(a[2]))); break;
				case "tap": Touch(ScreenPoint(Find(Name(a, 0)))); break;
				case "swipe":
					float dir = a[1] == "left" ? -1 : a[1] == "right" ? 1 : throw new FormatException("swipe left or right");
					Touch(new Vector2(1024 - 300 * dir, 768), new Vector2(1024 + 300 * dir, 768));
					break;
				case "click": Click(Find(Name(a, 0))); break;
				case "move": Find(Name(a, 3)).transform.position = Point(a); break;
				case "explode": CameraShake.Instance.StartShake(Point(a)); break;
				case "unlockall": new GameObject("UnlockEverything").AddComponent<UnlockEverything>(); break;
				case "show": Show(); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + a[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException)
		{
			Console.WriteLine("bad command '" + line.Trim() + "': " + e.Message);
		}
		return true;
	}

	// The words after the command, but the last few, as an object's name.
	static string Name(string[] a, int last) { return string.Join(" ", a, 1, a.Length - 1 - last); }

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	// The last three words as a point.
	static Vector3 Point(string[] a)
	{
		int i = a.Length - 3;
		return new Vector3(Number(a[i]), Number(a[i + 1]), Number(a[i + 2]));
	}

	static void Frame()
	{
		Engine.Frame();
		Input.Clear();
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object named " + name);
		return go;
	}

	/// <summary>A touch that begins at the first point, moves through the others and ends at the last; the mouse follows it.</summary>
	static void Touch(params Vector2[] points)
	{
		for (int i = 0; i <= points.Length; i++)
		{
			Vector2 p = points[Math.Min(i, points.Length - 1)];
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == points.Length ? TouchPhase.Ended : TouchPhase.Moved;
			Input.mousePosition = p;
			Input.touches = new[] { new Touch { phase = phase, position = p } };
			Frame();
		}
	}

	/// <summary>Where the object is on the screen: a GUI texture's centre, or its point through the last enabled camera.</summary>
	static Vector2 ScreenPoint(GameObject go)
	{
		GUITexture gui = go.GetComponent<GUITexture>();
		if (gui) return gui.pixelInset.center;
		Camera camera = Cameras().LastOrDefault();
		Vector3 p = camera ? camera.WorldToScreenPoint(go.transform.position) : Vector3.zero;
		if (p.z <= 0) throw new ArgumentException(go.name + " is not in view");
		return p;
	}

	static void Click(GameObject go)
	{
		if (!go.collider || !go.collider.enabled) Console.WriteLine(go.name + " can't be clicked now");
		else go.SendMessage("OnClick");
	}

	static IEnumerable<T> All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>(); }
	static IEnumerable<Camera> Cameras() { return All<Camera>().Where(c => c.enabled); }

	static bool InView(Vector3 p)
	{
		return Cameras().Any(c =>
		{
			Vector3 s = c.WorldToScreenPoint(p);
			return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		});
	}

	/// <summary>Prints the enabled cameras, visible labels (with any colour but white), sprites, buttons, bars, rendered objects,
	/// the objective pointer, the outline widths, the player state and score.</summary>
	public static void Show()
	{
		foreach (Camera c in Cameras())
			Console.WriteLine("camera " + c.name + " at " + c.transform.position + " facing " + c.transform.forward);
		foreach (UILabel label in All<UILabel>().Where(l => l.enabled && l.material.color.a > 0))
		{
			Color c = label.material.color;
			string colour = c.r == 1 && c.g == 1 && c.b == 1 ? "" : " (colour " + new Vector3(c.r, c.g, c.b).ToString().Trim('(', ')') + ")";
			Console.WriteLine("label " + label.name + ": " + label.text + colour);
		}
		Console.WriteLine("sprites: " + string.Join(", ", All<UISprite>().Where(s => s.enabled).Select(s => s.spriteName)));
		Console.WriteLine("buttons: " + string.Join(", ", All<UIButton>().Select(b => b.name + (b.isEnabled ? "" : " (disabled)"))));
		foreach (UISlider bar in All<UISlider>().Where(s => s.enabled))
			Console.WriteLine("bar " + bar.name + ": " + bar.sliderValue.ToString("0.##", CultureInfo.InvariantCulture));
		foreach (Renderer r in All<Renderer>().Where(r => r.enabled && InView(r.transform.position)))
		{
			string what = r is LineRenderer line ? " line " + line.GetPosition(0) + " to " + line.GetPosition(1) : " at " + r.transform.position + " " + r.material.name;
			if (r.transform.localScale.x != 1) what += " length " + r.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture);
			if (r.material.color.a < 1) what += " alpha " + r.material.color.a.ToString("0.##", CultureInfo.InvariantCulture);
			Console.WriteLine("shows " + r.name + what);
		}
		foreach (ArrowScript pointer in All<ArrowScript>())
			Console.WriteLine("pointer facing " + pointer.Arrow.forward);
		float[] widths = All<Material_Helper>().SelectMany(h => h.OutlineMaterials).Select(m => m.GetFloat("_Outline")).ToArray();
		if (widths.Length > 0)
			Console.WriteLine("outline widths: " + string.Join(", ", widths.Select(w => w.ToString("0.###", CultureInfo.InvariantCulture))));
		if (PlayerManager.Instance)
			Console.WriteLine("state: " + PlayerManager.state + ", score: " + PlayerManager.Instance.CurrentScore + ", time scale: " + Time.timeScale);
	}
}
