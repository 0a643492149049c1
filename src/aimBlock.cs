/*
 * Hides its own UI image and gives the rect a box collider that matches its width and height, 1000
 * units deep and centred at z −400.
 */
using UnityEngine;
using UnityEngine.UI;

public class aimBlock : MonoBehaviour {
	private RectTransform tr;
	private BoxCollider bx;
	private Image im;

	void Start () {
		im = GetComponent<Image> ();
		tr = GetComponent<RectTransform> ();
		gameObject.AddComponent<BoxCollider> ();
		bx = GetComponent<BoxCollider> ();
		im.enabled = false;
		bx.size = new Vector3 (tr.sizeDelta.x, tr.sizeDelta.y, 1000);
		bx.center = new Vector3(0, 0, -400);
	}

	void Update () {
		
	}
}
