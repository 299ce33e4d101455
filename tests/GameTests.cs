/*
 * Checks the scripts in src/ end to end through the stub engine: each test drives the game with
 * the same taps, keys and frame runs as the console start, then reads printed lines, positions,
 * texts and saved values. The constructor boots a fresh menu and captures the console into output,
 * which Said counts line by line. At the fixed 1/60 second step a run of s seconds is round(s *
 * 60) frames, so paired waits such as 1.9 then 0.2 seconds bracket the moment an event is
 * expected.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

// Each test starts the game as the start does, on a 1080x1920 screen, with no saved values.
public class GameTests
{
	StringWriter output = new StringWriter();

	/// <summary>
	/// Screen size and prefs.txt are static and shared, so they are reset here; Run(0.1f) is 6
	/// frames.
	/// </summary>
	public GameTests ()
	{
		Screen.width = 1080;
		Screen.height = 1920;
		File.Delete("prefs.txt");
		Console.SetOut(output);
		Program.Boot();
		Engine.Run(0.1f);
	}

	int Said (string line)
	{
		return output.ToString().Split('\n').Count(l => l.Trim() == line);
	}

	static GameObject Find (string name)
	{
		return GameObject.Find(name);
	}

	static T Get<T> (GameObject o) where T : Component
	{
		return (T)o.GetComponent(typeof(T));
	}

	static Transform Spawn (GameObject prefab, float x, float y)
	{
		return PoolManager.Pools["MainPool"].Spawn(prefab.transform, new Vector3(x, y, 0), Quaternion.identity);
	}

	// The game scene as the menu's Start button loads it, started; the player's car can be parked out
	// of traffic.
	static GameControllerScript Game (bool parkCar = true)
	{
		// The tap's frame ends with the load, so gameScene is built but none of its scripts has
		// started; parking the car before the next frame keeps its scripts and collider out of
		// every frame.
		Program.Tap("MenuController", "StartGame");
		Find("RaceCar").SetActive(!parkCar);
		Engine.Frame();
		return Get<GameControllerScript>(Find("GameController"));
	}

	static void ScoreScene (int score)
	{
		// Boot clears everything, then 3 frames (0.05 s) run in gameScene before the score object
		// gets its value and scoreScene loads, and 3 more for the score screen.
		Program.Boot();
		Application.LoadLevel("gameScene");
		Engine.Run(0.05f);
		Get<ScoreScript>(GameObject.FindGameObjectWithTag("score")).score = score;
		Application.LoadLevel("scoreScene");
		Engine.Run(0.05f);
	}

	static string Text (string name)
	{
		return Get<tk2dTextMesh>(Find(name)).text;
	}

	[Fact]
	public void MenuOpensWithTheBannerAndBottomItemsOnTheBottomEdge ()
	{
		Assert.Equal(1, Said("Admob ShowBanner"));
		Assert.Equal(1, Said("Admob LoadInterstitial"));
		Transform items = Find("BottomItems").transform;
		// -480 is the camera's lower edge at size 480; after being moved the items are back there
		// within a second.
		Assert.Equal("(0, -480, -90)", items.position.ToString());
		items.position = new Vector3(0, 0, 0);
		Engine.Run(1);
		Assert.Equal("(0, -480, -90)", items.position.ToString());
	}

	[Fact]
	public void CameraFitsTheScreenFiveTimes ()
	{
		Screen.height = 2160;
		Program.Boot();
		Engine.Run(0.1f);
		// The camera size follows the screen height, 540 for 2160 and 480 for 1920, but after five
		// more seconds a change of height no longer moves it.
		Assert.Equal(540, Camera.main.orthographicSize, 3);
		Screen.height = 1920;
		Engine.Run(1);
		Assert.Equal(480, Camera.main.orthographicSize, 3);
		Engine.Run(4);
		Screen.height = 2160;
		Engine.Run(2);
		Assert.Equal(480, Camera.main.orthographicSize, 3);
	}

	[Fact]
	public void LogoStartsThePopUpAndItsParentGoesNextFrame ()
	{
		Find("Logo").SendMessage("ActivateOtherGO");
		Assert.NotNull(Find("PopUpPanel"));
		Assert.NotNull(Find("LogoParent"));
		Engine.Frame();
		// Destroy waits for the end of the frame, so LogoParent is still found right after the
		// message and gone one frame later.
		Assert.Null(Find("LogoParent"));
		Assert.DoesNotContain("no receiver", output.ToString());
	}

	[Fact]
	public void StartGameLoadsTheGameAndTheMenuGoesASecondLater ()
	{
		Program.Tap("MenuController", "StartGame");
		Assert.Equal(1, Said("Admob HideBanner"));
		Assert.Equal(1, Said("Admob CounterUp"));
		Assert.Equal(1, Said("sound click"));
		Assert.NotNull(Find("GameController"));
		Assert.NotNull(Find("MenuController"));
		Engine.Run(1);
		Assert.Null(Find("MenuController"));
	}

	[Fact]
	public void LinksOpenTheirUrlsWithAClick ()
	{
		Program.Tap("MenuController", "MoreBtn");
		Program.Tap("MenuController", "Facebook");
		Program.Tap("MenuController", "RateBtn");
		Assert.Contains("open URL market://search?q=", output.ToString());
		Assert.Contains("open URL https://www.facebook.com/", output.ToString());
		Assert.Contains("open URL market://details?id=", output.ToString());
		Assert.Equal(3, Said("sound click"));
	}

	[Fact]
	public void GooglePlayButtonsAskTheService ()
	{
		Program.Tap("MenuController", "Leaderboard");
		Program.Tap("MenuController", "Achievements");
		Assert.Equal(1, Said("GooglePlay ShowLeaderBoard"));
		Assert.Equal(1, Said("GooglePlay LoadAchievements"));
		Assert.Equal(2, Said("sound click"));
	}

	[Fact]
	public void EscapeShowsTheExitScreenAndQuitWaitsASecond ()
	{
		Engine.keys.Add(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(300, Camera.main.transform.position.x);
		Assert.Equal(1, Said("sound click"));
		Program.Tap("MenuController", "BackFromExit");
		Assert.Equal(0, Camera.main.transform.position.x);
		Program.Tap("MenuController", "QuitAPP");
		Assert.Equal(1, Said("Admob ShowInterstitial"));
		// 54 frames are not yet a second and 66 are past it, so the quit must land between them.
		Engine.Run(0.9f);
		Assert.False(Engine.quit);
		Engine.Run(0.2f);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void GameHidesTheBannerThreeTimesThreeSecondsApart ()
	{
		Game();
		// The first HideBanner comes from the menu's StartGame tap; the game adds one near 3 s and
		// two more by 13.1 s.
		Engine.Run(2.9f);
		Assert.Equal(1, Said("Admob HideBanner"));
		Engine.Run(0.2f);
		Assert.Equal(2, Said("Admob HideBanner"));
		Engine.Run(10);
		Assert.Equal(4, Said("Admob HideBanner"));
	}

	[Fact]
	public void StreetsScrollAndLoopWithoutEnd ()
	{
		GameControllerScript game = Game();
		float y = game.street1GO.position.y;
		Engine.Frame();
		Assert.Equal(y - 80f / 60, game.street1GO.position.y, 3);
		Engine.Run(30);
		float[] ys = new[] { game.street1GO, game.street2GO, game.street3GO }.Select(t => t.position.y).OrderBy(v => v).ToArray();
		Assert.Equal(255, ys[1] - ys[0], 2);
		Assert.Equal(255, ys[2] - ys[1], 2);
		Assert.True(ys[0] > -640);
	}

	[Fact]
	public void CarGlidesBetweenLanesWithTheSwitchSound ()
	{
		Transform car = Game(false).raceCar.transform;
		Program.Tap("RaceCar", "MoveLeft");
		Assert.Equal(1, Said("sound switchLane"));
		Engine.Run(1.1f);
		Assert.Equal(-33, car.position.x);
		Program.Tap("RaceCar", "MoveRight");
		Engine.Run(1.1f);
		Assert.Equal(33, car.position.x);
		Assert.Equal(2, Said("sound switchLane"));
	}

	[Fact]
	public void TrafficFallsFromThePoolAndGoesBack ()
	{
		GameControllerScript game = Game();
		game.enemySpeed = 200;
		game.dropTime = 100;
		Program.Tap("GameController", "StartGame");
		GameObject car = Assert.Single(GameObject.FindGameObjectsWithTag("EnemyCar"));
		Assert.Equal(200, Get<EnemyCarScript>(car).speed);
		float y = car.transform.position.y;
		Engine.Frame();
		Assert.Equal(y - 200f / 60, car.transform.position.y, 3);
		Engine.Run(6);
		Assert.False(car.activeSelf);
	}

	[Fact]
	public void DropsGrowWithTheLevelInDistinctLanes ()
	{
		GameControllerScript game = Game();
		// Pairs of level and cars per drop: level 1 drops 1, 2 drops 2, 4 drops 2 and 5 drops 3,
		// each in its own lane; ten tries per level cover the random choice of lanes.
		foreach (int[] band in new[] { new[] { 1, 1 }, new[] { 2, 2 }, new[] { 4, 2 }, new[] { 5, 3 } })
		{
			game.level = band[0];
			for (int drop = 0; drop < 10; drop++)
			{
				foreach (GameObject car in GameObject.FindGameObjectsWithTag("EnemyCar"))
				{
					PoolManager.Pools["MainPool"].Despawn(car.transform);
				}
				// MoveNext runs DropCars only to its first yield, which is one drop, after the
				// cars left from the last try went back to the pool.
				game.DropCars().MoveNext();
				float[] lanes = GameObject.FindGameObjectsWithTag("EnemyCar").Select(c => c.transform.position.x).ToArray();
				Assert.Equal(band[1], lanes.Length);
				Assert.Equal(band[1], lanes.Distinct().Count());
			}
		}
	}

	[Fact]
	public void PassingCarScoresAndShowsItsLabel ()
	{
		GameControllerScript game = Game();
		// In lane -99, away from the parked car, the enemy drifts down into EndCollider at -380
		// within a second and scores level 0's 50 points.
		Spawn(game.enemyCars[0], -99, -300);
		Engine.Run(1);
		Assert.Equal(50, game.score);
		Assert.Equal("50", game.scoreText.text);
		Assert.Equal("50", game.scoreTextBG.text);
		Assert.Equal(1, game.enemyKillCount);
		Assert.Equal("(-99, -80, -10)", Find("+50(Clone)").transform.position.ToString());
	}

	[Fact]
	public void PointsAndLabelFollowTheLevel ()
	{
		GameControllerScript game = Game();
		// Levels 0 to 4 give 50 to 1000 points and higher levels stay at 1000; each label spawns
		// at the x given to ScoreUp.
		int[] points = { 50, 100, 200, 500, 1000, 1000, 1000 };
		for (int level = 0; level < 7; level++)
		{
			game.level = level;
			int before = game.score;
			game.ScoreUp(level * 10);
			Assert.Equal(points[level], game.score - before);
			Assert.Contains(Engine.objects, o => o.activeSelf && o.name == "+" + points[level] + "(Clone)" && o.transform.position.x == level * 10);
		}
	}

	[Fact]
	public void SpeedBarEmptiesIntoALevelUp ()
	{
		GameControllerScript game = Game();
		game.dropTime = 100;
		Program.Tap("GameController", "StartGame");
		Assert.Equal(27 - 0.35f, game.speedBar.transform.localScale.x, 3);
		GameObject car = Assert.Single(GameObject.FindGameObjectsWithTag("EnemyCar"));
		// The first level up falls between 7.6 s and 7.8 s; with it come the speedUp sound,
		// switchTime 0.975, streets at 95 instead of 80, and enemies at 106, including the car
		// already on the road.
		Engine.Run(7.6f);
		Assert.Equal(0, game.level);
		Engine.Run(0.2f);
		Assert.Equal(1, game.level);
		Assert.Equal(1, Said("sound speedUp"));
		Assert.Equal(0.975f, game.raceCarScript.switchTime, 3);
		Assert.Equal(95, game.streetSpeed);
		Assert.Equal(106, game.enemySpeed);
		Assert.Equal(106, Get<EnemyCarScript>(car).speed);
	}

	[Fact]
	public void SpeedUpStopsAtLevelSevenWithTheMaxLabel ()
	{
		GameControllerScript game = Game();
		game.level = 6;
		game.speedBarLength = 0.3f;
		Program.Tap("GameController", "StartGame");
		Assert.Null(Find("MaxLabel"));
		Engine.Run(0.2f);
		Assert.NotNull(Find("MaxLabel"));
		Engine.Run(10);
		Assert.Equal(7, game.level);
	}

	[Fact]
	public void CrashEndsTheRunAndCarriesTheScore ()
	{
		GameControllerScript game = Game(false);
		game.score = 300;
		game.enemyKillCount = 3;
		// At (33, -250) the enemy's centre is 0 from the car's in x and 50 in y, and 2 * 50 = 100
		// is below 100 + 100, so they overlap on the first frame: both go, two explosions appear
		// at z -5, EndCollider is turned off and the 3 overtakes are saved.
		Transform enemy = Spawn(game.enemyCars[0], 33, -250);
		Engine.Frame();
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(1, Said("sound explosion"));
		Assert.Null(Find("RaceCar"));
		Assert.Equal(new[] { -5f, -5f }, Engine.objects.Where(o => o.activeSelf && o.name == "Explosion(Clone)").Select(o => o.transform.position.z));
		Assert.False(game.endCollider.activeSelf);
		Assert.Equal(3, CryptoPlayerPrefs.GetInt("enemyKillCount", 0));
		Engine.Run(0.5f);
		Assert.NotNull(Find("GameOver"));
		// GameOver shows within 0.5 s, and the score goes to Google Play between 1.9 s and 2.1 s
		// after the crash.
		Engine.Run(1.4f);
		Assert.Equal(0, Said("GooglePlay SubmitScore 300"));
		Engine.Run(0.2f);
		Assert.Equal(1, Said("GooglePlay SubmitScore 300"));
		Assert.Equal("300", Text("NewScore"));
	}

	[Fact]
	public void OvertakeAchievementsAreReportedOnceEverPastTheirCount ()
	{
		GameControllerScript game = Game();
		// A saved 100 with no new overtakes reports nothing, so a count must pass the mark, not
		// meet it; adding 9901 twice gives 10001, then 19902, with each mark up to 10000 reported
		// once.
		CryptoPlayerPrefs.SetInt("enemyKillCount", 100);
		game.SaveTakeOverCount();
		Assert.Equal(0, Said("GooglePlay ReportAchievement overtake_100"));
		game.enemyKillCount = 9901;
		game.SaveTakeOverCount();
		game.SaveTakeOverCount();
		foreach (int count in new[] { 100, 500, 1000, 3000, 10000 })
		{
			Assert.Equal(1, Said("GooglePlay ReportAchievement overtake_" + count));
		}
		Assert.Equal(19902, CryptoPlayerPrefs.GetInt("enemyKillCount", 0));
	}

	[Fact]
	public void EffectsGoBackToThePool ()
	{
		GameControllerScript game = Game();
		Transform label = Spawn(game.scoreLabels[0], 0, 0);
		// Score labels go back to the pool between 1.9 s and 2.1 s; an explosion marked
		// despawnedByAnim stays until it is sent Despawn.
		Engine.Run(1.9f);
		Assert.True(label.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.False(label.gameObject.activeSelf);
		Get<ParticlesDespawnScript>(game.raceCarScript.explosion).despawnedByAnim = true;
		Transform explosion = Spawn(game.raceCarScript.explosion, 0, 0);
		Engine.Run(3);
		Assert.True(explosion.gameObject.activeSelf);
		explosion.SendMessage("Despawn");
		Assert.False(explosion.gameObject.activeSelf);
	}

	[Fact]
	public void ScoreScreenShowsTheScoreAndKeepsTheBest ()
	{
		// The first score, 300, is the best and shows New; 200 keeps 300 as best and hides New;
		// 300 again shows New, so matching the best counts as new.
		ScoreScene(300);
		Assert.Equal("300", Text("NewScore"));
		Assert.Equal("300", Text("BestScore"));
		Assert.NotNull(Find("New"));
		Assert.Equal(1, Said("GooglePlay SendScore 300"));
		Assert.Null(GameObject.FindGameObjectWithTag("score"));
		ScoreScene(200);
		Assert.Equal("300", Text("BestScore"));
		Assert.Null(Find("New"));
		ScoreScene(300);
		Assert.NotNull(Find("New"));
	}

	[Fact]
	public void MenuSceneGoesBackToTheMenu ()
	{
		ScoreScene(100);
		// Going back sends the interstitial messages and a click, builds the menu at once, and the
		// score screen is gone within a second.
		Program.Tap("ScoreScreen", "MenuScene");
		Assert.Equal(1, Said("Admob FirstInterstitial"));
		Assert.Equal(1, Said("Admob ShowInterstitialCounter"));
		Assert.Equal(1, Said("sound click"));
		Assert.NotNull(Find("MenuController"));
		Engine.Run(1);
		Assert.Null(Find("ScoreScreen"));
	}
}
