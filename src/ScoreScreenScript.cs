/*
 * Score screen: on start it takes the score from the carried-over ScoreScript object, destroys
 * that object, updates the stored high score and shows both numbers. MenuScene returns to the
 * menu, asks the ad object for interstitials and destroys this object after a second.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreScreenScript : MonoBehaviour
{
	public GameObject admob;
	public int newScore;
	public tk2dTextMesh newScoreLabel;
	public tk2dTextMesh bestScoreLabel;
	public AudioClip clickSound;
	public GameObject newLabel;
	
	public void Start ()
	{
		admob = GameObject.FindGameObjectWithTag("Admob");
		ScoreScript scoreScript = (ScoreScript)GameObject.FindGameObjectWithTag("score").GetComponent(typeof(ScoreScript));
		newScore = scoreScript.score;
		Destroy(GameObject.FindGameObjectWithTag("score"));
		// A tie counts as a new best, because only a strictly higher stored score keeps the old
		// value; e.g. 500 stored and 500 scored shows the new label.
		if (CryptoPlayerPrefs.GetInt("highscore",0) > newScore)
		{
			bestScoreLabel.text = CryptoPlayerPrefs.GetInt("highscore",0).ToString();
		}
		else
		{
			CryptoPlayerPrefs.SetInt("highscore",newScore);
			bestScoreLabel.text = newScore.ToString();
			newLabel.SetActive(true);
		}
		GameObject.FindGameObjectWithTag("GooglePlay").SendMessage("SendScore", newScore);
		newScoreLabel.text = newScore.ToString();
		DontDestroyOnLoad(gameObject);
	}
	
	public IEnumerator MenuScene ()
	{
		try
		{
			Destroy(GameObject.FindGameObjectWithTag("score"));
		}
		catch (Exception)
		{
		}
		Application.LoadLevel("menuScene");
		admob.SendMessage("FirstInterstitial");
		admob.SendMessage("ShowInterstitialCounter");
		PlayClickSound();
		yield return new WaitForSeconds(1f);
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public void PlayClickSound ()
	{
		audio.PlayOneShot(clickSound);
	}
}
