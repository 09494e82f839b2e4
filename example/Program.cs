// Plays the engine's part on the stand-ins of stubs/: builds each scene's objects as its saved
// scene holds them, sends the engine's messages each frame and taps what a player would.
using System;
using System.Collections.Generic;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Each simulated frame lasts a tenth of a second, so Frame moves the train 10 * 0.1 = 1 unit along
// z per frame towards the finish at z 40.
Time.deltaTime = 0.1f;
// The next Frame lets this load through and builds the menu's objects, because Build runs whenever
// the active scene's name differs from the one last built.
SceneManager.LoadScene ("Menu");
Host.Frame ();
Host.ShowMenu ();
var menu = MenuManager.instance;
// ShowMenu prints which AllMenus entry is active, so printing after switching to 1 shows the
// switch.
menu.ShowMenu (1);
Host.ShowMenu ();
menu.ShowMenu (0);
menu.ShowAchievements ();
menu.ShowLeaderBoard ();
menu.MoreGames ();
// The menu's level button.
Loading.LevelToLoad = "Level1";
// The wanted level is stored in Loading.LevelToLoad before Loading is entered, and Play then runs
// frames until the active scene is no longer "Loading".
Application.LoadLevel ("Loading");
var results = Host.Play (false);
results.MoreGames ();
results.Retry ();
// Play(true) marks the level complete on its frame 38.
results = Host.Play (true);
results.WatchVideo ();
// Printed again after the reward video so its effect can be set against Play's own printout.
Host.ShowResults ();
results.Next ();
// One Frame lets the load the button asked for finish and runs Start, which ShowMenu relies on for
// MenuManager.instance.
Host.Frame ();
Host.ShowMenu ();
// The level-selection button of the level just unlocked.
Loading.LevelToLoad = "Level2";
Application.LoadLevel ("Loading");
Host.Play (false).Home ();
Host.Frame ();
Host.ShowMenu ();

public static class Host {
	public static List<GameObject> Objects = new List<GameObject> ();
	/// <summary>
	/// Holds every object already sent Start, so each gets it once, on the first frame it is
	/// active.
	/// </summary>
	static HashSet<GameObject> started = new HashSet<GameObject> ();
	static string scene;
	static GameObject train;
	/// <summary>
	/// Cleared after the trigger is sent so OnTriggerEnter fires once per level.
	/// </summary>
	static Collider finish;

	static GameObject Make (bool active = true) {
		var go = new GameObject ();
		go.SetActive (active);
		Objects.Add (go);
		return go;
	}

	static Text Label () => Make ().AddComponent<Text> ();

	public static void Build () {
		scene = SceneManager.GetActiveScene ().name;
		Console.WriteLine ("Scene " + scene);
		// The old scene's objects drop out here, and train stays null outside a level so Frame
		// moves nothing.
		Objects.Clear ();
		train = null;
		if (scene == "Menu") {
			Make ().AddComponent<AdManager> ();
			var menu = Make ().AddComponent<MenuManager> ();
			menu.AllMenus = new [] { Make (), Make () };
			menu.MenuSet = Make ();
			menu.CarSet = Make ();
			menu.MoneyAvail = Label ();
		} else if (scene == "Loading") {
			Make ().AddComponent<Loading> ().FillImage = Make ().AddComponent<Image> ();
		} else {
			train = Make ();
			train.AddComponent<TrainEngine> ();
			finish = Make ().AddComponent<Collider> ();
			finish.gameObject.tag = "FinishTrigger";
			finish.transform.position = new Vector3 (0, 0, 40);
			var camera = Make ();
			camera.transform.localEulerAngles = new Vector3 (0, 180);
			camera.AddComponent<OrbitCamera> ().target = train.transform;
			var gameManager = Make ().AddComponent<GameManager> ();
			// The level number is the scene name after its first five characters: "Level2" gives
			// 2.
			gameManager.SelLevel = int.Parse (scene.Substring (5));
			gameManager.Train = train.transform;
			gameManager.ResultsObj = Make (false);
			var results = gameManager.ResultsObj.AddComponent<Results> ();
			results.LCPanel = Make (false);
			results.LFPanel = Make (false);
			results.LC_RewardText = Label ();
			results.LC_TotalCoinsText = Label ();
			results.DistanceText = Label ();
			results.LF_TotalCoinsText = Label ();
			results.LF_DistanceText = Label ();
			results.doublebtn = Make ();
			results.RewardMoney = new [] { 50, 100, 150 };
		}
	}

