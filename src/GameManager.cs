using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager instance;
	public int SelLevel;
	public bool LevelCompleted;
	public float TotalDistance;
	public Transform Train;
	public GameObject ResultsObj;
	Vector3 LastPos;

	void Start () {
		instance = this;
		LastPos = Train.position;
	}

	void Update () {
		// The distance grows by what the train covered since the last frame.
		TotalDistance += (Train.position - LastPos).magnitude;
		LastPos = Train.position;
	}

	public void LevelFail () {
		LevelCompleted = false;
		ResultsObj.SetActive (true);
	}
}
