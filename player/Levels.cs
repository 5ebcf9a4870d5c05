// The four levels as the engine's scenes would hold them: the game's own scripts with their inspector
// values, tags and blank named placeholders for art and sound. Lanes lie at x -0.5, 0 and 0.5.
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Index order is the level number: Engine.Boot builds entry 0 first, Application.LoadLevel(n)
	/// builds entry n, and Player.ShowLevel names them in this same order: loading, menu, drive,
	/// game over.
	/// </summary>
	public static readonly System.Action[] all = { Loading, Menu, Drive, GameOver };

	public static void Loading()
	{
		new GameObject("loading").AddComponent<Loading>();
	}

	public static void Menu()
	{
		// Each builder creates only top-level and child objects; Engine.Load clears the previous
		// level's objects before calling it.
		var menuObject = new GameObject("menu");
		menuObject.AddComponent<AudioSource>();
		var menu = menuObject.AddComponent<Menu>();
		// Set writes the public fields car0 to car3 by name through reflection, so Menu must
		// declare exactly these names; a missing one makes GetField return null and SetValue throw
		// a NullReferenceException.
		for (int i = 0; i < 4; i++)
			Set(menu, "car" + i, new GameObject("car" + i));
		// Each texture is stored in the Menu field of the same name, and the texture carries that
		// name too, which is what GUI.drawn records for image buttons.
		foreach (string texture in new[] { "sound_on", "sound_off", "padlock", "rate", "rateActive" })
			Set(menu, texture, Texture(texture));
		menu.inventory = menuObject.AddComponent<Inventory>();
		menu.plainSkin = Skin();
		menu.score = Label("score");
		menu.score_shadow = Label("score_shadow");
	}

	public static void Drive()
	{
		// The car first, so that Car.distance is this frame's when the others read it.
		var carObject = new GameObject("car");
		carObject.AddComponent<Rigidbody>();
		carObject.AddComponent<AudioSource>();
		// Adding Car wakes it at once, so its Awake, if it has one, runs before any of the fields
		// below are filled; Rigidbody and AudioSource are added first so that they already exist
		// then.
		var car = carObject.AddComponent<Car>();
		for (int i = 0; i < 4; i++)
			Set(car, "car" + i, Child("car" + i, carObject));
		car.rotationSensitivity = 30f;
		car.crashAudio = new AudioClip { name = "crash" };

		var pauseObject = new GameObject("pause button");
		pauseObject.AddComponent<GUITexture>();
		// The engine sound lives on the pause button object, not on the car, and is started here,
		// so isPlaying is true from the level's first frame.
		car.engineSound = pauseObject.AddComponent<AudioSource>();
		car.engineSound.volume = 0.25f;
		car.engineSound.Play();
		car.pauseButton = pauseObject.AddComponent<PauseButton>();
		var pauseMenu = new GameObject("pause menu").AddComponent<PauseMenu>();
		pauseMenu.pauseButton = car.pauseButton;
		pauseMenu.sound_on = Texture("sound_on");
		pauseMenu.sound_off = Texture("sound_off");
		pauseMenu.plainSkin = Skin();
		// Button and menu point at each other: the menu holds the PauseButton script, the button
		// holds the menu's GameObject.
		car.pauseButton.pauseMenu = pauseMenu.gameObject;

		var carCamera = new GameObject("camera").AddComponent<CarCamera>();
		carCamera.followY = 0.5f;
		carCamera.followZ = -1.5f;
		carCamera.theCar = carObject.transform;

		// As a prefab, neither this segment nor its children are in the scene: Find, Each and
		// FindGameObjectWithTag skip them until RoadManager's copies, named "segment(Clone)",
		// appear. The z scale of 2 is the length Player.Under gives each copy, so a copy at z 4
		// covers z 4 up to 6.
		var segment = new GameObject("segment") { isPrefab = true };
		segment.transform.localScale = new Vector3(1f, 1f, 2f);
		// Each part is tagged with its own name. The barriers sit at x -0.8 and 0.8, outside the
		// outer lanes, and Player.Collide picks the one on the car's side by the sign of this x.
		foreach (var (tag, x) in new[] { ("road", 0f), ("barrier", -0.8f), ("barrier", 0.8f), ("paint", 0f), ("tunnel", 0f), ("city", 1.5f), ("bridge", 0f), ("trees", 1.5f), ("house", -1.5f) })
		{
			GameObject part = Child(tag, segment, tag);
			part.transform.localPosition = new Vector3(x, 0f, 0f);
			// The Renderer lets scripts hide a part; Player.Look prints hidden parts with
			// "(hidden)".
			part.AddComponent<Renderer>();
		}
		var roadManager = new GameObject("road manager").AddComponent<RoadManager>();
		roadManager.transform.localPosition = new Vector3(0f, 0f, -4f);
		roadManager.roadPrefab = segment.transform;
		roadManager.numRoads = 25;
		roadManager.recycleOffSet = 6f;

		var enemyObject = new GameObject("enemy") { isPrefab = true };
		var enemy = enemyObject.AddComponent<Enemy>();
		enemy.speed = 1f;
		enemy.enemyOffset = 2f;
		enemy.minZ = 3f;
		enemy.maxZ = 6f;
		for (int i = 1; i <= 7; i++)
		{
			// Models 1 to 7 are tagged "Enemy", which is how Player.Model finds the one that is
			// active, and each gets "left" and "right" children whose enabled renderers
			// Player.Look prints as the signal.
			GameObject model = Child("model" + i, enemyObject, "Enemy");
			model.AddComponent<Renderer>();
			Set(enemy, "model" + i, model);
			foreach (string side in new[] { "Left", "Right" })
				Set(enemy, "model" + i + side, Child(side.ToLower(), model)).AddComponent<Renderer>();
		}
		// Only models 1, 2 and 5 get colours, each with four textures named after the model, such
		// as "model2 color3".
		enemy.coupeColors = Colors(enemy.model1);
		enemy.audiColors = Colors(enemy.model2);
		enemy.opelColors = Colors(enemy.model5);
		var enemyManager = new GameObject("enemy manager") { tag = "EnemyManager" }.AddComponent<EnemyManager>();
		enemyManager.enemyPrefab = enemyObject.transform;
		enemyManager.numEnemies = 4;

		// Drive.Text and Player.Look find labels by object name, so "score" is both the name and
		// the tag here.
		var scoreObject = new GameObject("score") { tag = "score" };
		scoreObject.AddComponent<GUIText>();
		scoreObject.AddComponent<ScoreTracker>().scoreShadow = Label("score_shadow");
		var fps = new GameObject("fps");
		fps.AddComponent<GUIText>();
		fps.AddComponent<FPS>();
		new GameObject("ads").AddComponent<LoadAd>();
	}

	public static void GameOver()
	{
		var gameOverObject = new GameObject("game over");
		gameOverObject.AddComponent<AudioSource>();
		var gameOver = gameOverObject.AddComponent<GameOver>();
		foreach (string label in new[] { "scoreLabel", "scoreLabelShadow", "hScoreLabel", "hScoreLabelShadow" })
			Set(gameOver, label, Label(label));
		// The notification is handed over as its GameObject, so GameOver can show or hide the
		// whole object.
		GUIText sign = Label("new high score");
		sign.text = "New High Score!";
		gameOver.hScoreNotification = sign.gameObject;
		foreach (string texture in new[] { "menu", "replay", "leaderboard", "trophy" })
			Set(gameOver, texture, Texture(texture));
		gameOver.click = new AudioClip { name = "click" };
		gameOver.plainSkin = Skin();
	}

	/// <summary>
	/// Only public instance fields are found, as Type.GetField(string) looks for no others. The
	/// return is the value as a GameObject, or null for textures and labels, so callers can chain
	/// on children.
	/// </summary>
	private static GameObject Set(object script, string field, object value)
	{
		script.GetType().GetField(field).SetValue(script, value);
		return value as GameObject;
	}

	/// <summary>
	/// "Untagged" is also GameObject's own default tag, so calls without a tag change nothing.
	/// </summary>
	private static GameObject Child(string name, GameObject parent, string tag = "Untagged")
	{
		var child = new GameObject(name) { tag = tag };
		child.transform.parent = parent.transform;
		return child;
	}

	private static CarColor Colors(GameObject model)
	{
		var colors = model.AddComponent<CarColor>();
		for (int i = 0; i < 4; i++)
			Set(colors, "color" + i, Texture(model.name + " color" + i));
		return colors;
	}

	private static Texture2D Texture(string name)
	{
		return new Texture2D { name = name };
	}

	private static GUISkin Skin()
	{
		// Each call makes a new skin, so the menu, pause menu and game over screen share none.
		return new GUISkin { name = "plain", customStyles = new[] { new GUIStyle() } };
	}

	/// <summary>
	/// A label is a top-level object of its own, found later by its name.
	/// </summary>
	private static GUIText Label(string name)
	{
		return new GameObject(name).AddComponent<GUIText>();
	}
}
