/*
 * Main-menu controller. On Awake it seeds PlayerPrefs with defaults, unlocks the level after any
 * level that has a positive star count, clones the template level button once for each further
 * level, shows stars on each button, and applies the saved sound flag to the camera's listener.
 * The start button loads the "Game" scene directly when there is only one level; otherwise it
 * opens the level picker. Either route stores the chosen level in "levelCurrent" before loading.
 * The sound toggle flips the "sound" key between 0 and 1 and swaps the button sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
	[Header("GUI")]
	public GameObject PopupMainMenu;
	public GameObject PopupLevels;
	public GameObject PopupOptions;
	public GameObject TextLoading;
	public GameObject TextLoadingLevel;

	[Header("Кнопка Звук Вкл/Выкл")]
	public Image ImageSoundButton;
	public Sprite SoundEnabled;
	public Sprite SoundDisabled;

	[Header("Кнопки выбора уровня")]
	public GameObject PanelLevels;
	public GameObject LevelButton;
	public LevelButton[] LevelButtons;

	[Header("Главная камера")]
	public Camera CameraMain;
	public AudioListener CameraAudioListener;

	[Header("Звуки")]
	private float ftimer=0;
	[Header("Игровые параметры")]
	public int LevelMax=6;

	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}

	public void btnQuit()
	{
		Application.Quit();
	}

	public void btnStart()
	{
		// Resets timeScale to 1 so the loaded scene does not start frozen if the time scale was
		// left at 0.
		Time.timeScale = 1;

		// PlayerPrefsLoad overwrites "levelMax" with LevelMax, so the level picker is skipped only
		// when the inspector value is 1.
		if (PlayerPrefs.GetInt("levelMax") == 1)
		{
			PlayerPrefs.SetInt("levelCurrent", 1);
			TextLoading.SetActive(true);
			Application.LoadLevel("Game");
		}
		else
		{
			PopupMainMenu.SetActive(false);
			PopupLevels.SetActive(true);
		}
	}

	public void btnLevel(int n)
	{
		Debug.Log("<color=yellow><b>Уровень "+n+" загружен</b></color>");
		Time.timeScale = 1;
		PlayerPrefs.SetInt("levelCurrent", n);
        TextLoadingLevel.SetActive(true);
        Application.LoadLevel("Game");
	}
		
	public void PlayerPrefsLoad()
	{
		// This is written every time, so the inspector value replaces any stored one on each
		// launch.
		PlayerPrefs.SetInt("levelMax", LevelMax); //максимальный уровень

		if (PlayerPrefs.HasKey("sound") == false)
			PlayerPrefs.SetInt("sound", 1); // вкл/выкл звук

		if (PlayerPrefs.HasKey("scores") == false)
			PlayerPrefs.SetInt("scores", 0);

		if (PlayerPrefs.HasKey("levelCurrent") == false)
			PlayerPrefs.SetInt("levelCurrent", 0);

		// Seeding level 1 with 0 before the loop means the loop's -1 default never applies to the
		// first level.
		if (PlayerPrefs.HasKey("levelStars1") == false)
			PlayerPrefs.SetInt("levelStars1", 0);

			
		
		// Example with LevelMax 6 and stored stars 3, -1 for levels 1 and 2: level 1 has 3 > 0, so
		// level 2's -1 is rewritten to 0. The check against levelMax stops the loop from writing a
		// key past the last level.
		for (int i = 1; i <= LevelMax; i++)
		{
			// esli net levelStars, sozdaem s int = -1
			if (PlayerPrefs.HasKey("levelStars" + i) == false)
				PlayerPrefs.SetInt("levelStars" + i, -1);
			else // inache 
			{
				// esli > 0 i ne maximalnii uroven 
				if (PlayerPrefs.GetInt("levelStars" + i) > 0 && i != PlayerPrefs.GetInt("levelMax"))
				{
					// esli sleduyushii == -1, perepisivaem na 0
					if (PlayerPrefs.GetInt("levelStars" + (i + 1)) == -1)
						PlayerPrefs.SetInt("levelStars" + (i + 1), 0);
				}
			}

		}

		//Знаидем количество Level Button на 2й панели
		if (LevelMax != 1)
		{
			// The template button becomes entry 0 (level 1), and each clone fills one further
			// slot. With LevelMax 1 this block is skipped and LevelButtons keeps its inspector
			// value.
			LevelButtons = new LevelButton[LevelMax];
			LevelButtons[0] = LevelButton.GetComponent<LevelButton>();

			// Clone i gets number i, caption i and the name btnLevel plus i. It is stored at index
			// i-1, so an array index is always the level minus one. Its scale is reset to 1 after
			// reparenting.
			for (int i = 2; i <= LevelMax; i++)
			{
				GameObject LevelObj = Instantiate(LevelButton);
				LevelObj.transform.parent = PanelLevels.transform;
				LevelObj.name = "btnLevel" + i;
				LevelObj.GetComponent<LevelButton>().LevelNumber = i;
				LevelObj.GetComponent<LevelButton>().TextLevelNumber.text = i.ToString();
				LevelObj.transform.localScale = new Vector3(1, 1, 1);
				LevelButtons[i - 1] = LevelObj.GetComponent<LevelButton>();

			}
			//Звездочки на кнопках выбора
			LoadLevelButtons();
		}
			
		// Sound is stored as an int, and only the value 1 enables the listener.
		CameraAudioListener.enabled = PlayerPrefs.GetInt("sound") == 1 ? true : false;

	}
		
	public void LoadLevelButtons()
	{
		for (int i = 0; i < LevelMax; i++)
		{
			// LevelButtons[i] shows the stars saved for level i+1.
			LevelButtons[i].SetStars (PlayerPrefs.GetInt ("levelStars" + (i + 1)));
		}
	}

	public void btnSoundOnOff()
	{
		bool bSoundAudio;

		if (PlayerPrefs.GetInt("sound") == 0)
		{
			PlayerPrefs.SetInt("sound", 1);
			bSoundAudio=true;
			ImageSoundButton.sprite = SoundEnabled;
		}
		else
		{
			PlayerPrefs.SetInt("sound", 0);
			bSoundAudio=false;
			ImageSoundButton.sprite = SoundDisabled;
		}
		// The listener is looked up through the object named "Main Camera", not through the
		// CameraAudioListener field.
		GameObject.Find ("Main Camera").GetComponent<AudioListener> ().enabled = bSoundAudio;

	}

	void Awake()
	{
		PlayerPrefsLoad();
	}

	void Update()
	{
		// Uses unscaled time, so ftimer keeps counting while timeScale is 0.
		ftimer+=Time.unscaledDeltaTime;
	}
}
