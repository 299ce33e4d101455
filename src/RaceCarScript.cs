/*
 * Player car: MoveLeft and MoveRight ease it between lanes at x −33 and 33 over switchTime
 * seconds, which GameControllerScript shortens each level. On the first enemy-car contact it
 * despawns that car, spawns two explosions, plays a sound, starts the controller's GameOver
 * coroutine and destroys itself.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceCarScript : MonoBehaviour
{
	public float switchTime = 1.0f;
	private Vector3 endspot;
	private bool isRight = true;
	private bool moving;
	public SoundControllerScript soundController;
	public GameControllerScript gameController;
	private bool rightTutShowing = true;
	private bool leftTutShowing = true;
	private bool crashed;
	
	public GameObject explosion;
	public GameObject leftTut;
	public GameObject rightTut;
	
	public void OnTriggerEnter (Collider collider)
	{
		// Destroy waits for the end of the frame, so a second car hit in the same step is ignored.
		if(collider.transform.tag=="EnemyCar" && !crashed)
		{
			crashed = true;
			PathologicalGames.PoolManager.Pools["MainPool"].Despawn(collider.transform);
			PathologicalGames.PoolManager.Pools["MainPool"].Spawn(explosion.transform, new Vector3(collider.transform.position.x,collider.transform.position.y,collider.transform.position.z-5), Quaternion.identity);
			PathologicalGames.PoolManager.Pools["MainPool"].Spawn(explosion.transform, new Vector3(transform.position.x,transform.position.y,transform.position.z-5), Quaternion.identity);
			soundController.ExplosionSound();
			// Started on the controller rather than here, because this object is destroyed next
			// and its own coroutines would stop with it.
			gameController.StartCoroutine("GameOver");
			UnityEngine.Object.Destroy(gameObject);
			
		}
	} 
	
	public void MoveLeft ()
	{
		endspot = transform.position;
       endspot.x = -33f;
       StartCoroutine(SmoothLerp(transform.position, endspot, switchTime));
	   soundController.SwitchLaneSound();
	   isRight = false;
		
	}
	
	public void MoveRight ()
	{
		endspot = transform.position;
       endspot.x = 33f;
       StartCoroutine(SmoothLerp(transform.position, endspot, switchTime));
	   soundController.SwitchLaneSound();
	   isRight=true;
		
	}
	
	
	public IEnumerator DestroyGO (GameObject go)
	{
		yield return new WaitForSeconds(2f);
		UnityEngine.Object.Destroy(go);
	}
	
	public void ReleasedLeftBtn ()
	{
		
	}
	
	public void ReleasedRightBtn ()
	{
		
	}
	
	public IEnumerator SmoothLerp (Vector3 startpos, Vector3 endpos, float seconds)
	{
		moving = true;
	      float t =0;
			// t grows by deltaTime/seconds, so a 1.0 s switch at 60 fps takes about 60 frames;
			// SmoothStep eases both ends and clamps any overshoot past 1, so the car lands exactly
			// on endpos.
			while (t <= 1.0){
			t += Time.deltaTime / seconds;
				transform.position = Vector3.Lerp(startpos, endpos, Mathf.SmoothStep(0,1, t));
			yield return null;
			}
		moving = false;
	}
}
