/*
 * Shows this Image only while earned coins are above zero, rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnedCoinImage : MonoBehaviour 
{
	void Update () 
	{
		if(GameDataManager.earnedCoin <= 0)
		{
			GetComponent<Image>().enabled = false;
		}
		else
		{
			GetComponent<Image>().enabled = true;
		}
	}
}
