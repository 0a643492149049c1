/*
 * Controls the player ship each frame. The speed slider sets a target, speedShip eases toward five
 * times the lever value, and the ship moves along its forward axis at a fixed height. Mouse clicks
 * on layer 4 place aimTarget, and its distance is passed to each rocketAim launcher. _Attack fires
 * a rocket from every launcher whose aim point is at least minDistance away and restarts the
 * reload timer. UI buttons call _leverChange, _Attack, _RotateMe and _StopRotateMe, and Start must
 * run first to cache the Rigidbody and GameController and to fill health.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    public int maxHealth;
    public float currentHealth;
    public int damageShip;
    public int speedRocket;
    public GameController gc;
    public Slider speedSlider;
    public Slider speedSliderTrue;
    public GameObject[] speedInfo;
    public Button btnFire;
    public Image imFire;
    public Image barHealth;
    public Text speedText;
    public ParticleSystem partForw;
    public ParticleSystem partBack;
    public GameObject damageInfo;
    public Camera cam;
    //Reload Time
    public int reloadTime;
    private float reloadCurrentTime;
    public float leverPosition;
    public float speedShip;
    public float speedRotateShip;
    public int maxDistance;
    public int minDistance;


    public int idWeapon;
    private bool leverPosIsChange;
    private bool rotate;
    //Targeting
    public enemyAI selectedEnemy;
    public bool isSelected;
    public Transform aimTarget;
    public Transform[] weapons;
    private Quaternion targetPosition;
    //Rocket 
    public GameObject rocket;
    public Transform[] rocketAim;

    private bool isPresed;
    private int side;

    //Audio
    public AudioSource soundManager;
    public AudioClip[] soundsArray;
    
    
    private Rigidbody rg;

    void Start()
    {
        rg = GetComponent<Rigidbody>();
        reloadCurrentTime = reloadTime;
        gc = FindObjectOfType<GameController>();
        _leverChange();
        currentHealth = maxHealth;
    }

    void Update()
    {
        // Physics velocity is cleared every frame; the ship moves only through the transform
        // update at the end of Update.
        rg.velocity = Vector3.zero;
        barHealth.fillAmount = currentHealth / maxHealth;
        leverPosition = speedSlider.value;

        if(leverPosIsChange)
        {
            // The target speed is leverPosition * 5 and changes by one unit per second, e.g. lever
            // 2 gives 10, reached from 0 in about 10 seconds. speedSliderTrue moves one fifth as
            // fast, so it shows the current speed on the lever's scale.
            if(speedShip > leverPosition * 5)
            {
                speedShip -= Time.deltaTime;
                speedSliderTrue.value -= Time.deltaTime/5;
            } else if(speedShip < leverPosition * 5)
            {
                speedShip += Time.deltaTime;
                speedSliderTrue.value += Time.deltaTime/5;
            }
        }

        // Negative speed means reversing, so only the rear emitter runs, at half the absolute
        // speed. Going forward, the front emitter runs at half the speed and the rear at a
        // quarter.
        if(speedShip<0)
        {
            partForw.emissionRate = 0;
            partBack.emissionRate = speedShip * -1 / 2;
        } else
        {
            partBack.emissionRate = speedShip / 4;
            partForw.emissionRate = speedShip / 2;
        }




        // Aiming is skipped while paused and accepts only hits on layer 4, placing the marker 2
        // units above the hit point.
        if (Time.timeScale != 0)
        {
            if (Input.GetMouseButton(0))
            {
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 10000))
                {
                    if (hit.collider.gameObject.layer == 4)
                    {
                        aimTarget.position = new Vector3(hit.point.x, hit.point.y + 2, hit.point.z);
                    }
                }
            }
        }



        if(reloadCurrentTime < reloadTime)
        {
            reloadCurrentTime += Time.deltaTime;
            btnFire.interactable = false;
            // The fill counts down from 1 to 0 over reloadTime, e.g. halfway through a 4-second
            // reload it shows 0.5. The fire button stays disabled until the reload completes.
            imFire.fillAmount = ((reloadCurrentTime / reloadTime) * -1 + 1);
        } else
        {
            btnFire.interactable = true;
            imFire.fillAmount = 0;
        }

        

        if (isPresed)
        {
            // side comes from _RotateMe and sets the direction. Each frame turns the ship by -1.5
            // * speedRotateShip * side degrees, without scaling by frame time.
            transform.Rotate(Vector3.up, -0.5f * speedRotateShip * side * 3);
        }
        for (int i = 0; i < rocketAim.Length; i++)

        {
            rocketAim[i].GetComponent<artControll>().DistanceZ = Vector3.Distance(transform.position, aimTarget.position);
        }

        // The marker turns red when aimTarget lies within minDistance of the ship.
        if (Vector3.Distance(transform.position, aimTarget.position) <= minDistance)
        {
            aimTarget.GetComponentInChildren<Image>().color = Color.red;
        } else
        {
            aimTarget.GetComponentInChildren<Image>().color = Color.white;
        }

        transform.position += transform.forward * Time.deltaTime * speedShip;
        // Height is pinned to 5.23 after each move, keeping the ship on one horizontal plane.
        transform.position = new Vector3(transform.position.x, 5.23f, transform.position.z);

       
    }

    void FixedUpdate()
    {
        
    }
    //Кастомные методы

    public void _leverChange()
    {
        // This flag lets Update start easing speed toward the lever. Every indicator is reset
        // before the current one is highlighted.
        leverPosIsChange = true;
        foreach (GameObject info in speedInfo)
        {
            info.GetComponent<Image>().enabled = false;
            info.GetComponentInChildren<Text>().color = Color.white;
        }
        int sliderInt = Mathf.FloorToInt(speedSlider.value);


        // The index is the floored slider value plus one, e.g. a value of 2.7 highlights
        // speedInfo[3].
        speedInfo[sliderInt + 1].GetComponent<Image>().enabled = true;
        speedInfo[sliderInt + 1].GetComponentInChildren<Text>().color = Color.black;
    }
    public void _Attack()
    {
        for (int i = 0; i < rocketAim.Length; i++)
        {
            // Launchers whose aim point is closer than minDistance are skipped. Each launcher that
            // fires gets a rocket homing on its aimTr and restarts the shared reload.
            if(Vector3.Distance(rocketAim[i].transform.position, rocketAim[i].GetComponent<artControll>().aimTr.position) >= minDistance)
            {
                GameObject rock = Instantiate(rocket, rocketAim[i].position, rocketAim[i].rotation) as GameObject;
                rock.GetComponent<rocketAi>().aimPos = rocketAim[i].GetComponent<artControll>().aimTr;
                rocketAim[i].GetComponent<artControll>().Shot();
                rock.GetComponent<rocketAi>().speed = speedRocket;
                reloadCurrentTime = 0;
                soundManager.PlayOneShot(soundsArray[0]);
            }
            
        }
        
    }
    public void _RotateMe(int id)
    {
        side = id;
        isPresed = true;
    }
    public void _StopRotateMe()
    {
        // Releasing the button resets the turn rate to 0.2 and stops the rotation in Update.
        speedRotateShip = 0.2f;
        isPresed = false;
    }
}
