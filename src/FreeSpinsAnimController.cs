/*
 * Shows the one spin-count object that matches a free-spins total, after hiding all the others.
 */
using UnityEngine;

public class FreeSpinsAnimController : MonoBehaviour
{
    public GameObject[]     SpinsNumbers;

    public void SetFreeSpins(int spins)
    {
        
        for (int i = 0; i < SpinsNumbers.Length; i++)
            SpinsNumbers[i].SetActive(false);

        // The index steps up every five spins: 5 gives 0, 10 gives 1 and 7 gives 0; totals below 5
        // give -1 and leave all objects hidden.
        int index = spins / 5 - 1;

        if (index >= 0 && index < SpinsNumbers.Length)
        {
            SpinsNumbers[index].SetActive(true);
        }
    }
}
