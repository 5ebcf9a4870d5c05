// Plays the engine's part: opens the levels of Levels.cs in the engine stand-in, feeds them
// touches, tilt, GUI taps and the back key from typed commands, and sends the car its collisions.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// The level index last printed; -1 before the first print, so level 0 is announced too.
	/// </summary>
	private static int shownLevel;
	/// <summary>
	/// What the car touched in the previous frame, so that one lasting touch sends OnCollisionEnter
	/// once and not each frame.
	/// </summary>
	private static GameObject contact;

	/// <summary>
	/// Commands are read until standard input ends or a script calls Application.Quit.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		// Invariant culture makes Look's formatted numbers and Rect's text use a dot, matching
		// what float.Parse in Number expects.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Boot(Levels.all);
		shownLevel = -1;
		ShowLevel();
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try
		{
			switch (words[0])
			{
			case "wait":
				// Seconds become frames of 1/30 s, rounded: "wait 0.034" is 1.02, so 1 frame;
				// "wait 3.1" is 93 frames. The loop stops early if the game quits.
				for (int frames = (int)Math.Round(Number(words, 1) * 30); frames > 0 && !Engine.quit; frames--)
					Step();
				break;
			case "touch":
				// A touch replaces any other finger; Step turns it Stationary after one frame, so
				// scripts see Began once.
				Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(words, 1), Number(words, 2)) } };
				break;
			case "lift":
				// Scripts see Ended during the next frame, after which Step drops the touch.
				if (Input.touches.Length > 0)
					Input.touches[0].phase = TouchPhase.Ended;
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(words, 1), 0f, 0f);
				break;
			case "click":
				// The tap lasts one frame: Engine.Frame clears it after OnGUI, and the back key
				// likewise after that frame.
				GUI.click = new Vector2(Number(words, 1), Number(words, 2));
				break;
			case "back":
				Input.key = KeyCode.Escape;
				break;
			case "look":
				Look();
				break;
			default:
				// Unknown words end in the same usage message as a missing or malformed number;
				// other exceptions are not caught here.
				throw new FormatException();
			}
		}
		catch (FormatException)
		{
			Console.WriteLine("bad command: " + line + " (wait S, touch X Y, lift, tilt X, click X Y, back, look)");
		}
	}

	private static float Number(string[] words, int index)
	{
		if (words.Length <= index)
			throw new FormatException();
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}

	private static void Step()
	{
		Engine.Frame();
		// Touches that ended are dropped; the rest keep their position and count as Stationary
		// from now on.
		Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended).Select(t => new Touch { phase = TouchPhase.Stationary, position = t.position }).ToArray();
		// Collisions are checked after the frame, on the positions this frame's scripts set, and
		// the next frame's scripts react to them.
		Collide();
		ShowLevel();
	}

	private static void ShowLevel()
	{
		if (Application.loadedLevel == shownLevel)
			return;
		shownLevel = Application.loadedLevel;
		Console.WriteLine("level " + shownLevel + ": " + new[] { "loading", "menu", "drive", "game over" }[shownLevel]);
	}

	// No physics here: the car touches an enemy's model in its lane and close ahead or behind,
	// or a barrier when it runs off the road.
	private static void Collide()
	{
		Car car = Engine.Find<Car>().FirstOrDefault();
		if (car == null)
			return;
		Vector3 position = car.transform.position;
		// The model's position includes the enemy's own, as children add their parent's position.
		// Example: car at x 0, z 10 and a model at x 0.2, z 10.3 differ by 0.2 and 0.3, so it is a
		// hit.
		GameObject hit = Engine.Find<Enemy>().Select(Model).FirstOrDefault(m =>
			Math.Abs(m.transform.position.x - position.x) < 0.3f && Math.Abs(m.transform.position.z - position.z) < 0.4f);
		// Off the road means more than 0.75 from the centre; the product is positive only for the
		// barrier on the car's side, so x 0.8 picks the barrier at 0.8.
		if (hit == null && Math.Abs(position.x) > 0.75f)
			hit = Under(position.z).GetComponentsInChildren<Transform>(true).First(t => t.tag == "barrier" && t.localPosition.x * position.x > 0).gameObject;
		// A contact that lasts sends nothing more; once the car is clear, contact goes back to
		// null and the next touch counts again.
		if (hit != null && hit != contact)
			car.gameObject.SendMessage("OnCollisionEnter", new Collision(hit));
		contact = hit;
	}

	public static GameObject Model(Enemy enemy)
	{
		// Inactive objects are skipped, so among model1 to model7 this picks the first one
		// switched on; the enemy root itself is untagged.
		return enemy.GetComponentsInChildren<Transform>(false).First(t => t.tag == "Enemy").gameObject;
	}

	public static Transform Under(float z)
	{
		// Picks the segment copy whose span from its z to z plus its length holds the given z: a
		// copy at z 4 with length 2 covers z 5.9, not z 6.
		return Engine.Find<Transform>().First(t => t.gameObject.name == "segment(Clone)" && t.position.z <= z && z < t.position.z + t.localScale.z);
	}

	private static void Look()
	{
		Console.WriteLine("level " + Application.loadedLevel);
		foreach (var control in GUI.drawn)
			Console.WriteLine(control.kind + " " + control.rect + " " + control.content);
		foreach (GUIText text in Engine.Find<GUIText>().Where(t => t.enabled))
			Console.WriteLine(text.gameObject.name + ": " + text.text);
		foreach (PauseButton pauseButton in Engine.Find<PauseButton>())
			Console.WriteLine("pause button " + (pauseButton.guiTexture.enabled ? "shown" : "hidden"));
		foreach (Car car in Engine.Find<Car>())
		{
			Transform transform = car.transform;
			Console.WriteLine($"car x {transform.position.x:0.00} z {transform.position.z:0.00} heading {transform.eulerAngles.y:0.0}");
			Console.WriteLine($"camera z {Engine.Find<CarCamera>().First().transform.position.z:0.00}");
			foreach (Enemy enemy in Engine.Find<Enemy>())
			{
				GameObject model = Model(enemy);
				// The model's own renderer is left out, so the signal names only the enabled
				// "left" or "right" children.
				string signal = string.Join(" ", model.transform.GetComponentsInChildren<Renderer>(false).Where(r => r.enabled && r.gameObject != model).Select(r => r.gameObject.name));
				Console.WriteLine($"enemy x {enemy.transform.position.x:0.00} z {enemy.transform.position.z:0.00} {model.name} signal {(signal == "" ? "off" : signal)}");
			}
			// Inactive parts are skipped, while parts with a disabled Renderer are still listed
			// and marked hidden.
			var parts = Under(transform.position.z).GetComponentsInChildren<Renderer>(false).Select(r => r.tag + (r.enabled ? "" : " (hidden)"));
			Console.WriteLine("road: " + string.Join(", ", parts));
		}
	}
}
