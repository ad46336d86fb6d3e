/*
 * Hides this Image while the player holds any ticket and shows it otherwise, rechecking on enable
 * and on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsIcon : MonoBehaviour 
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
			else 
			{
				icon.enabled = true;
			}
		}
	}
}
