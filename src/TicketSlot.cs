/*
 * Shows a ticket count in a machine slot's text; the image is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketSlot : MonoBehaviour 
{
	public Image rewardImage;
	public Text countText;

	public void SetTicketSlot(int count)
	{
		countText.text = count.ToString();
	}
}
