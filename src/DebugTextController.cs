/*
 * Shows the player's total spin count in the attached Text, rewritten every frame from GlobalVars;
 * Awake caches the component that SetText writes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugTextController : MonoBehaviour
{
    Text DebugText;

    public void SetText(string text)
    {
        DebugText.text = text;
    }

    void Awake()
    {   
        Text myText = GetComponent<Text>();
        DebugText = myText;
    }

    // Update is called once per frame
    void Update()
    {
        SetText("Total Spins: " + GlobalVars.Instance.Player.Spins.ToString());
    }
}
