/*
 * Opens the ticket machine panel through UIManager when clicked.
 */
using UnityEngine;

public class TicketMachineButton : ButtonBase 
{
	public void OnClick()
	{
		UIManager.Instance.TurnOnTicketMachinePanel();
	}
}
