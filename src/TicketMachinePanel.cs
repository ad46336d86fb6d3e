/*
 * Runs the ticket machine: a spin picks a ticket count, shows it in the middle of three slots,
 * then counts the tickets out one at a time. Spin locks the back, sale and spin buttons.
 * processSpin chooses the result, and processGetTicket starts the first ticket animation.
 * IncreaseGetTicket either triggers the next ticket or, once the result is reached, sends the
 * tickets off, unlocks the buttons and reports the earnings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TicketMachinePanel : MonoBehaviour 
{
	public TicketSlot[] ticketResultSlots;
	public Animator machineAnimator;
	public Animator ticketAnimator;
	public Animator effectAnimator;

	/// <summary>
	/// machineUseCount counts spins since the last Init; getTicket counts the tickets shown so far
	/// in the current spin.
	/// </summary>
	public static int machineUseCount;
	public static int ticketSaleOpenCount;
	public static int infoType;
	public static int getTicket;

	public GameObject getTicketTextObj;
	public Text getTicketText;

	public TicketMachineSpinButton spinButton;

	public Button ticketSaleButton;

	public GameObject speechBubbleA;
	public GameObject speechBubbleB;
	public GameObject speechBubbleC;

	/// <summary>
	/// Parallel lists: each count in rewardCountLists has its percent weight at the same index, and
	/// GetResultTicket reads five entries of each.
	/// </summary>
	public List<int> rewardCountLists = new List<int>() { 1,2,3,5,10 };
	public List<int> resultProbabilityLists = new List<int>() { 50, 35, 10, 3, 2 };

	public static int resultTicket = 1;

	public void Init()
	{
		machineUseCount = 0;
		ticketSaleOpenCount = 0;

		RefreshSpeechBubble();

		spinButton.SetButtonEnable(true);

		effectAnimator.gameObject.SetActive(false);
		getTicketTextObj.SetActive(false);

		SetAllInitReward();
	}

	public void Start()
	{
		Debug.Log("@@@@ STart");
		spinButton.SetButtonState(ButtonState.On);

		effectAnimator.gameObject.SetActive(false);
		getTicketTextObj.SetActive(false);

		SetAllInitReward();
	}

	private void RefreshSpeechBubble()
	{
		// Fewer than two spins ever shows bubble A; after that, B if tickets were bought and C if
		// not. infoType records which one is showing.
		if(GameDataManager.machineTotalUseCount >= 2)
		{
			if(!GameDataManager.isTicketPurchased)
			{
				infoType = 3;

				speechBubbleA.SetActive(false);
				speechBubbleB.SetActive(false);
				speechBubbleC.SetActive(true);
			}
			else
			{
				infoType = 2;

				speechBubbleA.SetActive(false);
				speechBubbleB.SetActive(true);
				speechBubbleC.SetActive(false);
			}
		}
		else
		{
			infoType = 1;

			speechBubbleA.SetActive(true);
			speechBubbleB.SetActive(false);
			speechBubbleC.SetActive(false);
		}
	}

	public void ShowBigWinEffect()
	{
		StartCoroutine(processShowBigWinEffect());
	}

	IEnumerator processShowBigWinEffect()
	{
		effectAnimator.gameObject.SetActive(true);
		SoundManager.Instance.PlaySound(SoundType.sfx_adpass_jackpot);

		yield return new WaitForSeconds(2.0f);

		effectAnimator.gameObject.SetActive(false);
	}

	public void Spin()
	{
		machineUseCount++;

		SoundManager.Instance.PlaySound(SoundType.sfx_adpass_push);
		Debug.Log("SPIN!!!!");

		UIManager.Instance.ticketMachineBackButton.GetComponent<Button>().interactable = false;
		ticketSaleButton.interactable = false;

		spinButton.SetButtonEnable(false);

		machineAnimator.SetTrigger("Play");

		getTicketTextObj.SetActive(false);

		StartCoroutine(processSpin());
	}

	private int GetResultTicket()
	{
		// The total is raised before this call, so the first spin ever gives 2 tickets and the
		// second gives 5.
		if(GameDataManager.machineTotalUseCount == 1)
		{
			return 2;
		}
		else if(GameDataManager.machineTotalUseCount == 2)
		{
			return 5;
		}

		// Walks the cumulative weights 50, 85, 95, 98, 100; for example, a roll of 90 passes 50
		// and 85 and stops at 95, giving 3 tickets. The final return of 1 is reached only if the
		// weights sum below the roll.
		int randValue = Random.Range(1, 101);

		int sum = 0;
		for (int i = 0; i < 5; i++)
		{
			sum += resultProbabilityLists[i];

			if (sum >= randValue)
			{
				return rewardCountLists[i];
			}
		}

		return 1;
	}

	IEnumerator processSpin()
	{
		GameDataManager.machineTotalUseCount++;
		resultTicket = GetResultTicket();
		SetAllResultReward(resultTicket);

		yield return new WaitForSeconds(1.4f);

		// A result of 5 or more also plays the big win effect, as on the second spin ever.
		if(resultTicket >= 5)
		{
			ShowBigWinEffect();
		}

		yield return StartCoroutine(processGetTicket());
	}

	public void IncreaseGetTicket()
	{
		getTicketTextObj.SetActive(true);

		getTicket++;
		Debug.Log("IncreaseGetTicket / getTicket / " + getTicket);
		getTicketText.text = getTicket.ToString();

		SoundManager.Instance.PlaySound(SoundType.sfx_adpass_count);

		// With a result of 3, for example, the first and second calls trigger the next ticket, and
		// the third call finishes.
		if(getTicket < resultTicket)
		{
			ticketAnimator.SetTrigger("Get");
			SoundManager.Instance.PlaySound(SoundType.sfx_adpass_ticketout);
		}
		else
		{
			EffectManager.Instance.SpawnMoveTicketEffForMachine(resultTicket);
			spinButton.SetButtonEnable(true);
			UIManager.Instance.ticketMachineBackButton.GetComponent<Button>().interactable = true;
			ticketSaleButton.interactable = true;

			AppEventManager.Instance.SendAppEventTicketEarned(resultTicket, "Machine");
		}
	}

	IEnumerator processGetTicket()
	{
		yield return null;

		// Reset one frame after the spin logic, before the first ticket animation.
		getTicket = 0;
		ticketAnimator.SetTrigger("Get");
		SoundManager.Instance.PlaySound(SoundType.sfx_adpass_ticketout);
	}

	private void SetAllInitReward()
	{
		for(int i = 0; i < 3; i++)
		{
			SetRandomRewardAt(i);
		}
	}

	private void SetAllResultReward(int result)
	{
		// Slot 1 is the middle slot and holds the real result; the outer slots get random counts.
		SetRewardAt(1, result);

		SetRandomRewardAt(0);
		SetRandomRewardAt(2);
	}

	private void SetRewardAt(int index, int value)
	{
		ticketResultSlots[index].SetTicketSlot(value);
	}

	private void SetRandomRewardAt(int index)
	{
		int randValue = Random.Range(0, 5);

		ticketResultSlots[index].SetTicketSlot(rewardCountLists[randValue]);
	}
}
