/*
 * Plays one-shot effects on this object's audio source, explosions at 0.7 and lane switches at 0.6
 * volume scale.
 */
using UnityEngine;

public class SoundControllerScript : MonoBehaviour
{
	public AudioClip speedUp;
	public AudioClip expl;
	public AudioClip death;
	public AudioClip switchLane;
	
	public void SpeedUpSound ()
	{
		audio.PlayOneShot(speedUp);
	}
	
	public void ExplosionSound ()
	{
		audio.PlayOneShot(expl,0.7f);
	}
	
	public void SwitchLaneSound ()
	{
		audio.PlayOneShot(switchLane,0.6f);
	}
}
