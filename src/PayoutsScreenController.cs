/*
 * Builds the payout table for the player's selected machine whenever it is enabled. Slot machines
 * get one row per symbol, with payouts scaled by the current bet. Poker-hand machines show the
 * line panel that matches their line count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PayoutsScreenController : MonoBehaviour
{
    public List<PayoutsItem> PayoutObjects;
    public GameObject[] Lines;
    public Machines Machine;
    public int SymbolType;

    void OnEnable()
    {
        int machine = GlobalVars.Instance.Player.SelectedMachine;

        // Rows left from another machine are hidden; the slot rows below show again.
        foreach (PayoutsItem item in PayoutObjects) item.gameObject.SetActive(false);

		if (Machine.MachinesData[machine].gameType == GameType.SlotMachine)
		{
			// SET UP ALL the payouts
			int SymbolCount = Machine.MachinesData[machine].Symbols.Length - 1;

			// Capped at nine rows: a machine with 12 symbols shows symbols 0 to 8, and the last
			// symbol is never shown.
			if (SymbolCount > 9) SymbolCount = 9;

			int obj = 0;

			// LOOP through symbols (ignore the scatter icon)
			for (int i = 0; i < SymbolCount; i++)
			{
				PayoutObjects[obj].Icon.sprite = Machine.MachinesData[machine].Symbols[i].Icon;

				// LOOP through payout data
				for (int j = 0; j < 5; j++)
				{
					int value = j + 1;
					// Texts fill in reverse: j = 0 (count 1) goes to text 4 and j = 4 (count 5) to
					// text 0; a zero payout leaves the text empty.
					int textObject = 4 - j;
					ulong payout = ((ulong)Machine.MachinesData[machine].Symbols[i].Payouts[j]) * GlobalVars.Instance.Player.Bet;

					if (payout != 0)
					{
						PayoutObjects[obj].PayoutTexts[textObject].text = value.ToString() + " - " + payout.ToString();
					}
					else
					{
						PayoutObjects[obj].PayoutTexts[textObject].text = "";
					}
				}

				PayoutObjects[obj].gameObject.SetActive(true);
				obj++;
			}
		}

		else if (Machine.MachinesData[machine].gameType == GameType.PokerHand)
		{
			int numLines = Machine.MachinesData[machine].MaxLine;

			for (int i = 0; i < Lines.Length; i++)
				Lines[i].SetActive(false);

			// Only 1, 3, 6 or 9 lines show a panel; any other count leaves every panel hidden.
			if (numLines == 1) { Lines[0].SetActive(true); return; }
			if (numLines == 3) { Lines[1].SetActive(true); return; }
			if (numLines == 6) { Lines[2].SetActive(true); return; }
			if (numLines == 9) { Lines[3].SetActive(true); return; }
		}
	}
}
