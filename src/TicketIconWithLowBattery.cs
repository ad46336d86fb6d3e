/*
 * Shows this Image only when the player has both a ticket and some battery left; otherwise it is
 * hidden, rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketIconWithLowBattery : MonoBehaviour 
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
			if(GameDataManager.ticket > 0 && GameDataManager.batteryCount > 0)
			{
				icon.enabled = true;
			}
			
			else 
			{
				icon.enabled = false;
			}
		}
	}
}
