/*
 * Each frame shows btn1 and btn2 while any menu object is active and hides them otherwise.
 * SetActive runs only when a button's state actually needs to change.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {

    public GameObject[] menu;
    public GameObject btn1, btn2;
    bool menuActive; int i;

    void Update()
    {
        menuActive = false;
        foreach (GameObject m in menu)
        {
            if (m.activeSelf) menuActive = true;
        }
        if (menuActive)
        {
            if (!btn1.activeSelf) btn1.SetActive(true);
            if (!btn2.activeSelf) btn2.SetActive(true);
        }
        else
        {
            if (btn1.activeSelf) btn1.SetActive(false);
            if (btn2.activeSelf) btn2.SetActive(false);
        }
        
    }
}
