/*
 * Shows one level-select button. SetStars(-1) locks it, while 0 to 3 unlocks it and lights that
 * many stars. LoadLevel stores LevelNumber as levelCurrent and opens the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	public int LevelNumber;
	public Text TextLevelNumber;
	public Sprite SpriteButtonOpened;
	public Sprite SpriteButtonLocked;
	public GameObject[] StarsOpened;
	public GameObject[] StarsLocked;

	// запуск уровня
	public void LoadLevel()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt("levelCurrent", this.LevelNumber);
		Debug.Log("<color=yellow><b>Уровень " + this.LevelNumber.ToString() + " загружен</b></color>");
		Application.LoadLevel("Game");
	}

	public void SetStars(int n)
	{
		// When locked, both star sets are hidden and the Button component is disabled, so the
		// button cannot be clicked.
		if (n==-1 ) { 
			GetComponent<Image>().sprite = SpriteButtonLocked; 
			for (int i=0;i<3;i++) {
				StarsOpened[i].SetActive(false);
				StarsLocked[i].SetActive(false);}
			GetComponent<Button>().enabled = false;
			TextLevelNumber.text = string.Empty;
		}
		else
		{
			GetComponent<Image>().sprite = SpriteButtonOpened; 

			for (int i=0;i<=n-1;i++) 
			{ 
				StarsLocked[i].SetActive(false);	
			}
			for (int i=0;i<n;i++) 
			{ 
				StarsOpened[i].SetActive(true);
			}
			// For example, n = 2 lights stars 0 and 1 and turns star 2 off, while locked
			// placeholders at or beyond n are left as they were.
			for (int i=n;i<3;i++) 
			{ 
				StarsOpened[i].SetActive(false);	
			}
			TextLevelNumber.text = LevelNumber.ToString();
		}
	}
}
