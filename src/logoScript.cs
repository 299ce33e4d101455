/*
 * Sends StartUp to popUpGO, then destroys this object's parent one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class logoScript : MonoBehaviour
{
	public GameObject popUpGO;
	
	public IEnumerator ActivateOtherGO ()
	{
		popUpGO.SendMessage("StartUp");
		yield return null;
		Destroy(transform.parent.gameObject);
	}
}
