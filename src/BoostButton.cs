/*
 * Forwards a UI click to the game play manager's Boost call.
 */
using UnityEngine;

public class BoostButton : MonoBehaviour {

	public void OnClick()
    {
        MonoSingleton<GamePlayManager>.Instance.Boost();
    }
}
