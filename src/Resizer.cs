/*
 * Saves each btn's starting position in Awake, then scales its x by the screen aspect ratio
 * divided by the w/h design ratio. Pressing U repeats the scaling.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Resizer : MonoBehaviour
{

    public GameObject[] btn;
    private Vector3[] vbtn;
    private float cw;
    private float ch;
    private float ck;
    public float w = 4.0f;
    public float h = 3.0f;
    private float k = 1.0f;


    public void ResizeGUI()
    {
        k = w / h;
        cw = Screen.width;
        ch = Screen.height;
        ck = cw / ch;
        for (int i = 0; i < btn.Length; i++)
        {
            // For example, a 4:3 design on a 16:9 screen multiplies x by about 1.33. The scaling
            // starts from the saved positions each time, so it does not compound.
            btn[i].transform.position = new Vector3(vbtn[i].x * ck / k, vbtn[i].y, vbtn[i].z);
        }
    }

    public void Awake()
    {
        vbtn = new Vector3[btn.Length];
        for (int i = 0; i < btn.Length; i++)
        {
            vbtn[i] = btn[i].transform.position;
        }
        ResizeGUI();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            ResizeGUI();
        }
    }

}
