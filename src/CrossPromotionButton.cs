/*
 * Opens the target app link held by CM_main.instance when clicked.
 */
using UnityEngine;

public class CrossPromotionButton : MonoBehaviour 
{
	public void OnClick()
	{
		Debug.Log("CrossPromotionButton");
		Application.OpenURL(CM_main.instance.TargetAppUrl);
	}
}
