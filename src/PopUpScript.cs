using UnityEngine;

public class PopUpScript : MonoBehaviour
{
	public GameObject panel;
	
	public void StartUp ()
	{
		// Shows the popup's panel once the logo hands over.
		panel.SetActive(true);
	}
}
