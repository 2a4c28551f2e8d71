/*
 * Pulses the object's x and y scale between zero and timePingPong times multiplier, repeating over
 * time.
 */
using UnityEngine;

public class GlowEffect : MonoBehaviour 
{
	public float multiplier;
	public float timePingPong;

	void Start () 
	{
	
	}

	void Update () 
	{
        transform.localScale = new Vector3(Mathf.PingPong(Time.time, timePingPong) * multiplier, Mathf.PingPong(Time.time, timePingPong) * multiplier, 1.0f);
	}
}
