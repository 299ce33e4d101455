// The start: does Unity's part for the scripts in src/. It builds each scene's objects in code, as
// the scene files would (there is no art: a blank object where a sprite would be), runs frames on
// game time and turns typed commands into taps and keys; README.md lists the commands.
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Boot registers Build as Engine.build, so when a script calls Application.LoadLevel the engine
/// removes the unkept objects at the end of that frame and calls Build with the scene's name.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		// The optional first argument is the screen size as width x height, such as 720x1280; text
		// without an x or with a non-number throws before the game boots.
		if (args.Length > 0)
		{
			string[] size = args[0].Split('x');
			Screen.width = int.Parse(size[0]);
			Screen.height = int.Parse(size[1]);
		}
		Boot();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Empty entries are dropped, so extra spaces still give the word counts checked below;
			// a name with a space, such as Main Camera, cannot be tapped.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			KeyCode key;
			// Filled by the wait command, which runs round(seconds / Time.deltaTime) frames, so
			// wait 1 is 60 frames at the fixed 1/60 step.
			float seconds;
			if (words.Length == 3 && words[0] == "tap")
				Tap(words[1], words[2]);
			else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key))
			{
				// Engine.Frame clears the pressed keys at its end, so Input.GetKeyDown sees this
				// key in exactly the one frame run here.
				Engine.keys.Add(key);
				Engine.Frame();
			}
			else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out seconds))
				Engine.Run(seconds);
			else if (line.Trim() == "look")
				Look();
			else
				Console.WriteLine("unknown command: " + line);
		}
	}

	// A fresh engine, the services kept across loads, then menuScene and its first frame.
	public static void Boot ()
	{
		Engine.Reset();
		Engine.build = Build;
		// Both service objects are kept, so scene loads leave them in place; each is tagged with
		// its own name.
		UnityEngine.Object.DontDestroyOnLoad(Make("Admob", 0, 0, "Admob").AddComponent<AdmobScript>().gameObject);
		UnityEngine.Object.DontDestroyOnLoad(Make("GooglePlay", 0, 0, "GooglePlay").AddComponent<GooglePlayScript>().gameObject);
		Build("menuScene");
		Engine.Frame();
	}

	// A button press: the message goes to the active object of that name, then a frame runs.
	public static void Tap (string name, string method)
	{
		// Find only matches active objects, the first in creation order, so a hidden object cannot
		// be tapped.
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			Console.WriteLine("no active object " + name);
			return;
		}
		target.SendMessage(method);
		Engine.Frame();
	}

	/// <summary>
	/// Prints each active object in creation order with its world position, adding its scale when
	/// not (1, 1, 1), its text when it has a text mesh and its size when it is a camera.
	/// </summary>
	static void Look ()
	{
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			string line = o.name + " " + o.transform.position;
			Vector3 scale = o.transform.localScale;
			if (scale.x != 1 || scale.y != 1 || scale.z != 1)
				line += " scale " + scale;
			if (o.GetComponent(typeof(tk2dTextMesh)) is tk2dTextMesh text)
				line += " text \"" + text.text + "\"";
			if (o.GetComponent(typeof(Camera)) is Camera camera)
				line += " size " + camera.orthographicSize.ToString("0.##");
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// The parent is set first because the position setter subtracts the parent's world position: x
	/// and y are world coordinates, so Logo at (0, 100) under LogoParent at (0, 0) gets local (0,
	/// 100).
	/// </summary>
	static GameObject Make (string name, float x, float y, string tag = "Untagged", GameObject parent = null)
	{
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.parent = parent == null ? null : parent.transform;
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	static GameObject Box (GameObject o, float width, float height)
	{
		o.AddComponent<Collider>().size = new Vector3(width, height, 1);
		return o;
	}

	static GameObject Hidden (GameObject o)
	{
		// Inactive objects are skipped by Find, the tag searches and the frame loop, so a hidden
		// object acts as a prefab until a copy of it, or the object itself, is activated.
		o.SetActive(false);
		return o;
	}

	static GameObject Effect (string name)
	{
		GameObject o = Make(name, 0, 0);
		o.AddComponent<ParticlesDespawnScript>();
		return Hidden(o);
	}

	/// <summary>
	/// Each scene gets a camera tagged MainCamera of orthographic size 480 with a camreset script;
	/// a name that matches no branch gets only the camera.
	/// </summary>
	public static void Build (string scene)
	{
		Console.WriteLine("scene " + scene);
		GameObject camera = Make("Main Camera", 0, 0, "MainCamera");
		camera.AddComponent<Camera>().orthographicSize = 480;
		camera.AddComponent<camreset>();
		if (scene == "menuScene")
		{
			MenuControllerScript menu = Make("MenuController", 0, 0).AddComponent<MenuControllerScript>();
			menu.gameObject.AddComponent<AudioSource>();
			menu.clickSound = new AudioClip { name = "click" };
			menu.bottomItems = Make("BottomItems", 0, -400);
			PopUpScript popUp = Make("PopUp", 0, 0).AddComponent<PopUpScript>();
			popUp.panel = Hidden(Make("PopUpPanel", 0, 0, "Untagged", popUp.gameObject));
			Make("Logo", 0, 100, "Untagged", Make("LogoParent", 0, 0)).AddComponent<logoScript>().popUpGO = popUp.gameObject;
		}
		else if (scene == "gameScene")
		{
			PoolManager.Pools["MainPool"] = new SpawnPool();
			GameControllerScript game = Make("GameController", 0, 0, "GameController").AddComponent<GameControllerScript>();
			GameObject sounds = Make("SoundController", 0, 0);
			sounds.AddComponent<AudioSource>();
			SoundControllerScript soundController = game.soundController = sounds.AddComponent<SoundControllerScript>();
			soundController.speedUp = new AudioClip { name = "speedUp" };
			soundController.expl = new AudioClip { name = "explosion" };
			soundController.death = new AudioClip { name = "death" };
			soundController.switchLane = new AudioClip { name = "switchLane" };
			game.raceCar = Box(Make("RaceCar", 33, -300), 60, 100);
			RaceCarScript raceCar = game.raceCarScript = game.raceCar.AddComponent<RaceCarScript>();
			raceCar.soundController = soundController;
			raceCar.gameController = game;
			raceCar.explosion = Effect("Explosion");
			// Three segments 255 apart; each lands above the one below it, the lowest above the top one.
			StreetScript[] streets = new StreetScript[3];
			for (int i = 0; i < 3; i++)
			{
				streets[i] = Box(Make("Street" + (i + 1), 0, i * 255), 10, 10).AddComponent<StreetScript>();
			}
			for (int i = 0; i < 3; i++)
			{
				// (i + 2) % 3 is the previous segment with wraparound: Street1 follows Street3,
				// Street2 follows Street1, Street3 follows Street2.
				streets[i].lastStreet = streets[(i + 2) % 3].gameObject;
			}
			game.street1 = streets[0];
			game.street2 = streets[1];
			game.street3 = streets[2];
			game.street1GO = streets[0].transform;
			game.street2GO = streets[1].transform;
			game.street3GO = streets[2].transform;
			// Two wide bars at y -640, below the camera's lower edge at -480, that differ only in
			// tag.
			Box(Make("StreetCollider", 0, -640, "StreetCollider"), 1000, 10);
			Box(Make("EnemyCollider", 0, -640, "EnemyCollider"), 1000, 10);
			game.endCollider = Box(Make("EndCollider", 0, -380), 400, 10);
			game.endCollider.AddComponent<EnemyEndColliderScript>().gameController = game;
			game.scoreText = Make("ScoreText", 0, 420).AddComponent<tk2dTextMesh>();
			game.scoreTextBG = Make("ScoreTextBG", 0, 420).AddComponent<tk2dTextMesh>();
			game.speedBar = Make("SpeedBar", 0, 460);
			game.maxLabel = Hidden(Make("MaxLabel", 0, 380));
			game.gameOver = Hidden(Make("GameOver", 0, 0));
			Make("Score", 0, 0, "score").AddComponent<ScoreScript>();
			game.enemyCars = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject car = Box(Make("EnemyCar" + (i + 1), 0, 0, "EnemyCar"), 60, 100);
				car.AddComponent<EnemyCarScript>();
				Box(Make("EnemyEnd", 0, 0, "EnemyEndCollider", car), 60, 10);
				game.enemyCars[i] = Hidden(car);
			}
			game.scoreLabels = new[] { "+50", "+100", "+200", "+500", "+1000" }.Select(Effect).ToArray();
			// Four lane centres 66 apart at y 560, above the camera's upper edge at 480; the
			// player's x of 33 is one of them.
			game.dropPositions = new[] { -99, -33, 33, 99 }.Select(x => new Vector3(x, 560, 0)).ToArray();
		}
		else if (scene == "scoreScene")
		{
			ScoreScreenScript screen = Make("ScoreScreen", 0, 0).AddComponent<ScoreScreenScript>();
			screen.gameObject.AddComponent<AudioSource>();
			screen.clickSound = new AudioClip { name = "click" };
			screen.newScoreLabel = Make("NewScore", 0, 100).AddComponent<tk2dTextMesh>();
			screen.bestScoreLabel = Make("BestScore", 0, -100).AddComponent<tk2dTextMesh>();
			screen.newLabel = Hidden(Make("New", 0, 0));
		}
	}
}
