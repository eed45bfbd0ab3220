/*
 * Opens the URL stored in link when Open is called.
 */
using UnityEngine;

public class SocialButton : MonoBehaviour {
	public string link;
	
	public void Open() {
		Application.OpenURL(link);
	}
}
