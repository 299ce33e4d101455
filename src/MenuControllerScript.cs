/*
 * Main-menu controller: on start it finds the ad and leaderboard objects by tag, shows a banner,
 * preloads an interstitial and persists across scene loads. Buttons open external pages or
 * services with a click sound; Escape slides the camera to an exit screen at x 300, and
 * BackFromExit returns it to x 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuControllerScript : MonoBehaviour
{
	public GameObject admob;
	public GameObject googlePlay;
	public AudioClip clickSound;
	public GameObject bottomItems;

	bool pressedStart = false;
	public void Start ()
	{
		admob = GameObject.FindGameObjectWithTag("Admob");
		googlePlay = GameObject.FindGameObjectWithTag("GooglePlay");
		admob.SendMessage("ShowBanner");
		admob.SendMessage("LoadInterstitial");
		StartCoroutine("PositionBottomItems");
		
		// Kept alive so StartGame can play its click and wait a second after the game scene loads
		// before destroying this object.
		DontDestroyOnLoad(gameObject);
	}
	
	public void Update ()
	{
	   if(Input.GetKeyDown(KeyCode.Escape))
	   {
			ExitScreen();
	   }
	}
	
	public void PlayClickSound ()
	{
		audio.PlayOneShot(clickSound);
	}
	
	public IEnumerator StartGame ()
	{
		// Set first so PositionBottomItems stops re-placing items that belong to the unloaded
		// menu.
		pressedStart = true;
		admob.SendMessage("HideBanner");
		admob.SendMessage("CounterUp");
		Application.LoadLevel("gameScene");
		PlayClickSound();
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
	
	public void MoreBtn ()
	{
		Application.OpenURL("market://search?q=pub%3A%22mauigo%22&c=apps");
		PlayClickSound();
	}
	
	public void Facebook ()
	{				
		Application.OpenURL("https://www.facebook.com/mauigogames");
		PlayClickSound();
	}
	
	public void RateBtn ()
	{
		Application.OpenURL("market://details?id=com.tallera.gemgemshooter");
		PlayClickSound();
	}
	
	public void Leaderboard ()
	{
		googlePlay.SendMessage("ShowLeaderBoard");
		PlayClickSound();
	}
	
	public void Achievements ()
	{
		googlePlay.SendMessage("LoadAchievements");
		PlayClickSound();
	}
	
	public IEnumerator PositionBottomItems ()
	{
		int counter=0;
		// Re-snaps bottomItems to the screen's bottom edge once a second for up to ten seconds,
		// following any resize or camera change in that time.
		while (counter<10 && !pressedStart)
		{
			Vector3 position = bottomItems.transform.position;
			position.y = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).y;
			position.z = -90;
			bottomItems.transform.position = position;
			counter += 1;
			yield return new WaitForSeconds(1f);
		}
	}
	
	public void ExitScreen ()
	{
		PlayClickSound();
		Vector3 position = Camera.main.transform.position;
		position.x = 300;
		Camera.main.transform.position = position;
	}
	
	public void BackFromExit ()
	{
		PlayClickSound();
		Vector3 position = Camera.main.transform.position;
		position.x = 0;
		Camera.main.transform.position = position;
	}
	
	public IEnumerator QuitAPP ()
	{
		admob.SendMessage("ShowInterstitial");
		yield return new WaitForSeconds(1);
		Application.Quit();
	}
}
