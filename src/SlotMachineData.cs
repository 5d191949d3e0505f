/*
 * Holds one machine's configuration as a Unity asset: game type, line count, bet limits, theme art
 * and the symbol table whose indexes the wheels return. LoadCSVData fills that table's odds, types
 * and payouts from a CSV pay table.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "machinedata", menuName = "LOS/MachineData", order = 1)]
public class SlotMachineData : ScriptableObject
{
    public GameType gameType;

    public bool IsUnlocked;

	public int MaxLine;

    public int MinBet;

    public int MaxBet;

	public string ThemeName;

	public Sprite ThemeIcon;

	public string Special1;

	public string Special2;

	public bool UseReelStrip = false;

    public bool AllowDuplicates = false;

	[System.Serializable]
	public class SymbolInfo {
		public Sprite Icon = null;
		public int Odds = 20;
		public int[] Payouts = null;
		public int SymbolType = 0;
        public Value value;
        public Suit suit;
    }

    public SymbolInfo[] Symbols = null;

    public string assetPath;

	// Sound for this machine :
	public AudioClip bgMusic = null;

	// Play table :
	public TextAsset CSVData = null;

    /// <summary>
    /// Reads the CSV only for slot machines. The first row is skipped as a header, so row i+1 fills
    /// Symbols[i]; columns 1 and 2 give odds and type, columns 3 to 7 the five payouts, and column
    /// 0 is not read.
    /// </summary>
    public void LoadCSVData ()
    {
        switch (gameType)
        {
            case GameType.SlotMachine:
                {
                    string[] lines = CSVData.text.TrimEnd().Split(new[] { "\n"[0] });
                    int symbolCount = lines.Length - 1;
                    // Extra CSV rows beyond the Symbols array are ignored. A trailing newline is
                    // trimmed first, so it gives no empty row.
                    if (symbolCount > Symbols.Length) {
                        symbolCount = Symbols.Length;
                    }
                    for (int i = 0; i < symbolCount; i++)
                    {
                        string[] line = lines[i + 1].Split(new[] { ',' });
                        Symbols[i].Odds = int.Parse(line[1]);
                        Symbols[i].SymbolType = int.Parse(line[2]);
                        Symbols[i].Payouts = new int[5];
                        for (int j = 0; j < 5; j++)
                        {
                            Symbols[i].Payouts[j] = int.Parse(line[3 + j]);
                        }
                    }
                }
                break;
            case GameType.PokerHand:
                {
                    break;
                }
            default:
                break;
        }
    }

    string[] cardsValueAry = new string[] { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
    string[] cardsSuitAry = new string[] { "a", "b", "c", "d" };
    public void CheckData()
    {
    }
}
