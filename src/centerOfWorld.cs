/*
 * Ends the game when the player stays more than 1500 units from this object for too long. While
 * out of range, a countdown from timeWthenEndWillCome runs and shows in a warning message.
 * Returning within range hides the warning and restarts the countdown. At zero, it shows the end
 * window, disables the player and this script, and pauses.
 */
using UnityEngine;
using UnityEngine.UI;

public class centerOfWorld : MonoBehaviour {
    PlayerControl pl;
    public GameObject rocketKiller;
    public bool isAlive = true;
    public GameObject errorMassage;
    public Text errorText;
    public float timeError;
    public int timeWthenEndWillCome;
    public Transform pricel;
    public GameObject wndEnd;
    // Use this for initialization
    void Start()
    {
        pl = FindObjectOfType<PlayerControl>();
        timeError = timeWthenEndWillCome;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(transform.position, pl.transform.position) > 1500 )
        {
            if (isAlive)
            {
                if(timeError <= 0)
                {
                    wndEnd.SetActive(true);
                    pl.gc.reclama.GetComponent<GBNHZshow>().ShowNow();
                    pl.aimTarget.gameObject.SetActive(false);
                    pl.enabled = false;
                    // Disabling this component stops Update, so the end sequence runs once.
                    this.enabled = false;
                    pl.gc._PauseControl(0);
                }
                else
                {
                    timeError -= Time.deltaTime;
                    errorMassage.SetActive(true);
                    // Truncates to one decimal, e.g. 3.47 becomes 34, then 3.4.
                    errorText.text = (int)(timeError * 10) / 10f + "";
                }
            }
        }
        else
        {
            isAlive = true;
            errorMassage.SetActive(false);
            timeError = timeWthenEndWillCome;
        }

    }
}
