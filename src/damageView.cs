/*
 * Red damage flash. Alpha starts at 1 each time the object is enabled and falls by 0.5 per second,
 * so the image fades out and deactivates after 2 seconds, while chk follows at one tenth of that
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class damageView : MonoBehaviour {
	private float timeForDiactive;
	private Image im;
	public Image chk;
	void Start () {
		im = GetComponent<Image> ();
		timeForDiactive = 1f;
	}
	void OnEnable(){
		timeForDiactive = 1f;
	}
	void Update () {
		timeForDiactive -= Time.deltaTime / 2;
		im.color = new Color (1, 0, 0,timeForDiactive);
		chk.color = new Color (1, 0, 0, 0.1f * timeForDiactive);
		if (timeForDiactive <= 0) {
			gameObject.SetActive (false);
		}
	}
}
