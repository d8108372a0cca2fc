// The start: does the engine's part. It builds the scenes, loads "logo", and then runs frames and
// takes typed commands from standard input until it ends.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Saved values are read from the file before any scene is built, so the scripts of the
		// first scene already see what earlier runs stored.
		PlayerPrefs.use_file(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
		scenes.register();
		Engine.load("logo");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Only parse, index and argument errors are caught and reported. "click" with no name
			// gives "cannot read: click"; any other exception ends the program.
			try { command(line); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read: " + line);
			}
		}
	}

	public static void command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Reads word i with the invariant culture, so "0.5" parses the same whatever the machine's
		// locale.
		float number(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
		switch (w[0])
		{
			case "wait": Engine.run(number(1)); break;
			case "click":
				// The optional third word is the number for the handler: "click mission 13" sends
				// ui_mission with 13.
				if (!scenes.click(w[1], w.Length > 2 ? int.Parse(w[2]) : (int?)null)) Console.WriteLine("no active button " + w[1]);
				break;
			case "key": Input.keys_down.Add(w[1]); Engine.frame(); break;
			// The axis name is every word between the command and the last one, so "axis Mouse X
			// 0.5" sets "Mouse X" to 0.5.
			case "axis": Input.axes[string.Join(" ", w[1..^1])] = number(w.Length - 1); break;
			case "mouse":
				Input.mousePosition = new Vector3(number(1), number(2), 0f);
				// Input.end_frame clears mouse_up, so the click counts for this one frame only.
				Input.mouse_up = true;
				Engine.frame();
				break;
			case "touch":
				// A touch means a phone: the touch controls read it there.
				Touch touch = new Touch { position = new Vector2(number(1), number(2)), phase = Enum.Parse<TouchPhase>(w[3], true) };
				Application.platform = RuntimePlatform.Android;
				Input.touch_list.Clear();
				Input.touch_list.Add(touch);
				Engine.frame();
				break;
			case "show": Console.WriteLine(show(string.Join(" ", w[1..]))); break;
			case "pref": Console.WriteLine(w[1] + " = " + PlayerPrefs.get(w[1])); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	public static string show(string name)
	{
		GameObject o = Engine.find(name);
		// Engine.find also finds inactive objects, unlike GameObject.Find, which is why the answer
		// can report "inactive".
		if (!o) return name + ": none";
		UILabel label = o.GetComponent<UILabel>();
		return name + ": " + (o.activeInHierarchy ? "active" : "inactive") + " at " + o.transform.position + (label ? " \"" + label.text + "\"" : "");
	}
}
