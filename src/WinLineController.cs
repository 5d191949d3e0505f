/*
 * Toggles a fixed set of bet-line objects: all are hidden on wake and by ClearLines, and
 * ShowBetLine reveals one by index, ignoring indices outside the array.
 */
using UnityEngine;

public class WinLineController : MonoBehaviour {

    public GameObject[] BetLines;

    void Awake()
    {
        ClearLines();    
    }

    public void ClearLines()
    {
        for (int Index = 0; Index < BetLines.Length; Index++)
        {
            BetLines[Index].SetActive(false);
        }
    }

    public void ShowBetLine(int line)
    {
        if (line < 0 || line >= BetLines.Length)
        {
            return;
        }
        BetLines[line].SetActive(true);
    }
}
