/*
 * Sets up the menu scene: it opens the panel chosen by the static DefaultMenu, which other scenes
 * set before loading Menu, shows the saved money and triggers the ad manager's menu actions. It
 * also writes defaults for Music, Sound and LevelsUnlocked when they are missing, and its buttons
 * switch panels or pass on to the ad manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MenuManager : MonoBehaviour {
	public static MenuManager instance;
	public GameObject[] AllMenus;
	public static Menu DefaultMenu;
	public static bool checkAuth;
	public Text MoneyAvail;
	public GameObject MenuSet;
	public GameObject CarSet;

	void Start () {

		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		Time.timeScale=1;
		ShowMenu ((int)DefaultMenu);
		instance = this;
		MoneyAvail.text=PlayerPrefs.GetInt ("TotalMoney").ToString ();
		if (AdManager.instance) {
			AdManager.instance.RunActions (AdManager.PageType.Menu, PlayerPrefs.GetInt ("LevelsUnlocked"), 0);
		}

		if (!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefs.SetFloat("Music", 1);
		}

		if (!PlayerPrefs.HasKey("Sound"))
		{
			PlayerPrefs.SetFloat("Sound", 1);
		}

		if (!PlayerPrefs.HasKey("LevelsUnlocked"))
		{
			PlayerPrefs.SetInt("LevelsUnlocked", 1);
		}

		// This is read after the default is written, so a first run plays at full volume.
		AudioListener.volume=PlayerPrefs.GetFloat ("Music");
	}

	// Update is called once per frame
	void Update () {


	}

	/// <summary>
	/// The menu value indexes AllMenus directly, in Menu enum order; index 0 shows MenuSet and any
	/// other index shows CarSet.
	/// </summary>
	public void ShowMenu(int menu){
		MoneyAvail.text=PlayerPrefs.GetInt ("TotalMoney").ToString ();
		for (int i = 0; i < AllMenus.Length; i++) {
			AllMenus [i].SetActive (false);
		}
		AllMenus [menu].SetActive (true);
		if (menu == 0) {
			MenuSet.SetActive (true);
			CarSet.SetActive (false);
		} else {
			MenuSet.SetActive (false);
			CarSet.SetActive (true);
		}
	}

	public void ShowAchievements()
	{
		AdManager.instance.ShowAchievements ();
	}

	public void ShowLeaderBoard()
	{
		AdManager.instance.ShowLeaderBoards ();
	}


	public void MoreGames(){
		AdManager.instance.ShowMoreGames();
	}
}

public enum Menu
{
	MainMenu,
	LevelSelection
}

public enum RewardType{
	CarUnlock,
	CarUpgrade
}
