/*
 * Shows this Image only when the player has no tickets but some battery left; with tickets, or
 * with neither, it stays hidden, rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsIconWithLowBattery : MonoBehaviour 
{
	private Image icon;
	
	private void Awake()
	{
		icon = GetComponent<Image>();
	}
	
	private void OnEnable()
	{
		Refresh();
	}
	
	private void Update() 
	{
		Refresh();
	}

	private void Refresh()
	{
		if(icon != null)
		{
			if(GameDataManager.ticket > 0)
			{
				icon.enabled = false;
			}
			else if(GameDataManager.batteryCount > 0) //배터리 잔량이 있을때는
			{
				icon.enabled = true;
			}
			else  //티켓도 없고 배터리도 없을때는 안보임
			{
				icon.enabled = false;
			}
		}
	}
}
