/*
 * Redeems a typed code for chips, once per code. OKPressed rejects blank or all-space input and
 * otherwise calls CheckCode. CheckCode uses the lowercase code as a SaveManager key to tell
 * whether the code was already redeemed. It then matches the code against GlobalVars.CodeList and,
 * on a match, credits the chips, marks the code as used and saves. Every outcome writes a message
 * to StatusText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CodeEntry : MonoBehaviour
{
    public InputField                   CodeField;
    public Button                       OKbutton;
    public Text                         StatusText;
    string                              myCode;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnable()
    {
        StatusText.text = "Enter Code Above";
    }

    /// <summary>
    /// Writes the shared GlobalVars.HACKISENTERINGCODE flag; the empty-input path in OKPressed sets
    /// it to true as well.
    /// </summary>
    public void SetHACKISENTERINGCODE(bool value)
    {
        GlobalVars.Instance.HACKISENTERINGCODE = value;


    }



    /// <summary>
    /// Waits one frame, then clears the selection and sets it again so the input field regains
    /// focus.
    /// </summary>
    IEnumerator SelectNamefieldLater()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(CodeField.gameObject);
    }

    public void OKPressed()
    {
        myCode = CodeField.text;
        // Ends true only when the code holds at least one non-space character, and CheckCode runs
        // only then.
        bool empty = false;


        // Empty input puts focus back on the field and then shows the invalid message.
        if (myCode == "")
        {
            empty = false;
            StartCoroutine(SelectNamefieldLater());
            GlobalVars.Instance.HACKISENTERINGCODE = true;
        }
        else
        {
            char[] chars = myCode.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] != ' ')
                {
                    empty = true;
                }
            }

        }

        if (empty)
            CheckCode();
        else
        {
            StatusText.text = "Code invalid\n\nPlease check the code and try again.";
        }
    }



    public void CheckCode()
    {
        bool CodeCorrect         = false;
        bool CodeAlreadyRedeemed = false;
        int chipsWon = 0;
        string codeKey = myCode.ToLower();


        // A stored nonzero value under the lowercase code means it was redeemed before, so the
        // list is not searched.
        if (SaveManager.GetInt(codeKey, 0) == 0)
        {

                for (int i = 0; i < GlobalVars.Instance.CodeList.Count; i++)
                {
                    // Codes are matched in lowercase, so CodeList entries must be stored in
                    // lowercase to match; if several entries match, the last one's chips count.
                    if (myCode.ToLower() == GlobalVars.Instance.CodeList[i].code)
                    {
                        CodeCorrect = true;
                        chipsWon = GlobalVars.Instance.CodeList[i].chips;
                    }
                }
                


        }
        else
            CodeAlreadyRedeemed = true;

        if (CodeCorrect)
        {

            GlobalVars.Instance.Player.Chips += (ulong)chipsWon;
            // Storing 1 under the key makes every later attempt with this code, in any letter
            // case, report already redeemed.
            SaveManager.SetInt(codeKey, 1);
            GlobalVars.Instance.SaveData();


            StatusText.text = "Congratulations!\n\nYou have earned\n" + chipsWon + "\nchips!";
           
            GoogleAnalyticsController.reportCodeSuccess(myCode);


        }
        else
        {
            if (CodeAlreadyRedeemed)
            {
                StatusText.text = "Code has already been redeemed.\n\nPlease try another code.";

            }
            else
            {
                StatusText.text = "Code invalid\n\nPlease check the code and try again.";
            }
        }


    }
}
