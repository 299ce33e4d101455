/*
 * Holds the final score and survives scene loads to carry it to scoreScene.
 */
using UnityEngine;


public class ScoreScript : MonoBehaviour
{
	public int score;
	
	public void Start ()
	{
		DontDestroyOnLoad(gameObject);
	}
}
