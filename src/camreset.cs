/*
 * Rescales the orthographic camera to the screen's aspect once a second for five seconds, from the
 * editor size; e.g. orthoS 480 on 800×1280 gives 480 × 1.6 × 0.5625 = 432.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class camreset : MonoBehaviour
{
	public float width;
	public float height;
	public float orthoS = 480;
	
	public void Awake ()
	{		
		orthoS = camera.orthographicSize;
		StartCoroutine(setOrthoSize());
	}
	
	public IEnumerator setOrthoSize ()
	{
		int counter = 0;
	                
		while (counter < 5)
		{
			width = Screen.width;
			height = Screen.height;
			camera.orthographicSize = orthoS * (height / width * 0.5625f);
			counter += 1;
		    yield return new WaitForSeconds(1);
	
		}
   }
}
