/*
 * Spin button with separate on, pressed and off looks. A click while enabled shows a rewarded ad
 * of type TicketMachine with no callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TicketMachineSpinButton : ButtonBase, IPointerDownHandler, IPointerUpHandler
{
	public GameObject objOn;
	public GameObject objPressed;
	public GameObject objOff;

	public TicketMachinePanel ticketMachinePanel;

	/// <summary>
	/// Static, so every instance shares this flag and it keeps its value after the panel is closed.
	/// </summary>
	public static bool isButtonEnable = true;

	public void OnClick()
	{
		Debug.Log("OnClick 1");
		if(isButtonEnable == false)
		{
			return;
		}

		Debug.Log("OnClick 2");
		AdManager.Instance.ShowRewardAVIAd(AdRewardType.TicketMachine, null);
	}

	/// <summary>
	/// TicketMachinePanel turns this off during a spin and back on once all tickets are counted.
	/// </summary>
	public void SetButtonEnable(bool enable)
	{
		isButtonEnable = enable;

		if(isButtonEnable)
		{
			SetButtonState(ButtonState.On);
		}
		else 
		{
			SetButtonState(ButtonState.Off);
		}
	}

	public void SetButtonState(ButtonState state)
	{
		// Every look is cleared first, so only the one for the new state shows.
		objOn.SetActive(false);
		objPressed.SetActive(false);
		objOff.SetActive(false);

		switch (state)
		{
			case ButtonState.On:
				objOn.SetActive(true);
				break;
			case ButtonState.Pressed:
				objPressed.SetActive(true);
				break;
			case ButtonState.Off:
				objOff.SetActive(true);
				break;
		}
	}

	public void OnPointerDown(PointerEventData data)
	{
		if(isButtonEnable)
		{
			SetButtonState(ButtonState.Pressed);
		}
	}

	/// <summary>
	/// On release the look returns to on, or to off if the button was disabled while held.
	/// </summary>
	public void OnPointerUp(PointerEventData data)
	{
		if(isButtonEnable)
		{
			SetButtonState(ButtonState.On);
		}
		else 
		{
			SetButtonState(ButtonState.Off);
		}
	}
}
