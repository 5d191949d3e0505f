/*
 * Fills the level-up screen: writes the new level, parks every reward prefab hidden under
 * NotRewardedParent, then moves each earned reward under RewardParent and shows it. Rewards is
 * used by fixed index: 0 for max bet, 1 for a new machine, 2 for bonus chips.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpController : MonoBehaviour
{
    public Text VIPLevelNumber;

    public GameObject RewardParent;
    public GameObject NotRewardedParent;

    public GameObject[] Rewards;

    public GameObject MachineButtons;

    public void ShowVIPLevelUp (int newLevel, int newMaxBet, bool newMachine, int bonusChips)
    {
        VIPLevelNumber.text = newLevel.ToString();

		// Stays hidden unless newMachine is true, when it is shown again with the machine reward.
		MachineButtons.SetActive(false);

        // Hide all the prefabs for the rewards
        for (int i = 0; i < Rewards.Length; i++)
        {
            // Resetting every prefab first keeps rewards from an earlier call from lingering.
            Rewards[i].SetActive(false);
            Rewards[i].transform.SetParent(NotRewardedParent.transform);
        }

        // New Max Bet!
        if (newMaxBet > 0)
        {
            Rewards[0].SetActive(true);
            Rewards[0].transform.SetParent(RewardParent.transform);
            // N0 adds group separators, so 250000 shows as 250,000 under an English culture.
            Rewards[0].GetComponentInChildren<Text>().text = "New max bet\n" + newMaxBet.ToString("N0");
        }

        // New Machine!
        if (newMachine)
        {
            Rewards[1].SetActive(true);
            Rewards[1].transform.SetParent(RewardParent.transform);
			MachineButtons.SetActive(true);
        }

        // Bonus Chips!
        if (bonusChips > 0)
        {
            Rewards[2].SetActive(true);
            Rewards[2].transform.SetParent(RewardParent.transform);
            Rewards[2].GetComponentInChildren<Text>().text = bonusChips.ToString("N0") + "\nBonus coins!";
        }
    }
}
