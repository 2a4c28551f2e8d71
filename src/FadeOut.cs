using UnityEngine;

public class FadeOut : MonoBehaviour {

	public float fadeMultiplier;

	private SpriteRenderer thingToFade;
	private Color thingToFadeColor;

	// Use this for initialization
	void Start () 
	{
		thingToFade = gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		thingToFadeColor = thingToFade.color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Alpha falls fadeMultiplier per second; at 0.5, full opacity is gone in 2 seconds.
		thingToFadeColor.a -= Time.deltaTime * fadeMultiplier;
		thingToFade.color = thingToFadeColor;
	}
}
