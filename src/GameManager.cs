/*
 * Tracks the current level's score and drives the game scene's popups. Pause, win and lose freeze
 * play by setting Time.timeScale to 0, and every scene-loading button sets it back to 1 before
 * loading. Win adds the level score to the saved total in PlayerPrefs, shows one to three stars,
 * and keeps the best star count per level under a key built from levelCurrent. Awake clears the
 * score and enables the audio listener only when the saved sound flag is 1, and Update redraws the
 * score text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
#region Переменные

	[Header("Игровые параметры")]
	public int ScoresOnCurrentLevel;

	[Header("GUI")]
	public GameObject PopupPause;
	public GameObject PopupWin;
	public GameObject PopupLose;
	public GameObject PopupShop;
	public GameObject[] StarsEnabled;
	public GameObject[] StarsDisabled;
	public Text TextScores;

	[Header("Главная камера")]
	public Camera CameraMain;
	public AudioListener CameraAudioListener;

	[Header("Звуки")]
	private float ftimer;
#endregion

#region Буквари
	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}

	// Кнопка РЕСТАРТ
	public void ButtonRestart()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Game");
	}


	// Кнопка ПРОДОЛЖИТЬ
	public void ButtonNextLevel()
	{
		Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent")+1).ToString() + " загружен</b></color>");
		Time.timeScale = 1;
		// levelCurrent only advances while it is below levelMax, so on the last level the same
		// level is reloaded.
		if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax")) PlayerPrefs.SetInt("levelCurrent",PlayerPrefs.GetInt("levelCurrent") + 1);
		Application.LoadLevel("Game");
	}

	public void SoundPlay(string s)
	{
		// Looks the object up by name on every call; the found object must carry an AudioSource.
		GameObject.Find(s).GetComponent<AudioSource>().Play();
	}

	// Кнопка МЕНЮ
	public void ButtonMainMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Menu");
	}

	public void ButtonPause(bool pauseOn)
	{
		if (pauseOn)
		{
			Time.timeScale = 0;
			PopupPause.SetActive(true);
		}
		else
		{
			Time.timeScale = 1;
			PopupPause.SetActive(false);
		}
	}

	public void Win()
	{
		Time.timeScale = 0;

		var stars = 0;

		PlayerPrefs.SetInt("scores",PlayerPrefs.GetInt("scores") + ScoresOnCurrentLevel);

PopupWin.SetActive(true);

		// Score thresholds: 300 or more gives 3 stars, 200 to 299 gives 2, and anything lower,
		// including negative scores, gives 1.
		if (ScoresOnCurrentLevel>=300) stars = 3; else if (ScoresOnCurrentLevel >= 200) stars = 2; else  stars = 1;

		// Both star arrays need at least three entries; the two loops split them at the stars
		// count, e.g. 2 lights entries 0 and 1 and greys out entry 2.
		for (var i=0;i<stars;i++)
		{
			StarsEnabled[i].SetActive(true);
			StarsDisabled[i].SetActive(false);
		}

		for (var i=stars;i<3;i++)
		{
			StarsEnabled[i].SetActive(false);
			StarsDisabled[i].SetActive(true);
		}


		// Keeps the best result: a replay that earns fewer stars leaves the saved value unchanged.
		if (PlayerPrefs.GetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString()) < stars) PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString(),stars);

	}

	public void Lose()
	{
		Time.timeScale = 0;

		PopupLose.SetActive(true);
	}

	#endregion

	#region Встроённые методы
	void Awake()
	{
		ScoresOnCurrentLevel = 0;
		CameraAudioListener.enabled = PlayerPrefs.GetInt("sound") == 1 ? true : false;
	}
	
	void Update()
	{

		// Keys W and L call Win and Lose directly, and P and M change the score by 50.
		if (Input.GetKeyDown (KeyCode.W)) {
			Win();
		}
		if (Input.GetKeyDown (KeyCode.L)) {
			Lose();
		}
		if(Input.GetKeyDown (KeyCode.P)){
			ScoresOnCurrentLevel += 50;
		}
		if(Input.GetKeyDown (KeyCode.M)){
			ScoresOnCurrentLevel -= 50;
		}
		TextScores.text = ScoresOnCurrentLevel.ToString ();
		ftimer += Time.unscaledDeltaTime;
	}
	#endregion
}
