/*
 * Turns text lines into player input for the running game. Begin registers the scenes, clears
 * Engine.quit and loads a scene. Each scene builder then calls Loaded, which empties the recorded
 * button wiring and slider handlers before that scene's OnClick and OnChange calls fill them
 * again. Do splits a line, and Run sends it to a frame loop, to Input, to a reflective method
 * call, to a slider move or to a printout. Press and Show read the recorded wiring to decide what
 * may be pressed and what to print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the game on the stand-in engine and turns typed commands into the
/// player's keys, clicks and button presses.
/// </summary>
public static class Host
{
	/// <summary>
	/// One frame's time. "wait S" runs Math.Round(S * 30) frames of it, so "wait 1.5" runs 45
	/// frames and "wait 0.01" runs none.
	/// </summary>
	public const float Step = 1 / 30f;
	public static string scene;
	// Each wired button's on-click target and method, as the scenes would hold them.
	static readonly List<(Button button, Component target, string method)> clicks = new List<(Button, Component, string)>();
	static readonly Dictionary<Slider, Action> onChange = new Dictionary<Slider, Action>();

	/// <summary>Loads the first scene, or the one named.</summary>
	public static void Begin(string first = null)
	{
		Scenes.Register();
		Engine.quit = false;
		if (first == null) SceneManager.LoadScene(0); else SceneManager.LoadScene(first);
		SceneManager.LoadPending();
	}

	internal static void Loaded(string name)
	{
		scene = name;
		// Both records are emptied on each load, so no wiring that points at the previous scene's
		// objects is kept.
		clicks.Clear();
		onChange.Clear();
		Console.WriteLine("loaded scene " + name);
	}

	internal static void OnClick(Button button, Component target, string method) => clicks.Add((button, target, method));
	internal static void OnChange(Slider slider, Action handler) => onChange[slider] = handler;

	public static void Do(string line)
	{
		// Runs of spaces count as one separator, and a blank line does nothing.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		// Only input errors are caught here: a missing argument (IndexOutOfRangeException), a bad
		// number or parameter value (FormatException), an unknown key name (ArgumentException from
		// Enum.Parse) or an argument that cannot become a parameter's type (InvalidCastException).
		// Any other exception leaves Do.
		try { Run(a); }
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidCastException)
		{
			Console.WriteLine("cannot read \"" + line + "\": " + e.Message);
		}
	}

	static void Run(string[] a)
	{
		switch (a[0])
		{
			case "wait":
				// Stops early once the game quits, so a long wait after Application.Quit returns
				// at once.
				for (int i = (int)Math.Round(Number(a[1]) * 30); i > 0 && !Engine.quit; i--) Engine.Frame(Step);
				break;
			case "key":
				// Key names ignore case, so "key a" gives KeyCode.A.
				Input.Press(Enum.Parse<KeyCode>(a[1], true));
				break;
			case "click":
				Input.Click(Number(a[1]), Number(a[2]));
				break;
			case "press":
				Press(a[1], a[2], a.Length > 3 ? a[3] : null);
				break;
			case "slide":
				Slide(a[1], Number(a[2]));
				break;
			case "screen":
				Show();
				break;
			default:
				Console.WriteLine("commands: wait S, key K, click X Y, press OBJECT METHOD [ARG], slide OBJECT VALUE, screen");
				break;
		}
	}

	/// <summary>
	/// Invariant culture, so the decimal separator is always '.' whatever the machine's locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static bool Pressable(Button b) => b.gameObject.activeInHierarchy && b.enabled && b.interactable;

	/// <summary>Calls METHOD on OBJECT as a button press would, where the button can be pressed.</summary>
	static void Press(string name, string method, string arg)
	{
		// OBJECT names the object that holds the method, not the button. "press GameController
		// _Attack" works only while a button wired to that method on that object is pressable.
		// Objects are tried in order, and the first component with a public method of that name
		// gets the call.
		foreach (GameObject g in Engine.objects.ToArray())
		{
			if (g.name != name || !g.activeInHierarchy) continue;
			Button own = g.GetComponent<Button>();
			if (own && !Pressable(own)) continue;
			var wired = clicks.Where(c => c.target.gameObject == g && c.method == method).ToList();
			// A method that no button is wired to can be called freely; one with wiring needs at
			// least one of its buttons pressable.
			if (wired.Count > 0 && !wired.Any(c => Pressable(c.button))) continue;
			foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = c.GetType().GetMethod(method);
				if (m == null) continue;
				// Every parameter gets ARG converted to its type, and a missing ARG becomes "". A
				// method with one int parameter given no ARG therefore throws FormatException,
				// which Do reports.
				object[] args = m.GetParameters().Select(p => Convert.ChangeType(arg ?? "", p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				// An exception thrown inside the game's method is printed to the error stream and
				// still counts as the press.
				try { m.Invoke(c, args); }
				catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
				return;
			}
		}
		Console.WriteLine("nothing to press: " + name + " " + method);
	}

	static void Slide(string name, float value)
	{
		// FirstOrDefault(x => x) uses Unity's object truth test to skip objects of that name that
		// have no Slider.
		Slider s = Engine.objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Slider>()).FirstOrDefault(x => x);
		if (!s) { Console.WriteLine("no slider " + name); return; }
		s.value = value;
		if (onChange.TryGetValue(s, out Action handler)) handler();
	}

	/// <summary>Prints each active UI object with what a player sees on it.</summary>
	static void Show()
	{
		Console.WriteLine("scene " + scene);
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy && g.transform is RectTransform))
		{
			var seen = new List<string>();
			Text t = g.GetComponent<Text>();
			// Text whose colour is not full white is marked lit. Color(0.8f, 0.9f, 1) sums to 2.7
			// and is lit; white sums to 3 and is not.
			if (t && t.enabled) seen.Add("\"" + t.text + "\"" + (t.color.r + t.color.g + t.color.b < 3 ? " (lit)" : ""));
			Image i = g.GetComponent<Image>();
			if (i && i.type == Image.Type.Filled) seen.Add("fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			if (i && i.sprite) seen.Add("sprite " + i.sprite.name);
			Slider s = g.GetComponent<Slider>();
			if (s) seen.Add("value " + s.value.ToString(CultureInfo.InvariantCulture));
			Button b = g.GetComponent<Button>();
			if (b) seen.Add(Pressable(b) ? "[button]" : "[button, off]");
			foreach (var c in clicks.Where(c => c.button == b)) seen.Add("press " + c.target.gameObject.name + " " + c.method);
			if (seen.Count > 0) Console.WriteLine("  " + g.name + ": " + string.Join(", ", seen));
		}
		// The battle's view: where each enemy is, and where to click to aim at it.
		PlayerControl pc = UnityEngine.Object.FindObjectOfType<PlayerControl>();
		// The menu and loading scenes have no PlayerControl and stop here.
		if (!pc) return;
		foreach (enemyAI e in UnityEngine.Object.FindObjectsOfType<enemyAI>())
		{
			Vector3 p = pc.cam.WorldToScreenPoint(e.transform.position);
			// Visible means in front of the ship's camera (z above 0) and inside the screen's
			// width and height; those x and y can be given to "click X Y".
			bool seen = p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
			Console.WriteLine($"  {e.name}: {Vector3.Distance(e.transform.position, pc.transform.position):0} away" + (seen ? $", on screen at {p.x:0} {p.y:0}" : ""));
		}
	}
}
