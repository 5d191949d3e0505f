/*
 * Ranks a five-card hand, from royal flush down to a pair of Jacks or higher, and reports which
 * dealt cards make up that rank. Hand.CheckResult first builds a copy of the cards sorted by
 * value, highest first. It then tries each rank test from strongest to weakest and stops at the
 * first one that passes. Each test reads the sorted copy but marks cards through each dealt card's
 * idx in a five-slot array that the returned PokerHandResult shares: 1 means the card is in the
 * combination and -1 means it is not. Deck holds a card array that can be copied and shuffled in
 * place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Result of one evaluation: the rank that was found, and for each dealt position 0 to 4, 1 when
/// that card belongs to the rank and -1 when it does not.
/// </summary>
[Serializable]
public class PokerHandResult
{
    public int[] findIdxAry;
    public HandResult handResult;
    public PokerHandResult()
    {
        findIdxAry = new int[] { -1, -1, -1, -1, -1 };
        handResult = HandResult.None;
    }
    public void ShowResult(int line)
    {
        Debug.LogError("Line "+line+" : " + handResult+ " "+string.Join("_",findIdxAry));
    }
}
[Serializable]
public class Deck
{
    [SerializeField]
    public Card[] CardAry;
    /// <summary>
    /// The copy gets its own array, so shuffling it leaves the source deck's order unchanged.
    /// </summary>
    public Deck(Deck deck)
    {
        CardAry = deck.CardAry.Clone() as Card[];
    }
    /// <summary>
    /// Fisher–Yates shuffle in place: as n walks down from the last index, that slot swaps with a
    /// random slot at or before it. Random.Range with int arguments excludes its upper bound, so
    /// n+1 lets k equal n and a card may stay put. With 5 cards, n takes 4, 3, 2, 1 and k is drawn
    /// from 0..4, then 0..3, and so on.
    /// </summary>
    public void Shuffle()
    {
        int n = CardAry.Length; 
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n+1);
            Card value = CardAry[k];
            CardAry[k] = CardAry[n];
            CardAry[n] = value;
        }
    }
}
/// <summary>
/// Five dealt cards and their rank tests. Every test assumes SortCardsByDescendingValue has run,
/// because the tests compare neighbours in sortCloneCards, where equal values sit next to each
/// other.
/// </summary>
public class Hand
{
    /// <summary>
    /// Cards in dealt order. Each card's idx picks its slot in findIdxAry, so idx must lie in 0 to
    /// 4.
    /// </summary>
    public List<Card> cards;
    public List<Card> sortCloneCards;

    /// <summary>
    /// Marks written by the tests. CheckResult hands this same array to its result.
    /// </summary>
    int[] findIdxAry;
    /// <summary>
    /// With Ace the highest Value, the sorted copy of a royal flush reads A K Q J 10, all of one
    /// suit. It marks all five cards.
    /// </summary>
    bool IsRoyalFlush()
    {
        if (sortCloneCards[0].value == Value.Ace && sortCloneCards[1].value == Value.King && sortCloneCards[2].value == Value.Queen &&
            sortCloneCards[3].value == Value.Jack && sortCloneCards[4].value == Value.Ten && IsFlush())
        {
            Array.Fill(findIdxAry, 1);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Calls IsStraight and IsFlush without marking, then marks all five cards only when both pass.
    /// A royal flush also passes this test, which is why CheckResult tries IsRoyalFlush first.
    /// </summary>
    bool IsStraightFlush()
    {
        if (IsStraight() && IsFlush()) {
            Array.Fill(findIdxAry, 1);
            return true; }
        return false;
    }
    bool IsFourOfAKind()
    {
        int count = sortCloneCards.Count;
        // With five sorted cards, i takes only 0 and 1, the two places where a run of four equal
        // values can start. For example, K K K K 3 matches at i = 0 and 9 5 5 5 5 matches at i =
        // 1. Marks go to every dealt card of that value, found by scanning the unsorted list.
        for (int i = 0; i < count - 3; i++)
        {
            if (sortCloneCards[i].value == sortCloneCards[i + 1].value &&
                sortCloneCards[i].value == sortCloneCards[i + 2].value &&
                sortCloneCards[i].value == sortCloneCards[i + 3].value)
            {
                for (int index = 0; index < count; index++)
                {
                    if (sortCloneCards[i].value == cards[index].value)
                    {
                        findIdxAry[cards[index].idx] = 1;
                    }
                }

                return true;
            }
        }
        return false;
    }
    bool IsFullHouse()
    {
        // Neither helper marks here because bCheck is false. Four of a kind also satisfies both
        // tests (K K K K 3 finds pairs at 0 and 2), so this relies on IsFourOfAKind being tried
        // first.
        if (IsTwoPair() && IsThreeOfAKind()) {
            Array.Fill(findIdxAry, 1);
            return true;
        }
        return false;
    }
    bool IsFlush(bool bCheck = false)
    {
        int count = sortCloneCards.Count;
        for (int i = 0; i < count - 1; i++)
        {
            // Compares each suit with the next one, and any difference ends the test, so it passes
            // only when all cards share one suit.
            if ((sortCloneCards[i].suit - sortCloneCards[i + 1].suit) != 0) return false;
        }

        // Marks only when CheckResult asks for it. The internal callers leave bCheck false, so a
        // partial test leaves no marks.
        if (bCheck)
            Array.Fill(findIdxAry, 1);

        return true;
    }
    /// <summary>
    /// Needs each sorted value to be exactly one below the previous one, e.g. 9,8,7,6,5, or an
    /// Ace above 5,4,3,2, where the Ace plays low. Any duplicate value fails at once.
    /// </summary>
    bool IsStraight(bool bCheck = false)
    {
        int count = sortCloneCards.Count;
        for (int i = 0; i < count - 1; i++)
        {
            if ((sortCloneCards[i].value - sortCloneCards[i + 1].value) != 1 &&
                !(i == 0 && sortCloneCards[0].value == Value.Ace && sortCloneCards[1].value == Value._5)) return false;

        }
        if (bCheck)
            Array.Fill(findIdxAry, 1);
        return true;
    }
    bool IsThreeOfAKind(bool bCheck = false)
    {
        int count = sortCloneCards.Count;
        // Checks windows of three sorted cards; for five cards i runs 0 to 2. For example, J 8 8 8
        // 2 matches at i = 1.
        for (int i = 0; i <count - 2; i++)
        {
            if (sortCloneCards[i].value == sortCloneCards[i + 1].value &&
                sortCloneCards[i].value == sortCloneCards[i + 2].value)
            {
                // Without bCheck this is a pure test, which is how IsFullHouse uses it.
                if (bCheck)
                {
                    
                    for (int index = 0; index < count; index++)
                    {
                        if (sortCloneCards[i].value == cards[index].value)
                        {
                            findIdxAry[cards[index].idx] = 1;
                        }
                    }
                }
                return true;
            }
        }
        return false;
    }
    bool IsTwoPair(bool bCheck = false)
    {
        // Finds the first adjacent equal pair, then searches for a second pair starting past that
        // pair's second card, so the same pair is not counted twice. With Q Q 9 9 4, the first
        // pair is at i = 0, pairIndex_One is 1, and the second search starts at i = 2 and finds 9
        // 9. With K 7 7 7 2, the first pair ends at index 2 and the search from index 3 finds
        // nothing.
        int pairIndex_One = 0;
        int pairCount = 0;
        int count = sortCloneCards.Count;
        // Ace is only a starting value. Both values are read only once pairCount reaches 2, and by
        // then each has been set.
        Value value_One = Value.Ace;
        Value value_two = Value.Ace;
        for (int i = 0; i <count - 1; i++)
        {
            if (sortCloneCards[i].value == sortCloneCards[i + 1].value)
            {
                pairIndex_One = i + 1;
                pairCount++;
                value_One = sortCloneCards[i].value;
                break;
            }
        }
        // When the first pair ends at index 3 or later, fewer than two cards remain after it, so
        // the second search is skipped.
        if (pairIndex_One < count - 2)
        {
            for (int i = pairIndex_One+1; i < count - 1; i++)
            {
                if (sortCloneCards[i].value == sortCloneCards[i + 1].value)
                {
                    pairCount++;
                    value_two = sortCloneCards[i].value;
                    break;
                }
            }
        }
        if (pairCount == 2)
        {
            if (bCheck)
            {
                for (int index = 0; index < count; index++)
                {
                    if (cards[index].value == value_One || cards[index].value == value_two)
                    {
                        findIdxAry[cards[index].idx] = 1;
                    }
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Marks every dealt card whose value equals the first adjacent pair of Jacks or higher.
    /// </summary>
    bool IsJaksOrBetter()
    {
        int count = sortCloneCards.Count;
        for (int i = 0; i < count - 1; i++)
        {
            if (sortCloneCards[i].value == sortCloneCards[i + 1].value)
            {
                if (sortCloneCards[i].value >= Value.Jack)
                {
                    for (int index = 0; index < count; index++)
                    {
                        if (sortCloneCards[i].value == cards[index].value)
                        {
                            findIdxAry[cards[index].idx] = 1;
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Copies each card before sorting, so cards keeps dealt order and idx still maps marks to
    /// dealt positions. The comparer compares x2 to x1, which puts the highest value first.
    /// </summary>
    public void SortCardsByDescendingValue() {
        sortCloneCards = cards.ConvertAll(x => new Card(x));
        sortCloneCards.Sort((x1, x2) => x2.value.CompareTo(x1.value));
    }

    public PokerHandResult CheckResult(){
        SortCardsByDescendingValue();
        PokerHandResult result = new PokerHandResult();
        // The result shares the array instead of getting a copy, so marks made by the tests below
        // reach the result.
        result.findIdxAry = findIdxAry;
        
        // Ranks are tried from strongest to weakest and the first match returns. This way a hand
        // that also satisfies a weaker test keeps its true rank, e.g. a straight flush that is
        // also a straight. Failing tests leave the marks untouched.
        if (IsRoyalFlush())
        {
            result.handResult = HandResult.RoyalFlush;
            return result;
        }
        else if (IsStraightFlush())
        {
            result.handResult = HandResult.StraightFlush;
            return result;
        }
        else if (IsFourOfAKind())
        {
            result.handResult = HandResult.FourOfAKind;
            return result;
        }
        else if (IsFullHouse())
        {
            result.handResult = HandResult.FullHouse;
            return result;
        }
        else if (IsFlush(true))
        {
            result.handResult = HandResult.Flush;
            return result;
        }
        else if (IsStraight(true))
        {
            result.handResult = HandResult.Straight;
            return result;
        }
        else if (IsThreeOfAKind(true))
        {
            result.handResult = HandResult.ThreeOfAKind;
            return result;
        }
        else if (IsTwoPair(true))
        {
            result.handResult = HandResult.TwoPair;
            return result;
        }
        else if (IsJaksOrBetter()) {
            result.handResult = HandResult.JaksOrBetter;
            return result;
        }
        return result;
    }

    public Hand()
    {
        cards = new List<Card>();
        // Every slot starts unmarked at -1, and the tests only ever write 1.
        findIdxAry = new int[] { -1, -1, -1, -1, -1 };

    }
    /// <summary>
    /// Logs the card values in the given order, each followed by "--".
    /// </summary>
    void ShowHand(List<Card> _cards)
    {
        string strVal = "";
        foreach (var item in _cards)
        {
            strVal += (item.value.ToString() + "--");
        }
        Debug.LogError(strVal);
    }
}
public class PokerHand :MonoBehaviour
{
    void Start(){
        // Evaluates a new Hand that has no cards added and logs the returned result with LogError.
        Hand hand = new Hand();

        Debug.LogError(hand.CheckResult());
    }
    void Update(){
    }
}
