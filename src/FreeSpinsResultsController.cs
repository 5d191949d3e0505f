/*
 * Writes the free-spins summary, with the amount won grouped by the N0 format in the current
 * culture, such as 12345 shown as 12,345.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinsResultsController : MonoBehaviour
{
    public Text FreeSpinsInfo;

    public void SetInfo(ulong amountWon, int spinsEarned)
    {
        FreeSpinsInfo.text = "You have won " + amountWon.ToString("N0") + "\nfrom " + spinsEarned.ToString() + " Free Spins!";
    }
}
