/*
 * Upgrade button in the shop. It tints itself with a random colour from btnColor and, while it is
 * still purchasable, tints its icon red whenever ShopManager's money is below the next price, 100
 * + 50·lvlUpgrade. Buying deducts that price, raises the level, widens the scroll content by 140,
 * asks the shop to add the next button, and then saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class artilleryUpgrade : MonoBehaviour {
	public Color[] btnColor;
	public Text btnText;
	public Text nameText;
	public Image btnArtillery;
	private ShopManager sh;
	void Start () {
		sh = FindObjectOfType<ShopManager> ();
		GetComponent<Image> ().color = btnColor [Random.Range (0, btnColor.Length)];
	}

	void Update () {
		if (GetComponent<Button> ().interactable) {
			if (sh.money < 100 + 50 * sh.lvlUpgrade) {
				btnArtillery.color = new Color (1, 0, 0, 0.5f);
			} else {
				btnArtillery.color = new Color (1, 1, 1, 1);
			}
		}
	}


	public void _Upgrade(){
		if (sh.money >= 100 + 50 * sh.lvlUpgrade) {
			sh.money -= 100 + 50 * sh.lvlUpgrade;
			sh.lvlUpgrade += 1;
			sh.content.offsetMax = new Vector2 (sh.content.offsetMax.x + 140, 0);
			sh.InsBtn ();
			 
			GetComponent<Button> ().interactable = false;
			btnText.text = "BOUGHT";
			btnArtillery.color = new Color (1, 1, 1, 0.25f);
			btnText.color = new Color (1, 1, 1, 0.5f);
			LANRIDORFlurry.Instance.pSetEventKeyVal("ARTILLERY LEVEL = ", sh.lvlUpgrade.ToString());
			sh.SaveAll();
		}
	}
}
