// Plain stand-ins for the ad (Admob) and Google Play services objects, which are not rebuilt:
// each message prints one line of what was asked, with its value, and does nothing more.
using System;
using UnityEngine;

public class AdmobScript : MonoBehaviour
{
	public void ShowBanner ()
	{
		Console.WriteLine("Admob ShowBanner");
	}

	public void HideBanner ()
	{
		Console.WriteLine("Admob HideBanner");
	}

	public void LoadInterstitial ()
	{
		Console.WriteLine("Admob LoadInterstitial");
	}

	public void CounterUp ()
	{
		Console.WriteLine("Admob CounterUp");
	}

	public void ShowInterstitial ()
	{
		Console.WriteLine("Admob ShowInterstitial");
	}

	public void FirstInterstitial ()
	{
		Console.WriteLine("Admob FirstInterstitial");
	}

	public void ShowInterstitialCounter ()
	{
		Console.WriteLine("Admob ShowInterstitialCounter");
	}
}

public class GooglePlayScript : MonoBehaviour
{
	public void SubmitScore (int score)
	{
		Console.WriteLine("GooglePlay SubmitScore " + score);
	}

	public void SendScore (int score)
	{
		Console.WriteLine("GooglePlay SendScore " + score);
	}

	public void ReportAchievement (string id)
	{
		Console.WriteLine("GooglePlay ReportAchievement " + id);
	}

	public void ShowLeaderBoard ()
	{
		Console.WriteLine("GooglePlay ShowLeaderBoard");
	}

	public void LoadAchievements ()
	{
		Console.WriteLine("GooglePlay LoadAchievements");
	}
}
