/*
 * Runs a game session: it scrolls three street tiles down each frame and, once StartGame is
 * called, drops enemy cars into distinct lanes while a shrinking speed bar raises the level
 * whenever it empties. Each level speeds up the streets, the enemies and the player's lane switch
 * and, up to level four, picks a richer score label and bonus in ScoreUp. GameOver, started by the
 * race car on a crash, stores the overtake total, reports achievements, hands the score to the
 * persistent ScoreScript object and loads the score scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class GameControllerScript : MonoBehaviour
{
	
	public int level=0;
	public float streetSpeed=80f;
	public float enemySpeed=90f;
	public GameObject raceCar;
	public RaceCarScript raceCarScript;
	public GameObject[] scoreLabels;
	public GameObject[] enemyCars;
	public int score = 0;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh scoreTextBG;
	public GameObject speedBar;
	private Transform activeScoreLabel;
	public float speedBarLength=27f;
	public float dropTime = 1.5f;
	public Transform street1GO;
	public Transform street2GO;
	public Transform street3GO;
	public StreetScript street1;
	public StreetScript street2;
	public StreetScript street3;
	public GameObject endCollider;
	public GameObject maxLabel;
	public int enemyKillCount;
	public Vector3[] dropPositions;
	public GameObject gameOver;
	public GameObject googlePlay;
	public SoundControllerScript soundController;
	
	public void Start ()
	{
		Application.targetFrameRate = 60;
		googlePlay = GameObject.FindGameObjectWithTag("GooglePlay");
		StartCoroutine("HideBanner");
	}
	
	public void LateUpdate ()
	{
		// Streets move here, not in StreetScript, which only re-stacks a tile after it passes the
		// StreetCollider.
		Vector3 street1Position = street1GO.position;
		street1Position.y = (street1GO.position.y - (streetSpeed * Time.deltaTime));
		street1GO.position = street1Position;
		Vector3 street2Position = street2GO.position;
		street2Position.y = (street2GO.position.y - (streetSpeed * Time.deltaTime));
		street2GO.position = street2Position;
		Vector3 street3Position = street3GO.position;
		street3Position.y = (street3GO.position.y - (streetSpeed * Time.deltaTime));
		street3GO.position = street3Position;
	}
	
	public void StartGame ()
	{
		StartCoroutine("DropCars");
		StartCoroutine("SpeedUp");
	}
	
	public IEnumerator DropCars ()
	{
		while (true)
		{
			// Range(int,int) excludes its upper bound, so lanes are 0 to 3 and dropPositions needs
			// at least four entries.
			int random1 = UnityEngine.Random.Range(0,4);
			
			// Levels 0–1 drop one car, 2–4 drop two and 5 and up drop three, all in different
			// lanes, so each wave leaves at least one lane empty.
			if (level<2)
			{
			PoolManager.Pools["MainPool"].Spawn(enemyCars[UnityEngine.Random.Range(0,enemyCars.Length)].transform,dropPositions[random1],Quaternion.identity);
			}
			
			
			else if (level>=2 && level<=4)
			{
				int random2 = UnityEngine.Random.Range(0,4);
				while (random1==random2)
				{
					random2 = UnityEngine.Random.Range(0,4);
				}
				PoolManager.Pools["MainPool"].Spawn(enemyCars[UnityEngine.Random.Range(0,enemyCars.Length)].transform,dropPositions[random1],Quaternion.identity);
				PoolManager.Pools["MainPool"].Spawn(enemyCars[UnityEngine.Random.Range(0,enemyCars.Length)].transform,dropPositions[random2],Quaternion.identity);
			}
			
			else if (level>=5)
			{
				int random3 = UnityEngine.Random.Range(0,4);
				while (random1==random3)
				{
					random3 = UnityEngine.Random.Range(0,4);
				}
				
				int random4 = UnityEngine.Random.Range(0,4);
				while (random1==random4 || random3==random4)
				{
					random4 = UnityEngine.Random.Range(0,4);
				}
				PoolManager.Pools["MainPool"].Spawn(enemyCars[UnityEngine.Random.Range(0,enemyCars.Length)].transform,dropPositions[random1],Quaternion.identity);
				PoolManager.Pools["MainPool"].Spawn(enemyCars[UnityEngine.Random.Range(0,enemyCars.Length)].transform,dropPositions[random3],Quaternion.identity);
				PoolManager.Pools["MainPool"].Spawn(enemyCars[UnityEngine.Random.Range(0,enemyCars.Length)].transform,dropPositions[random4],Quaternion.identity);
			}
			
			yield return new WaitForSeconds(dropTime);
		}
	}
	
	public IEnumerator SpeedUp ()
	{
		// The bar loses 0.35 every 0.1 s from 27, so it empties on the 78th tick (27 − 77 × 0.35 =
		// 0.05), about 7.8 s per level; after the seventh level-up the loop ends and maxLabel
		// appears.
		while (level<7)
		{
			
			speedBarLength -= 0.35f;
			if (speedBarLength<=0)
			{
				speedBarLength = 27;
				LevelUp();
			}
			Vector3 scale = speedBar.transform.localScale;
			scale.x = speedBarLength;
			speedBar.transform.localScale = scale;
	       yield return new WaitForSeconds(0.1f);
		}
		
		maxLabel.SetActive(true);
	}
	
	public void LevelUp ()
	{
		level += 1;
		soundController.SpeedUpSound();
		// From the default 1.0 s, seven levels cut the lane switch to 0.825 s.
		raceCarScript.switchTime =  raceCarScript.switchTime - 0.025f;
		streetSpeed += 15;
		// With the default values, over seven levels enemySpeed climbs from 90 to 202 and
		// streetSpeed from 80 to 185.
		enemySpeed += 16;
		
		// Only active cars are found, so on-screen cars change speed now and pooled ones take it
		// in their OnSpawned.
		foreach(GameObject enemyCar in GameObject.FindGameObjectsWithTag("EnemyCar"))
		{
			((EnemyCarScript)enemyCar.GetComponent(typeof(EnemyCarScript))).speed = enemySpeed;
		}
		
		
		
	}
	
	public void ScoreUp (int pos)
	{
		// scoreLabels needs at least five entries; levels above 4 reuse index 4.
		if (level<=4)
		{
		PoolManager.Pools["MainPool"].Spawn(scoreLabels[level].transform,new Vector3(pos,-80,-10),Quaternion.identity);
		}
		
		else
		{
				PoolManager.Pools["MainPool"].Spawn(scoreLabels[4].transform,new Vector3(pos,-80,-10),Quaternion.identity);

		}
		// Points per overtake: 50, 100, 200, 500, then 1000 from level 4 on; e.g. two overtakes at
		// level 3 add 1000.
		if (level==0)
		{
			score += 50;
		}
		else if (level==1)
		{
			score += 100;
		}
		else if (level==2)
		{
			score += 200;
		}
		else if (level==3)
		{
			score += 500;
		}
		else if (level>=4)
		{
			score += 1000;
		}
		
		TakeOver();
		scoreText.text = score.ToString();
		scoreTextBG.text = score.ToString();
	}
	
	public IEnumerator GameOver ()
	{
		endCollider.SetActive(false);
		StartCoroutine(ShowGameOver());
		// Each call adds this game's enemyKillCount to the stored total, so it must run once per
		// game.
		SaveTakeOverCount();
		yield return new WaitForSeconds(2f);
		GameObject.FindGameObjectWithTag("GooglePlay").SendMessage("SubmitScore", score);
		ScoreScript scoreScript = (ScoreScript)GameObject.FindGameObjectWithTag("score").GetComponent(typeof(ScoreScript));
	
		// ScoreScript survives scene loads, so the score reaches scoreScene, where
		// ScoreScreenScript reads it and destroys the object.
		scoreScript.score = score;
		Application.LoadLevel("scoreScene");
		
	}
	
	public IEnumerator ShowGameOver ()
	{
		yield return new WaitForSeconds(0.5f);
		gameOver.SetActive(true);
	}
	
	public IEnumerator HideBanner ()
	{
		
		for(int i = 0; i < 3; i++ )
		{
			yield return new WaitForSeconds(3);
			GameObject.FindGameObjectWithTag("Admob").SendMessage("HideBanner");
		}
		
	}
	
	public void TakeOver ()
	{
		enemyKillCount += 1;
	}
	
	public void SaveTakeOverCount ()
	{
		int oldCount = CryptoPlayerPrefs.GetInt("enemyKillCount", 0);
		// Each threshold uses the lifetime total and a stored flag, so it is reported once; e.g.
		// 95 stored plus 10 now is 105, which unlocks overtake_100 only.
		if (enemyKillCount + oldCount > 100 && CryptoPlayerPrefs.GetInt("overtake_100", 0) == 0)
		{
			googlePlay.SendMessage("ReportAchievement", "overtake_100");
			CryptoPlayerPrefs.SetInt("overtake_100", 1);
		}
		
		if (enemyKillCount + oldCount > 500 && CryptoPlayerPrefs.GetInt("overtake_500", 0) == 0)
		{
			googlePlay.SendMessage("ReportAchievement", "overtake_500");
			CryptoPlayerPrefs.SetInt("overtake_500", 1);
		}
		
		if (enemyKillCount + oldCount > 1000 && CryptoPlayerPrefs.GetInt("overtake_1000", 0) == 0)
		{
			googlePlay.SendMessage("ReportAchievement", "overtake_1000");
			CryptoPlayerPrefs.SetInt("overtake_1000", 1);
		}
		
		if (enemyKillCount + oldCount > 3000 && CryptoPlayerPrefs.GetInt("overtake_3000", 0) == 0)
		{
			googlePlay.SendMessage("ReportAchievement", "overtake_3000");
			CryptoPlayerPrefs.SetInt("overtake_3000", 1);
		}
		
		
		if (enemyKillCount + oldCount > 10000 && CryptoPlayerPrefs.GetInt("overtake_10000", 0) == 0)
		{
			googlePlay.SendMessage("ReportAchievement", "overtake_10000");
			CryptoPlayerPrefs.SetInt("overtake_10000", 1);
		}
		CryptoPlayerPrefs.SetInt("enemyKillCount", oldCount + enemyKillCount);
	}
}
