/*
 * Initializes the Facebook SDK when the object wakes, reports app activation once the SDK is
 * ready, and freezes game time while the SDK hides the game.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoSingleton<FacebookManager> {

	void Awake()
	{
		// Initialize the Facebook SDK
		if (!FB.IsInitialized) {
			FB.Init (InitCallback, OnHideUnity);
		} else {
			FB.ActivateApp ();
		}
	}

	void InitCallback ()
	{
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
}
