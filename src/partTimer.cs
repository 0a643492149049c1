using UnityEngine;
using UnityEngine.UI;

public class partTimer : MonoBehaviour {
	private ParticleSystem part;
	public ParticleSystem steam;
		
	// Use this for initialization
	void Start () {
		part = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Steam shuts off and cleanup happens only after detaching from the parent.
		if(transform.parent == null) {
			steam.loop = false;
			steam.enableEmission = false;
		    // Wait until this system's own particles finish.
		    if(part.isStopped)
		    {
		        Destroy(gameObject);
		    }
		}
	}
}
