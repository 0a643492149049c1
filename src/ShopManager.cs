/*
 * Shop screen for ships and artillery upgrades. Its values are read from PlayerPrefs in Awake and
 * written back together by SaveAll. Ships unlock in order: ship n costs 250 + 250·n and can be
 * bought only once ship n−1 is owned, and an owned ship can be selected instead. Start builds one
 * button for each bought upgrade plus one for the next purchase, and each button's
 * artilleryUpgrade component calls back into InsBtn and SaveAll when it is bought. Update
 * recomputes the buy button's label, colour and interactivity every frame from money, boughtShips
 * and the ship being shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {
	/// <summary>
	/// Mirrors "moneyAmount". Changes are stored only when SaveAll runs.
	/// </summary>
	public int money;
	public Text moneyText;

	public RectTransform content;
	public Scrollbar scrollSusla;
	/// <summary>
	/// Number of upgrades bought. The next one costs 100 + 50·lvlUpgrade, for example 150 at level
	/// 1.
	/// </summary>
	public int lvlUpgrade;
	public GameObject btnUpgrade;

	public Sprite[] shipSprites;
	public GameObject[] shipObj;
	public Image shipImage;
	public Text btnShipBuyText;
	public Text shipPrice;
	public Button btnShipBuy;
	/// <summary>
	/// Indexed by ship id, in the same order as shipSprites and shipObj.
	/// </summary>
	public bool[] boughtShips;

	private int shipsCount;
	/// <summary>
	/// idShip is the ship currently shown. idShipSelected is the ship in use, saved under
	/// "sheepId".
	/// </summary>
	private int idShip;
	public int idShipSelected;

	void Awake () {
		money = PlayerPrefs.GetInt ("moneyAmount");
		shipsCount = PlayerPrefs.GetInt ("shipsCount");
		lvlUpgrade = PlayerPrefs.GetInt ("lvlUpgrade");
		idShipSelected = PlayerPrefs.GetInt ("sheepId");
	}

	void Start () {
		foreach (GameObject item in shipObj) {
			item.SetActive (false);
		}

		// shipsCount counts ships bought beyond the first, so ships 0 to shipsCount are marked
		// owned; with shipsCount 0 only ship 0 is. The last owned ship ends up shown; the ship
		// selected is the saved choice.
		for (int i = 0; i <= shipsCount; i++) {
			boughtShips [i] = true;
			shipImage.sprite = shipSprites [i];
			shipObj [i].SetActive (true);
			idShip = i;
			shipPrice.text = "0";
			btnShipBuyText.text = "SELECTED";
			btnShipBuy.interactable = false;
			btnShipBuy.GetComponent<Image> ().color = Color.white;
		}

		// Creates lvlUpgrade+2 buttons. Indices 0 to lvlUpgrade are marked bought, and index
		// lvlUpgrade+1 shows the next price. Example with lvlUpgrade 2: buttons #1 to #3 read
		// BOUGHT and #4 shows 200.
		for (int i = 0; i < lvlUpgrade+2; i++) {
			GameObject obj = Instantiate (btnUpgrade);
			obj.transform.parent = content;
			obj.transform.localScale = new Vector3 (1, 1, 1);
			if (i < lvlUpgrade + 1) {
				obj.GetComponent<Button> ().interactable = false;
				obj.GetComponent<artilleryUpgrade> ().btnText.text = "BOUGHT";
				obj.GetComponent<artilleryUpgrade> ().btnText.color = new Color (1, 1, 1, 0.5f);
				obj.GetComponent<artilleryUpgrade> ().btnArtillery.color = new Color (1, 1, 1, 0.25f);
			}
			// The content offset is set to the same value, (lvlUpgrade−1)·140, on every pass with
			// i > 2, so it applies only when lvlUpgrade is at least 2. For lvlUpgrade 3 it is 280.
			if (i > 2) {
				content.offsetMax = new Vector2 ((lvlUpgrade-1) * 140, 0);
			}
			if (i == lvlUpgrade + 1) {
				obj.GetComponent<artilleryUpgrade> ().btnText.text = (100 + 50 * lvlUpgrade).ToString ();
			}
			obj.GetComponent<artilleryUpgrade> ().nameText.text = "ARTILLERY #" + (i + 1).ToString();
		}
		scrollSusla.value = 1;
		// Writes back the values just loaded. Because GetInt returns 0 for a missing key, any
		// missing key is stored as 0.
		SaveAll ();
	}

	void Update () {
		moneyText.text = money.ToString();
		// Repeats ChangeShip's button logic every frame, so the buy button reacts to money spent
		// on upgrades without the player switching ships.
		if (boughtShips[idShip] == false) {
			shipPrice.text = (250 + 250 * idShip).ToString();
			if (boughtShips [idShip - 1] == true) {
				btnShipBuyText.text = "BUY";
				if (money >= (250 + 250 * idShip)) {
					btnShipBuy.interactable = true;
					btnShipBuy.GetComponent<Image> ().color = Color.white;
				} else {
					btnShipBuy.interactable = false;
					btnShipBuy.GetComponent<Image> ().color = Color.red;
				}
			} else {
				btnShipBuy.interactable = false;
				btnShipBuyText.text = "LOCKED";
				btnShipBuy.GetComponent<Image> ().color = Color.red;
			}
		} else {
			shipPrice.text = "0";
			if (idShip != idShipSelected) {
				btnShipBuy.interactable = true;
				btnShipBuyText.text = "SELECT";
				btnShipBuy.GetComponent<Image> ().color = Color.white;
			} else {
				btnShipBuy.interactable = false;
				btnShipBuyText.text = "SELECTED";
				btnShipBuy.GetComponent<Image> ().color = Color.white;
			}
		}
	}

	/// <summary>
	/// Callers raise lvlUpgrade before calling this, so the name and price use the new level.
	/// Example: buying at level 1 makes lvlUpgrade 2, and the new button reads "ARTILLERY #4"
	/// priced 200.
	/// </summary>
	public void InsBtn(){
		GameObject obj = Instantiate (btnUpgrade);
		obj.transform.parent = content;
		obj.transform.localScale = new Vector3 (1, 1, 1);
		obj.GetComponent<artilleryUpgrade> ().btnText.text = (100 + 50 * lvlUpgrade).ToString ();
		obj.GetComponent<artilleryUpgrade> ().nameText.text = "ARTILLERY #" + (lvlUpgrade + 2).ToString();
	}

	/// <summary>
	/// side is added to idShip, which wraps at both ends: -1 from ship 0 goes to the last ship.
	/// </summary>
	public void ChangeShip(int side){
		idShip += side;
		if (idShip < 0) {
			idShip = shipSprites.Length - 1;
		} else if (idShip >= shipSprites.Length) {
			idShip = 0;
		}

		foreach (GameObject item in shipObj) {
			item.SetActive (false);
		}

		shipObj [idShip].SetActive (true);
		shipImage.sprite = shipSprites[idShip];
		if (boughtShips[idShip] == false) {
			shipPrice.text = (250 + 250 * idShip).ToString();
			if (boughtShips [idShip - 1] == true) {
				btnShipBuyText.text = "BUY";
				if (money >= (250 + 250 * idShip)) {
					btnShipBuy.interactable = true;
					btnShipBuy.GetComponent<Image> ().color = Color.white;
				} else {
					btnShipBuy.interactable = false;
					btnShipBuy.GetComponent<Image> ().color = Color.red;
				}
			} else {
				btnShipBuy.interactable = false;
				btnShipBuyText.text = "LOCKED";
				btnShipBuy.GetComponent<Image> ().color = Color.red;
			}
		} else {
			shipPrice.text = "0";
			if (idShip != idShipSelected) {
				btnShipBuy.interactable = true;
				btnShipBuyText.text = "SELECT";
				btnShipBuy.GetComponent<Image> ().color = Color.white;
			} else {
				btnShipBuy.interactable = false;
				btnShipBuyText.text = "SELECTED";
				btnShipBuy.GetComponent<Image> ().color = Color.white;
			}
		}
	}

	public void BuyShip(){
		// Ship 0 has no price, so choosing it only selects it.
		if (idShip > 0) {
			// A purchase needs the previous ship owned and enough money. On success the new ship
			// becomes selected and everything is saved.
			if (boughtShips [idShip] == false && boughtShips [idShip - 1] == true) {
				if (money >= (250 + 250 * idShip)) {
					// Each purchase adds one to shipsCount, which matches Start treating ships 0
					// to shipsCount as owned.
					shipsCount++;
					money -= (250 + 250 * idShip);
					boughtShips [idShip] = true;
					btnShipBuy.interactable = false;
					idShipSelected = idShip;
					btnShipBuyText.text = "SELECTED";
					btnShipBuy.GetComponent<Image> ().color = Color.white;
					LANRIDORFlurry.Instance.pSetEventKeyVal("SHIP BUY ID = ", idShip.ToString());
					SaveAll ();
				}
			} else {
				// In this branch the shown ship becomes the selected one, and no money is charged.
				btnShipBuy.interactable = false;
				idShipSelected = idShip;
				btnShipBuyText.text = "SELECTED";
				btnShipBuy.GetComponent<Image> ().color = Color.white;
				SaveAll ();
			}
		} else {
			btnShipBuy.interactable = false;
			idShipSelected = idShip;
			btnShipBuyText.text = "SELECTED";
			btnShipBuy.GetComponent<Image> ().color = Color.white;
			SaveAll ();
		}
	}

	/// <summary>
	/// Writes all four keys and flushes them with PlayerPrefs.Save.
	/// </summary>
	public void SaveAll(){
		PlayerPrefs.SetInt ("moneyAmount", money);
		PlayerPrefs.SetInt ("lvlUpgrade", lvlUpgrade);
		PlayerPrefs.SetInt ("shipsCount", shipsCount);
		PlayerPrefs.SetInt ("sheepId" , idShipSelected);
		PlayerPrefs.Save ();
	}

	public void _StartGame(){
		// Loads the scene at build index 1.
		Application.LoadLevel (1);
	}

}
