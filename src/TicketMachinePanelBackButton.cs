/*
 * Closes the ticket machine panel, then reports a machine use event.
 */
using UnityEngine;

public class TicketMachinePanelBackButton : ButtonBase
{
	public void OnClick()
	{
		UIManager.Instance.TurnOffTicketMachinePanel();

		AppEventManager.Instance.SendAppEventTicketMachineUsed();
	}
}
