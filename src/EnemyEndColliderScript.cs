/*
 * Scores an overtake when an EnemyEndCollider-tagged trigger enters, passing its x so the score
 * label spawns in that lane.
 */
using UnityEngine;

public class EnemyEndColliderScript : MonoBehaviour
{
	public GameControllerScript gameController;
	
	public void OnTriggerEnter (Collider collider)
	{
		 if(collider.transform.tag=="EnemyEndCollider")
		{
			gameController.ScoreUp((int)collider.transform.position.x);
		}
	} 
}
