/*
 * Pooled enemy car that slides down the screen every frame and despawns itself back to MainPool on
 * touching an object tagged EnemyCollider.
 */
using UnityEngine;

public class EnemyCarScript : MonoBehaviour
{
	public float speed=20f;
	
	private GameControllerScript gameController;
	
	public void Awake ()
	{
		gameController = (GameControllerScript)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameControllerScript));
	}
	
	public void LateUpdate ()
	{
		Vector3 position = transform.position;
		position.y = (transform.position.y - speed * Time.deltaTime);
		transform.position = position;
	}
	
	public void OnSpawned ()
	{
		// Runs on each spawn from the pool, so a reused car takes the current level's enemySpeed.
		speed = gameController.enemySpeed;
	}
	
	public void OnTriggerEnter (Collider collider)
	{
		 if(collider.transform.tag=="EnemyCollider")
		{
			PathologicalGames.PoolManager.Pools["MainPool"].Despawn(gameObject.transform);
		}
	} 
}
