using UnityEngine;

/// <summary>
/// Card ranks start at 0 for two; negative values mark a card back and the two joker kinds.
/// </summary>
public enum Value
{
	_2, _3, _4, _5, _6, _7, _8, _9, _10, J, Q, K, A,
	Ten = _10, Jack = J, Queen = Q, King = K, Ace = A,
	_0 = -1,	// Card Back
	_card = -3,	// JOKER (technically same value as ACES)
	_joker = -2	// JOKER (technically same value as EVERYTHING)
}

/// <summary>
/// _0 and _joker share -1, so a joker's suit can't be told from a card back's.
/// </summary>
public enum Suit
{
	Spades, Hearts, Diamonds, Clubs,
	_0 = -1,
	_joker = -1
}

[System.Serializable]
public class Card
{
	[SerializeField] public int idx;
	[SerializeField] public Suit suit;
	[SerializeField] public Value value;

	public Card(int idx, Value value, Suit suit)
	{
		this.idx = idx;
		this.value = value;
		this.suit = suit;
	}

	/// <summary>
	/// Copy constructor; the fields are all values, so the copy is independent.
	/// </summary>
	public Card(Card card)
	{
		this.idx = card.idx;
		this.value = card.value;
		this.suit = card.suit;
	}
}
