/// <summary>
/// Poker hand ranks; each value is also the line multiplier the hand pays.
/// </summary>
public enum HandResult
{
	None = 0,
	JaksOrBetter = 1,
	TwoPair = 2,
	ThreeOfAKind = 3,
	Straight = 4,
	Flush = 6,
	FullHouse = 9,
	FourOfAKind = 25,
	StraightFlush = 50,
	RoyalFlush = 250
}
