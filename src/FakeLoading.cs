/*
 * Fills a progress bar at a randomly changing speed and loads the Menu scene once the accumulated
 * time passes FakeLoadingTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeLoading : MonoBehaviour
{
	public Image ProgressBar;
	public Text Progress;
	private float percent;
	private float time;
	private float speed;
	private float speedTimer;
	
	
	public float FakeLoadingTime = 3;
	
	void Awake()
	{
		time = 0;
	}
	void Update()
	{
		// speedTimer grows at a random rate, so speed is re-rolled between 0.1 and 3 at irregular
		// intervals whenever the timer passes 1.
		speedTimer += Time.deltaTime * Random.Range(0.25f,1.5f);
		if (speedTimer > 1 )
		{
			speed = Random.Range(0.1f,3f);
			speedTimer = 0;
		}
		time += Time.deltaTime * speed;
		percent = time / FakeLoadingTime;
		ProgressBar.fillAmount = percent;
		Progress.text = "LOADING..." + ((int)(100f * percent)).ToString() + "%";

		if (time > FakeLoadingTime) 		
		{
				Application.LoadLevel ("Menu");
		}
	}
}
