/*
 * Shows this Image while the player holds any ticket and hides it otherwise, rechecked on enable
 * and every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketIcon : MonoBehaviour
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
				icon.enabled = true;
			}
			else
			{
				icon.enabled = false;
			}
		}
	}
}
