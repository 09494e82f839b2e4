/*
 * Shows a loading screen whose fill bar advances on a timer while the scene named by the static
 * LevelToLoad loads in the background with activation held back. Once the bar is full, activation
 * is allowed, and when loading ends that scene becomes active and the Loading scene is unloaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Loading : MonoBehaviour {
	public static string LevelToLoad = "Game";
	float DummyStatus;
	public Image FillImage;
	bool loading;
	public AsyncOperation AsyncLoader;
	public GameObject LoadingSet;
	bool Loaded;
	void Start(){

		AsyncLoader = SceneManager.LoadSceneAsync (LevelToLoad);
		AsyncLoader.allowSceneActivation=false;

	}
	private void Update()
	{
		
		// The fill follows time, not load progress: at 0.5 per second the bar reaches 1 after
		// about two seconds.
		DummyStatus += Time.deltaTime*0.5f;
		FillImage.fillAmount = DummyStatus;
		if(DummyStatus >= 1 && !Loaded)
		{
		DummyStatus = 1;
		ActivateScene();
			Loaded = AsyncLoader.isDone;
		}
	}
		
		
	void StartLoading()
	{
		
		Debug.Log ("LevelToLoad "+LevelToLoad);
		SceneManager.LoadScene(LevelToLoad, LoadSceneMode.Additive);
		Debug.Log ("Loading complete");
	}

	void ActivateScene ()
	{
		AsyncLoader.allowSceneActivation = true;
		if (!AsyncLoader.isDone) return;
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(LevelToLoad));
		Debug.Log ("Scene"+SceneManager.GetActiveScene().name);
		SceneManager.UnloadScene("Loading");
	}

	IEnumerator Load ()
	{
		
			AsyncLoader = SceneManager.LoadSceneAsync (LevelToLoad);
			DummyStatus = AsyncLoader.progress;
			if(DummyStatus >0.9f)
			{
				DummyStatus = 1;
			}
		Debug.Log("DummyStatus"+AsyncLoader.progress);
			FillImage.fillAmount = DummyStatus;
			while (!AsyncLoader.isDone) {
				yield return null;
			}
		}
}
