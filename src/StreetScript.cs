/*
 * Street tile that, on touching the StreetCollider, jumps to 255 units above lastStreet so the
 * tiles repeat endlessly.
 */
using UnityEngine;

public class StreetScript : MonoBehaviour
{
	public float speed=20f;
	public GameObject lastStreet;
	
	public void OnTriggerEnter (Collider collider)
	{
		if (collider.transform.tag=="StreetCollider")
		{
		Vector3 position = transform.position;
		position.y = (lastStreet.transform.position.y + 255f);
		transform.position = position;
		}
	}
}
