/*
 * Returns a pooled effect to MainPool, either waitTime seconds after each spawn or, when
 * despawnedByAnim is set, only when something calls Despawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class ParticlesDespawnScript : MonoBehaviour
{
	public float waitTime = 2f;
	public bool despawnedByAnim; 

	public IEnumerator OnSpawned ()
	{
		if(despawnedByAnim==false){
		yield return new WaitForSeconds(waitTime);
		
		PathologicalGames.PoolManager.Pools["MainPool"].Despawn(gameObject.transform);
		}
	}
	
	public void Despawn ()
	{
		PathologicalGames.PoolManager.Pools["MainPool"].Despawn(gameObject.transform);
	}
}