	static void Send (string message) {
		// Loops over a copy so the list can change while handlers run.
		foreach (var go in Objects.ToArray ())
			if (go.activeSelf)
				go.SendMessage (message);
	}

	// One frame: the loads let through ended, the scene built when it became the active one, Start
	// for objects newly active, the train moved as physics would and its trigger entered, then Update
	// and LateUpdate.
	public static void Frame () {
		SceneManager.Update ();
		if (SceneManager.GetActiveScene ().name != scene)
			Build ();
		foreach (var go in Objects.ToArray ())
			if (go.activeSelf && started.Add (go))
				go.SendMessage ("Start");
		// Runs after the Start loop because GameManager.instance is only set in Start; the train
		// stops once results show.
		if (train && !GameManager.instance.ResultsObj.activeSelf) {
			train.transform.position += new Vector3 (0, 0, 10 * Time.deltaTime);
			if (finish && train.transform.position.z >= finish.transform.position.z) {
				train.SendMessage ("OnTriggerEnter", finish);
				finish = null;
			}
		}
		Send ("Update");
		Send ("LateUpdate");
	}

	// The loading screen, then the level until its results show. No code here completes a level,
	// so a completed round is marked on the GameManager by the host.
	public static Results Play (bool complete) {
		for (int frame = 1; SceneManager.GetActiveScene ().name == "Loading"; frame++) {
			Frame ();
			if (frame % 5 == 0)
				Console.WriteLine ("Loading bar " + Objects [1].GetComponent<Image> ().fillAmount.ToString ("P0"));
		}
		// The frame == 1 condition forces one Frame first, since until the new level's GameManager
		// starts, instance still refers to the last level's, whose results are already showing.
		for (int frame = 1; frame == 1 || !GameManager.instance.ResultsObj.activeSelf; frame++) {
			Frame ();
			var camera = OrbitCamera.instance;
			camera.TrainSelection = frame == 33;
			if (frame == 35)
				camera.ResetCam ();
			if (frame == 25) {
				// TCKInput keeps these values, so every later frame reads the same swipe.
				TCKInput.SetAxis ("Touchpad", EAxisType.Horizontal, 0.1f);
				TCKInput.SetAxis ("Touchpad", EAxisType.Vertical, -0.2f);
			}
			if (frame % 10 == 0 || frame == 33 || frame == 34 || frame == 36)
				Console.WriteLine ("Camera " + camera.transform.position + ", train " + train.transform.position);
			if (complete && frame == 38) {
				GameManager.instance.LevelCompleted = true;
				GameManager.instance.ResultsObj.SetActive (true);
			}
		}
		// Results were only just made active, so this frame gives them Start and Update before
		// they are read.
		Frame ();
		ShowResults ();
		return GameManager.instance.ResultsObj.GetComponent<Results> ();
	}

	public static void ShowMenu () {
		var menu = MenuManager.instance;
		Console.WriteLine ($"Menu panel {(Menu)Array.FindIndex (menu.AllMenus, m => m.activeSelf)} with {(menu.MenuSet.activeSelf ? "MenuSet" : "CarSet")}, coins {menu.MoneyAvail.text}");
	}

	public static void ShowResults () {
		var r = GameManager.instance.ResultsObj.GetComponent<Results> ();
		// Which panel is active decides whether the complete or the failed texts are printed.
		if (r.LCPanel.activeSelf)
			Console.WriteLine ($"Level complete: reward {r.LC_RewardText.text}, coins {r.LC_TotalCoinsText.text}, distance {r.DistanceText.text}, double button shown {r.doublebtn.activeSelf}, levels unlocked {PlayerPrefs.GetInt ("LevelsUnlocked")}");
		else
			Console.WriteLine ($"Level failed: coins {r.LF_TotalCoinsText.text}, distance {r.LF_DistanceText.text}");
	}
}
