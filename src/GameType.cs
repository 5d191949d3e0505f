/// <summary>
/// How a machine plays: reels paid by symbol lines, or each line scored as a poker hand.
/// </summary>
public enum GameType
{
	SlotMachine,
	PokerHand
}
