/*
 * One payout row: a symbol icon plus texts, with the highest count first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PayoutsItem : MonoBehaviour
{
    public Image Icon;
    public List<Text> PayoutTexts;
}
