// One test for each job of shared/JOBS.md, in its order.
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Drive;

public class JobTests
{
	[Fact]
	public void Loading_activates_play_games_shows_the_loading_ad_and_opens_the_menu_after_3_seconds()
	{
		string output = Output(() => { Player.Start(); Do("wait 2.9"); });
		Assert.IsType<PlayGamesPlatform>(Social.Active);
		Assert.Contains("ad shown: loading", output);
		Assert.Equal(0, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Menu_switches_cars_locks_the_dear_ones_and_plays_a_usable_one()
	{
		ToMenu();
		// With no high score given to ToMenu, both the label and its shadow must read zero.
		Assert.Equal("High Score: 0", Text("score"));
		Assert.Equal("High Score: 0", Text("score_shadow"));
		// One tap moves from the first car to the second, so the only transform found with a name
		// starting with "car" is car1.
		Tap("Switch Vehicles");
		Assert.Equal(new[] { "car1" }, Engine.Find<Transform>().Select(t => t.gameObject.name).Where(n => n.StartsWith("car")));
		var shown = GUI.drawn.Select(d => d.content).ToList();
		// car1 costs 250 points and the high score is 0, so both the unlock text and the padlock
		// must be drawn.
		Assert.Contains("Score 250 points to unlock!", shown);
		Assert.Contains("padlock", shown);
		// This button must not start a drive: 1.5 s later the menu, level 1, is still loaded.
		Tap("Not Enough Points");
		Do("wait 1.5");
		Assert.Equal(1, Application.loadedLevel);
		// Three more taps wrap around the four cars from index 1: 1 → 2 → 3 → 0, which is why
		// car_index is expected to be 0 after Play.
		Tap("Switch Vehicles");
		Tap("Switch Vehicles");
		Tap("Switch Vehicles");
		Tap("Play");
		Assert.Equal(0, PlayerPrefs.GetInt("car_index"));
		// The drive level must load after 0.9 s but before 1.1 s.
		Do("wait 0.9");
		Assert.Equal(1, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void Menu_sound_rate_and_back_buttons()
	{
		ToMenu();
		// The button named sound_on turns sound off, setting volume 0 and the sound_off pref to 1;
		// sound_off undoes both.
		Tap("sound_on");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("sound_off"));
		Tap("sound_off");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("sound_off"));
		Assert.Contains("open market://details?id=", Output(() => Tap("rate")));
		// Back on the menu quits after one more 0.034 s wait.
		Do("back", "wait 0.034");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Drive_shows_the_saved_car_moves_it_speeds_it_up_and_turns_it_by_tilt()
	{
		Car car = ToDrive(1000, 2);
		// Skip(1) drops the car's own transform, which GetComponentsInChildren returns first,
		// leaving only the active model, car2.
		Assert.Equal(new[] { "car2" }, car.transform.GetComponentsInChildren<Transform>(false).Skip(1).Select(t => t.gameObject.name));
		float z = car.transform.position.z;
		Do("wait 1");
		// Without a touch the car covers about 3 units per second, so 1 s moves z by 2.95 to 3.1.
		Assert.InRange(car.transform.position.z - z, 2.95f, 3.1f);
		z = car.transform.position.z;
		// Touching speeds the car up to about 5 units per second and plays the engine at full
		// volume.
		Do("touch 400 100", "wait 1");
		Assert.InRange(car.transform.position.z - z, 4.95f, 5.1f);
		Assert.Equal(1f, car.engineSound.volume);
		// Lifting silences the engine; tilting 0.5 for 0.5 s must turn the car to exactly 15
		// degrees and push it 0.2 to 0.6 units to the side.
		Do("lift", "tilt 0.5", "wait 0.5");
		Assert.Equal(0f, car.engineSound.volume);
		Assert.Equal(15f, car.transform.eulerAngles.y, 3);
		Assert.InRange(car.transform.position.x, 0.2f, 0.6f);
		Assert.True(car.audio.isPlaying);
		// The camera trails the car by exactly 1.5 units in z.
		Assert.Equal(car.transform.position.z - 1.5f, Engine.Find<CarCamera>().Single().transform.position.z, 3);
	}

	[Fact]
	public void Road_segments_lie_end_to_end_and_the_one_left_behind_moves_to_the_front()
	{
		ToDrive();
		var segments = Engine.Find<Transform>().Where(t => t.gameObject.name == "segment(Clone)").OrderBy(t => t.position.z).ToList();
		Assert.Equal(25, segments.Count);
		// Adjacent segments are exactly 2 units apart, so the 25 segments span 48 units.
		Assert.All(segments.Skip(1).Zip(segments), pair => Assert.Equal(2f, pair.First.position.z - pair.Second.position.z, 3));
		Do("wait 1");
		// About 3 units of travel in 1 s leaves the rearmost segment behind, and it must now be
		// the frontmost.
		Assert.Equal(segments.Max(s => s.position.z), segments[0].position.z);
	}

	[Fact]
	public void Traffic_starts_ahead_moves_what_is_left_behind_ahead_and_signals_lane_changes()
	{
		var lanes = new System.Collections.Generic.HashSet<int>();
		for (int drive = 0; drive < 8; drive++)
		{
			ToMenu();
			Tap("Play");
			Do("wait 1.034");
			// Doubling x and rounding maps lanes -0.5, 0 and 0.5 to -1, 0 and 1; over eight fresh
			// drives all three lanes must appear.
			lanes.UnionWith(Engine.Find<Enemy>().Select(e => (int)System.Math.Round(e.transform.position.x * 2f)));
		}
		Assert.Equal(new[] { -1, 0, 1 }, lanes.OrderBy(lane => lane));
		Car car = Engine.Find<Car>().Single();
		var enemies = Engine.Find<Enemy>().ToList();
		Assert.Equal(4, enemies.Count);
		Assert.All(enemies, e => Assert.True(e.transform.position.z > car.transform.position.z));
		// The other enemies are pushed 1000 units further ahead, so the recycled enemy has to be
		// placed beyond the farthest of them.
		foreach (Enemy other in enemies.Skip(1))
			other.transform.position = new Vector3(0.5f, 0f, 1000f + other.transform.position.z);
		Enemy enemy = enemies[0];
		var models = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 30; i++)
		{
			// Each round puts the enemy 3 units behind the car; one frame later it must sit at
			// least 2.9 units past the farthest enemy, in a lane, with exactly one active model
			// tagged Enemy.
			enemy.transform.position = new Vector3(0f, 0f, car.transform.position.z - 3f);
			Do("wait 0.034");
			Assert.True(enemy.transform.position.z >= enemies.Skip(1).Max(e => e.transform.position.z) + 2.9f);
			Assert.Contains(enemy.transform.position.x, new[] { -0.5f, 0f, 0.5f });
			GameObject model = Player.Model(enemy);
			Assert.Single(enemy.transform.GetComponentsInChildren<Transform>(false), t => t.tag == "Enemy");
			models.Add(model.name);
			// Models carrying CarColor must use a main texture whose name begins with the model
			// name followed by " color".
			if (model.GetComponent<CarColor>())
				Assert.StartsWith(model.name + " color", model.renderer.material.textures["_MainTex"].name);
		}
		// Thirty respawns must produce more than three distinct models.
		Assert.True(models.Count > 3);
		// An enemy 2.5 units ahead in lane 0.5 must switch its turn signal on within a frame, then
		// have it off and be turned after 0.5 s.
		enemy.transform.position = new Vector3(0.5f, 0f, car.transform.position.z + 2.5f);
		Do("wait 0.034");
		Assert.True(enemy.currentTurnSignal.renderer.enabled);
		Do("wait 0.5");
		Assert.False(enemy.currentTurnSignal.renderer.enabled);
		Assert.NotEqual(0f, enemy.transform.eulerAngles.y);
	}

	[Fact]
	public void Score_is_distance_plus_10_for_a_car_passed_in_both_labels()
	{
		Car car = ToDrive();
		Ahead(car, 0.5f, -0.05f);
		Do("wait 0.1");
		// The score is the floor of the car's z plus 10 per passed car; with z at 12.7 the
		// expected text is "22".
		string score = (Mathf.FloorToInt(car.transform.position.z) + 10).ToString();
		Assert.Equal(score, Text("score"));
		Assert.Equal(score, Text("score_shadow"));
		Assert.Equal(score, ScoreTracker.GetScore().ToString());
	}

	[Fact]
	public void Fps_button_in_the_menu_shows_and_hides_the_frame_rate_in_the_drive()
	{
		ToMenu();
		Tap("FPS");
		Tap("Play");
		Do("wait 1.1");
		// With FPS switched on, the label must read 30 after 1.1 s of driving.
		Assert.Equal(30f, float.Parse(Text("fps")), 3);
		Pause();
		Tap("Menu");
		Do("wait 0.1");
		// A second tap switches FPS off, so the drive loads with no fps label at all.
		Tap("FPS");
		Tap("Play");
		Do("wait 1.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.DoesNotContain(Engine.Find<GUIText>(), t => t.gameObject.name == "fps");
	}

	[Fact]
	public void Crash_into_an_enemy_stops_the_car_saves_the_score_and_opens_game_over_after_4_seconds()
	{
		Car car = ToDrive();
		Assert.True(HZInterstitialAd.isAvailable("gameover"));
		// An enemy 0.2 units ahead in the car's own lane causes a crash within one 0.034 s frame.
		Enemy enemy = Ahead(car, 0f, 0.2f);
		Do("wait 0.034");
		Assert.NotNull(enemy.GetComponent<Rigidbody>());
		Assert.False(car.engineSound.isPlaying);
		Assert.Same(car.crashAudio, car.audio.lastOneShot);
		// The score is saved to the "score" pref at the moment of the crash, not when game over
		// opens.
		Assert.Equal(ScoreTracker.GetScore(), PlayerPrefs.GetInt("score"));
		float z = car.transform.position.z;
		// For 3.8 s the car stays still and the drive stays loaded; game over, level 3, loads at
		// the 4 s mark.
		Do("wait 3.8");
		Assert.Equal(z, car.transform.position.z);
		Assert.Equal(2, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void Pause_stops_time_and_its_menu_resumes_mutes_and_returns_to_the_menu()
	{
		Car car = ToDrive();
		Pause();
		Assert.Equal(0f, Time.timeScale);
		Assert.False(car.pauseButton.guiTexture.enabled);
		Assert.Equal(0f, car.engineSound.volume);
		float z = car.transform.position.z;
		Do("wait 1");
		Assert.Equal(z, car.transform.position.z);
		// The sound button in the pause menu mutes the same way as the one in the main menu.
		Tap("sound_on");
		Assert.Equal(1, PlayerPrefs.GetInt("sound_off"));
		Tap("Resume");
		Assert.True(car.pauseButton.guiTexture.enabled);
		Do("wait 0.5");
		Assert.True(car.transform.position.z > z);
		Pause();
		Tap("Menu");
		Assert.Equal(1, Application.loadedLevel);
		// Leaving for the menu must restore normal time, or the menu would stay frozen at time
		// scale 0.
		Assert.Equal(1f, Time.timeScale);
		Tap("Play");
		Do("wait 1.034");
		Pause();
		// Back while paused also returns to the menu.
		Do("back", "wait 0.034");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Game_over_counts_up_a_new_high_score_blinks_it_and_replays()
	{
		ToDrive();
		string output = Output(() => GameOverWith(500));
		Assert.Contains("ad shown: gameover", output);
		Assert.Equal(500, PlayerPrefs.GetInt("high_score"));
		// Halfway through the count-up the label must show between 25 and 100 of the 500.
		Assert.InRange(int.Parse(Text("scoreLabel")), 25, 100);
		bool shown = Engine.Find<GUIText>().Any(t => t.text == "New High Score!");
		Do("wait 0.5");
		// The "New High Score!" sign blinks: its visibility must differ 0.5 s later.
		Assert.NotEqual(shown, Engine.Find<GUIText>().Any(t => t.text == "New High Score!"));
		Do("wait 0.5");
		Assert.Equal("500", Text("scoreLabel"));
		Assert.Equal("500", Text("hScoreLabelShadow"));
		Tap("replay");
		Do("wait 0.9");
		Assert.Equal(3, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void Leaderboard_and_trophy_sign_in_then_each_game_over_reports_score_and_achievements()
	{
		ToDrive();
		GameOverWith(1200);
		var platform = (PlayGamesPlatform)Social.Active;
		// No score is posted before sign-in, so the 1200 is not reported.
		Assert.Empty(platform.scores);
		// Tapping the leaderboard signs in, and later game overs report to the platform.
		Assert.Contains("leaderboard:", Output(() => Tap("leaderboard")));
		Assert.True(platform.authenticated);
		Assert.Contains("achievements:", Output(() => Tap("trophy")));
		Tap("replay");
		Do("wait 1.1");
		GameOverWith(1100);
		Assert.Equal(1100, platform.scores["YOUR_LEADERBOARD_ID"]);
		// 1100 reaches the 250 and 1000 thresholds only, so just those two flags are set.
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, new[] { 250, 1000, 2000, 3000, 10000 }.Select(p => PlayerPrefs.GetInt("points_" + p)));
		Tap("menu");
		Do("wait 1.1");
		Assert.Equal(1, Application.loadedLevel);
	}
}
