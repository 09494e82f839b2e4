// The game's jobs, through src/'s classes in the scenes that the example's Host builds.
using System;
using System.IO;
using System.Linq;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Debug.Log writes to Console, and the constructor redirects Console here, so the ad and Play
	/// Games messages can be searched in assertions.
	/// </summary>
	StringWriter log = new StringWriter ();

	/// <summary>
	/// xUnit builds a new instance for each test, but PlayerPrefs, AdManager.instance and
	/// MenuManager.DefaultMenu are static, so they are reset here; parallel runs are disabled for
	/// the same shared state.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Console.SetOut (log);
		AdManager.instance = null;
		MenuManager.DefaultMenu = Menu.MainMenu;
	}

	/// <summary>
	/// LoadScene in its default Single mode clears the loaded list and makes this scene active,
	/// then Host.Build and one Host.Frame follow.
	/// </summary>
	static void Open (string scene) {
		SceneManager.LoadScene (scene);
		Host.Build ();
		Host.Frame ();
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Host.Frame ();
	}

	/// <summary>
	/// The completed flag is set before the results object is shown, and one frame runs before the
	/// Results component is read.
	/// </summary>
	static Results CompleteLevel1 () {
		Open ("Level1");
		GameManager.instance.LevelCompleted = true;
		GameManager.instance.ResultsObj.SetActive (true);
		Host.Frame ();
		return GameManager.instance.ResultsObj.GetComponent<Results> ();
	}

	static bool [] Shown (params GameObject [] objects) => objects.Select (o => o.activeSelf).ToArray ();

	// The camera's pitch and yaw about the train, in whole degrees.
	static (int pitch, int yaw) Angles (OrbitCamera camera) {
		// Shake is taken out so only the orbit is measured. For example, an offset of (0, 0, -5)
		// gives pitch 0 and yaw round(180 + 360) % 360 = 180, and the +360 maps the negative
		// angles from Atan2 into 0..359.
		var offset = camera.transform.position - camera.target.position - camera.Shake;
		return ((int)MathF.Round (-MathF.Asin (offset.y / offset.magnitude) * 180 / MathF.PI), (int)MathF.Round (MathF.Atan2 (offset.x, offset.z) * 180 / MathF.PI + 360) % 360);
	}

	[Fact]
	public void LoadingFillsThenActivatesTheLevelOnce () {
		Loading.LevelToLoad = "Level1";
		Open ("Loading");
		var loading = Host.Objects [0];
		var fill = Host.Objects [1].GetComponent<Image> ();
		// Counting starts at 1 for the frame that Open already ran.
		int frames = 1;
		for (; SceneManager.GetActiveScene ().name == "Loading"; frames++)
			Host.Frame ();
		Assert.InRange (frames, 101, 102);
		Assert.Equal (1, fill.fillAmount);
		// A null name means Loading is no longer in the loaded list.
		Assert.Null (SceneManager.GetSceneByName ("Loading").name);
		SceneManager.LoadScene ("Level2", LoadSceneMode.Additive);
		SceneManager.SetActiveScene (SceneManager.GetSceneByName ("Level2"));
		// A leftover Update on the loading object must not take the active scene away from a level
		// that was activated by other means.
		loading.SendMessage ("Update");
		Assert.Equal ("Level2", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void MenuOpensItsPanelKeepsASavedSettingAndAsksForAdsOnlyWithAnAdManager () {
		PlayerPrefs.SetInt ("TotalMoney", 70);
		PlayerPrefs.SetFloat ("Music", 0.25f);
		MenuManager.DefaultMenu = Menu.LevelSelection;
		SceneManager.LoadScene ("Menu");
		Host.Build ();
		// Object 0 is switched off before the first frame, and no ad request appears; the later
		// Open, with nothing switched off, logs one.
		Host.Objects [0].SetActive (false);
		Host.Frame ();
		Assert.DoesNotContain ("Ad for page", log.ToString ());
		Assert.Equal (new [] { false, true }, Shown (MenuManager.instance.AllMenus));
		Assert.Equal ("70", MenuManager.instance.MoneyAvail.text);
		// GetFloat gives 0 for a missing key, so reading 1 for Sound means the menu stored it,
		// while the saved Music value of 0.25 is kept and also becomes the listener volume.
		Assert.Equal (new [] { 0.25f, 1, 0.25f }, new [] { PlayerPrefs.GetFloat ("Music"), PlayerPrefs.GetFloat ("Sound"), AudioListener.volume });
		Open ("Menu");
		Assert.Contains ("Ad for page Menu", log.ToString ());
	}

	[Fact]
	public void ShowMenuOpensOnePanelAndRefreshesCoins () {
		Open ("Menu");
		var menu = MenuManager.instance;
		// The coins change after the menu is open, so ShowMenu must read them again.
		PlayerPrefs.SetInt ("TotalMoney", 30);
		menu.ShowMenu (1);
		Assert.Equal (new [] { false, true, false, true }, Shown (menu.AllMenus [0], menu.AllMenus [1], menu.MenuSet, menu.CarSet));
		Assert.Equal ("30", menu.MoneyAvail.text);
		menu.ShowMenu (0);
		Assert.Equal (new [] { true, false, true, false }, Shown (menu.AllMenus [0], menu.AllMenus [1], menu.MenuSet, menu.CarSet));
	}

	[Fact]
	public void OrbitCameraFollowsTheTrainAndTurnsOnSwipes () {
		Open ("Level1");
		var camera = OrbitCamera.instance;
		// TCKInput keeps the last value, so every following frame sees the same swipe.
		TCKInput.SetAxis ("Touchpad", EAxisType.Horizontal, -0.8f);
		TCKInput.SetAxis ("Touchpad", EAxisType.Vertical, -1);
		Frames (28);
		// Touch is still ignored 29 frames after Start.
		Assert.Equal ((0, 180), Angles (camera));
		Frames (5);
		int yaw = Angles (camera).yaw;
		Host.Frame ();
		camera.distance = 10;
		// Angles subtracts Shake and the distance check below adds it back, so both checks ignore
		// the shake.
		camera.Shake = new Vector3 (0, 1, 0);
		Host.Frame ();
		// A swipe of -0.8 turns 21 degrees a frame at distance 5, twice that at 10.
		Assert.Equal ((-20, yaw - 21 - 42), Angles (camera));
		var toTarget = camera.target.position - camera.transform.position;
		Assert.Equal (10, (toTarget + camera.Shake).magnitude, 3);
		// Turning the forward axis by the camera's rotation and scaling it to the camera's
		// distance lands on the train, so the camera looks straight at it.
		var aim = camera.transform.position + camera.transform.rotation * new Vector3 (0, 0, toTarget.magnitude);
		Assert.Equal (0, (aim - camera.target.position).magnitude, 3);
		// In train selection only the yaw turns, held in -15..65, from the other side.
		camera.TrainSelection = true;
		// A swipe of ±10 is far past either limit in one frame, so the result shows the clamp.
		TCKInput.SetAxis ("Touchpad", EAxisType.Horizontal, -10);
		Host.Frame ();
		Assert.Equal ((0, -15 + 180), Angles (camera));
		TCKInput.SetAxis ("Touchpad", EAxisType.Horizontal, 10);
		Host.Frame ();
		Assert.Equal ((0, 65 + 180), Angles (camera));
	}

	[Fact]
	public void ResetCamReturnsToTheStartAnglesWithASwing () {
		Open ("Level1");
		var camera = OrbitCamera.instance;
		TCKInput.SetAxis ("Touchpad", EAxisType.Horizontal, 0.1f);
		TCKInput.SetAxis ("Touchpad", EAxisType.Vertical, -0.1f);
		// Forty frames of a small swipe move the camera off its start angles before the reset.
		Frames (40);
		camera.ResetCam ();
		Host.Frame ();
		// A nudge of 1 turns 105 * 5 * 0.05 degrees a frame at most; touch is ignored again.
		Assert.Equal (0, Angles (camera).pitch);
		// At most 105 × 5 × 0.05 = 26.25 degrees a frame gives 180 + 26.25, which rounds to 206;
		// the lower end of 181 means the swing has not fully arrived after one frame.
		Assert.InRange (Angles (camera).yaw, 181, 206);
	}

	[Fact]
	public void OnlyTheFinishTriggerFailsTheLevelWithItsDistance () {
		PlayerPrefs.SetInt ("TotalMoney", 20);
		Open ("Menu");
		Open ("Level1");
		var gameManager = GameManager.instance;
		gameManager.LevelCompleted = true;
		// A plain collider has the tag "Untagged", which is not the finish, so the results stay
		// hidden.
		gameManager.Train.gameObject.SendMessage ("OnTriggerEnter", new GameObject ().AddComponent<Collider> ());
		Assert.False (gameManager.ResultsObj.activeSelf);
		while (!gameManager.ResultsObj.activeSelf)
			Host.Frame ();
		// One more frame after the results appear lets their texts be filled.
		Host.Frame ();
		var results = gameManager.ResultsObj.GetComponent<Results> ();
		// GameManager sums the distance the train moved frame by frame, which should come to 40
		// here.
		Assert.Equal (40, gameManager.TotalDistance, 2);
		Assert.Equal (new [] { true, false }, Shown (results.LFPanel, results.LCPanel));
		Assert.Equal ("20", results.LF_TotalCoinsText.text);
		Assert.Equal (gameManager.TotalDistance.ToString (), results.LF_DistanceText.text);
		Assert.Contains ("Ad for page LF", log.ToString ());
	}

	[Fact]
	public void CompletedLevelPaysItsRewardAndUnlocksTheNextOnce () {
		Open ("Menu");
		var results = CompleteLevel1 ();
		Assert.True (results.LCPanel.activeSelf);
		// PlayerPrefs start empty, so a reward of 50 on 0 coins gives a total of 50.
		Assert.Equal ("50", results.LC_RewardText.text);
		Assert.Equal ("50", results.LC_TotalCoinsText.text);
		Assert.Equal (GameManager.instance.TotalDistance.ToString (), results.DistanceText.text);
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelsUnlocked"));
		Assert.Contains ("Ad for page LC", log.ToString ());
		// A second completion pays another 50, making 100, but the unlock count stays at 2.
		CompleteLevel1 ();
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalMoney"));
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelsUnlocked"));
	}

	[Fact]
	public void RewardVideoPaysTheRewardOnceMore () {
		Open ("Menu");
		var results = CompleteLevel1 ();
		// The reward video reports being watched and calls back at once, so the extra 50 is paid
		// before the asserts: 50 + 50 = 100.
		results.WatchVideo ();
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalMoney"));
		Assert.Equal ("100", results.LC_TotalCoinsText.text);
		Assert.Equal ("100", results.LC_RewardText.text);
		Assert.False (results.doublebtn.activeSelf);
	}

	[Fact]
	public void ResultsButtonsLoadTheirScenes () {
		Open ("Level2");
		var results = GameManager.instance.ResultsObj.GetComponent<Results> ();
		results.Retry ();
		Assert.Equal ("Level2", Loading.LevelToLoad);
		Assert.Equal ("Loading", SceneManager.GetActiveScene ().name);
		// After Next, the menu opens on panel 1; after Home, a new Open of Menu shows panel 0, so
		// each button's choice outlasts the scene load.
		results.Next ();
		Host.Frame ();
		Assert.Equal (new [] { false, true }, Shown (MenuManager.instance.AllMenus));
		results.Home ();
		Open ("Menu");
		Assert.Equal (new [] { true, false }, Shown (MenuManager.instance.AllMenus));
	}
}
