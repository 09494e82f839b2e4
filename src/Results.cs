/*
 * Runs the end-of-level results screen from GameManager's outcome. On completion it adds the
 * level's RewardMoney entry to the saved TotalMoney, fills the completion panel, and unlocks the
 * next level when the one played was the highest unlocked. On failure it only fills the fail
 * panel. Both paths call their ad page a tenth of a second later, and the buttons lead to Loading,
 * Menu or a rewarded video that pays the reward again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Results : MonoBehaviour {

	public Text PlayerName;
	public GameObject LCPanel;
	public GameObject LFPanel;
	public int[] RewardMoney;
	public Text LC_RewardText;
	public Text LC_LevelXpText;
	public Text LC_TotalCoinsText;
	public Text DistanceText;
	public Text LF_RewardText;
	public Text LF_TotalCoinsText;
	public Text LF_DistanceText;
	public GameObject XPText;
    public GameObject doublebtn;

    public void WatchVideo()
    {
        Debug.Log("---- MenuWatchVideo Click");
        AdManager.instance.ShowRewardVideoWithCallback((result) => {
            if (result)
            {
                doublebtn.SetActive(false);
                // The video pays the level's reward a second time, so the shown reward doubles: a
                // listed 100 gives 200 in total.
                PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + RewardMoney[GameManager.instance.SelLevel-1]); 
                LC_TotalCoinsText.text = PlayerPrefs.GetInt("TotalMoney").ToString();
                LC_RewardText.text = ((RewardMoney[GameManager.instance.SelLevel - 1]) * 2).ToString();
            }
        });
    }

    private void showAdLC()
    {
        if (AdManager.instance)
        {
            AdManager.instance.RunActions(AdManager.PageType.LC, GameManager.instance.SelLevel, 0);
        }
    }

    private void showAdLF()
    {
        if (AdManager.instance)
        {
            AdManager.instance.RunActions(AdManager.PageType.LF, PlayerPrefs.GetInt("LevelsUnlocked"), 0);
        }
    }

    public void Share(){
	}

	public void UnlockCars(){
	}

	public void UnlockLevels(){
	}

	public void videoforCoins(){
	}

	void Start(){
		if (GameManager.instance.LevelCompleted) {
            Invoke("showAdLC", 0.1f);
            Debug.Log ("LevelCompleted");
			LCPanel.SetActive (true);
			Debug.Log ("TotalMoney"+PlayerPrefs.GetInt ("TotalMoney"));
			// SelLevel counts from 1, so level 3 pays RewardMoney[2].
			PlayerPrefs.SetInt("TotalMoney",PlayerPrefs.GetInt ("TotalMoney")+RewardMoney[GameManager.instance.SelLevel - 1]);
			LC_TotalCoinsText.text=PlayerPrefs.GetInt ("TotalMoney").ToString ();
			DistanceText.text=GameManager.instance.TotalDistance.ToString();
			LC_RewardText.text=RewardMoney[GameManager.instance.SelLevel - 1].ToString();
			// Only clearing the highest unlocked level opens the next one: with LevelsUnlocked at
			// 4, clearing level 4 sets 5, while replaying level 2 changes nothing.
			if (GameManager.instance.SelLevel == PlayerPrefs.GetInt ("LevelsUnlocked")) {
				PlayerPrefs.SetInt ("LevelsUnlocked", GameManager.instance.SelLevel + 1);
			}
		} else {
            Invoke("showAdLF", 0.1f);
            LF_TotalCoinsText.text=PlayerPrefs.GetInt ("TotalMoney").ToString ();
			LF_DistanceText.text=GameManager.instance.TotalDistance.ToString();
			LFPanel.SetActive (true);
		}
	}

	public void Retry(){
		// Loading reads this static name when its scene starts, so it has to be set before that
		// scene loads.
		Loading.LevelToLoad="Level"+GameManager.instance.SelLevel;
		Application.LoadLevel ("Loading");
	}
	public void Next(){
		MenuManager.DefaultMenu=Menu.LevelSelection;
		Application.LoadLevel ("Menu");
	}
	public void Home(){
		MenuManager.DefaultMenu=Menu.MainMenu;
		Application.LoadLevel ("Menu");
	}
	public void MoreGames(){
		AdManager.instance.ShowMoreGames();
	}
}
