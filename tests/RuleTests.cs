// The rules the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static Drive;

public class RuleTests
{
	[Fact]
	public void Cars_cost_0_250_1000_and_3000_points_of_high_score()
	{
		ToMenu(999);
		Inventory inventory = Engine.Find<Inventory>().Single();
		// With a high score of 999, cars priced 0 and 250 are usable and those at 1000 and 3000
		// are not.
		Assert.Equal(new[] { 0, 250, 1000, 3000 }, Enumerable.Range(0, 4).Select(inventory.getPrice));
		Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(inventory.canUseCar));
		PlayerPrefs.SetInt("high_score", 3000);
		// canUseCar must see the new high score without reloading the menu.
		Assert.True(inventory.canUseCar(3));
	}

	[Fact]
	public void Passing_a_car_while_speeding_up_earns_25_and_10_once_the_finger_is_lifted()
	{
		Car car = ToDrive();
		Do("touch 400 100", "wait 0.034");
		Ahead(car, 0.5f, -0.05f);
		Do("wait 0.034", "lift", "wait 0.034");
		// The pass happens while the finger is down, so it adds 25 even though the finger is
		// lifted right after.
		Assert.Equal(Mathf.FloorToInt(car.transform.position.z) + 25, ScoreTracker.GetScore());
		Ahead(car, 0.5f, -0.05f);
		Do("wait 0.034");
		// With the finger up, the next pass adds 10, bringing the bonus to 35.
		Assert.Equal(Mathf.FloorToInt(car.transform.position.z) + 35, ScoreTracker.GetScore());

		// A crash with the finger down, lifted on the game over screen: the replay starts afresh.
		Do("touch 400 100");
		GameOverWith(0);
		Do("lift");
		Tap("replay");
		// This waits in 0.034 s steps until the drive loads instead of assuming a fixed delay.
		while (Application.loadedLevel != 2)
			Do("wait 0.034");
		Assert.Equal(0f, Car.distance);
		car = Engine.Find<Car>().Single();
		Do("wait 0.034");
		Ahead(car, 0.5f, -0.05f);
		Do("wait 0.034");
		// The replay must start at distance 0, with passes back to 10 points.
		Assert.Equal(Mathf.FloorToInt(car.transform.position.z) + 10, ScoreTracker.GetScore());
	}

	[Fact]
	public void A_lower_score_keeps_the_high_score_shown_as_it_is_without_the_sign()
	{
		ToDrive(800);
		GameOverWith(300);
		Do("wait 1");
		Assert.Equal(800, PlayerPrefs.GetInt("high_score"));
		Assert.Equal("800", Text("hScoreLabel"));
		Assert.Equal("300", Text("scoreLabel"));
		// 300 is below 800, so the sign must not appear at any point.
		Assert.DoesNotContain(Engine.Find<GUIText>(), t => t.text == "New High Score!");
	}

	[Fact]
	public void Achievements_are_reported_from_their_threshold_on_and_only_once()
	{
		ToDrive();
		GameOverWith(0);
		// The trophy tap signs in, so the later game overs report achievements.
		Tap("trophy");
		Tap("replay");
		Do("wait 1.1");
		GameOverWith(2000);
		// 2000 sets the flags for 250, 1000 and 2000.
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, new[] { 250, 1000, 2000, 3000, 10000 }.Select(p => PlayerPrefs.GetInt("points_" + p)));
		var platform = (GooglePlayGames.PlayGamesPlatform)Social.Active;
		platform.achievements.Clear();
		Tap("replay");
		Do("wait 1.1");
		GameOverWith(10000);
		// After clearing the record, 10000 must report only the two achievements not already
		// flagged.
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_3000_ID", "YOUR_ACHIEVEMENT_10000_ID" }, platform.achievements.Keys);
	}

	[Fact]
	public void Decoration_changes_every_15_segments_through_tunnels_city_bridge_trees_and_houses()
	{
		Car car = ToDrive();
		string[] cycle = { "tunnel", "city", "bridge", "trees", "house" };
		var seen = new System.Collections.Generic.List<string>();
		// 400 frames at 0.5 units each cover 200 units, or 100 segments of 2 units; at 15 segments
		// per decoration that is over six changes.
		for (int frame = 0; frame < 400; frame++)
		{
			car.transform.localPosition += new Vector3(0f, 0f, 0.5f);
			Do("wait 0.034");
			var parts = Player.Under(car.transform.position.z).GetComponentsInChildren<Renderer>(false);
			Assert.Equal(new[] { "road", "barrier", "barrier", "paint" }, parts.Select(r => r.tag).Where(t => !cycle.Contains(t)));
			string decoration = parts.Single(r => cycle.Contains(r.tag)).tag;
			// Inside a tunnel the road renderer is disabled; under every other decoration it is
			// enabled.
			Assert.Equal(decoration != "tunnel", parts.First(r => r.tag == "road").enabled);
			if (seen.Count == 0 || seen.Last() != decoration)
				seen.Add(decoration);
		}
		Assert.True(seen.Count >= 6);
		// Each decoration must follow the previous one in the cycle, and the modulo wraps house
		// back to tunnel.
		Assert.All(seen.Skip(1).Zip(seen), pair => Assert.Equal(cycle[(System.Array.IndexOf(cycle, pair.Second) + 1) % 5], pair.First));
	}

	[Fact]
	public void Pause_holds_the_crash_countdown_until_resumed()
	{
		Car car = ToDrive();
		Ahead(car, 0f, 0.2f);
		Do("wait 0.034");
		Pause();
		// While paused, even 10 s must not bring game over.
		Do("wait 10");
		Assert.Equal(2, Application.loadedLevel);
		Tap("Resume");
		// After Resume the full countdown still remains: the drive stays loaded at 3.8 s and game
		// over loads by 4 s.
		Do("wait 3.8");
		Assert.Equal(2, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(3, Application.loadedLevel);
	}
}
