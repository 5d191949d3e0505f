/*
 * Holds the VIP level table, parsed from a CSV in Awake. It answers bet, experience, chip reward
 * and machine-unlock queries by player level. Every query maps a 1-based level to a row through
 * MaxIndexForLevels, and bet stepping shares one BetIndex across calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class VIPLevelController : MonoBehaviour
{
	public TextAsset ImportData;

    public class VIPLevel
    {
        public string Name;
        public string Description;
		public ulong MinBet;
		public ulong MaxBet;
        public int NumBets;
        public ulong XPNeeded;
        public ulong ChipReward;
        public bool NewMachine;
        public bool BonusSpin;
		public ulong[] BetLevels;
    }
    
	public List<VIPLevel> Levels;

	private int BetIndex = 0;

	private void Awake()
    {
		//Now read the levels from the CSV file
        if(Levels == null)
        {
            // Row 0 is a header and is skipped. Columns 1, 2, 3, 6, 9 and 10 give min bet, max
            // bet, bet count, XP, chip reward and the new-machine flag, while Name and Description
            // are built from the row number.
            string[] lines = ImportData.text.TrimEnd().Split("\n"[0]);		 
	    	// A trailing newline is trimmed first, so no empty last entry is parsed.
	    	int lineCount = lines.Length - 1;   	    	
            Levels = new List<VIPLevel>();
            for (int i = 1; i <= lineCount; ++i)
        	{
          		string[] Fields = lines[i].Split(',');
                VIPLevel newLvl = new VIPLevel();
                newLvl.Name = "Level " +i.ToString();
                newLvl.Description = "You Da Man " + i.ToString();
				newLvl.MinBet =  ulong.Parse(Fields[1]);
				newLvl.MaxBet =   ulong.Parse(Fields[2]);
                newLvl.NumBets = int.Parse(Fields[3]);
				newLvl.XPNeeded =   ulong.Parse(Fields[6]);
        		newLvl.ChipReward =   ulong.Parse(Fields[9]);
                newLvl.NewMachine = string.IsNullOrEmpty(Fields[10]) == false;
                newLvl.BonusSpin = false;
				newLvl.BetLevels = new ulong[newLvl.NumBets];
				newLvl.BetLevels[0] = newLvl.MinBet;
				newLvl.BetLevels[newLvl.BetLevels.Length-1] = newLvl.MaxBet;
				// Inner steps are spaced evenly, multiplying before the integer division. For
				// example, MinBet 100, MaxBet 1000 and NumBets 4 give steps of 100, 400, 700 and
				// 1000.
				for(int j=1;j<newLvl.BetLevels.Length-1;j++) {
					newLvl.BetLevels[j] = newLvl.MinBet + (newLvl.MaxBet - newLvl.MinBet) * (ulong)j/ (ulong)(newLvl.NumBets-1);
				}


                Levels.Add(newLvl);
        	 }
        }
        if(GlobalVars.Instance.CheckLevels == true)
        {
	        UpdateLevelsForOldUsers();
        }
        
	}
    
	private int MaxIndexForLevels(int level)
    {
        // Level 1 is row 0. A level of 0 or below maps to row 0, and a level past the table maps
        // to the last row, so level 5 with three rows gives 2.
        int max = level-1;
        if(max<0)  {  max = 0;  }
        if(max >= Levels.Count)  {  max = Levels.Count-1; }
        return max;
    }

	public ulong GetNextBet(int level)
    {
        int max = MaxIndexForLevels(level);
		// BetIndex wraps from the last step back to 0, and GetPrevBet wraps the other way.
		// GetMaxBet moves it to the last step, while GetMinBet leaves it unchanged.
		BetIndex++;
		if(BetIndex >= Levels[max].NumBets) {
			BetIndex = 0;
		}
        return Levels[max].BetLevels[BetIndex];
	}
    
	public ulong GetPrevBet(int level)
    {
        int max = MaxIndexForLevels(level);
		BetIndex--;
		if(BetIndex <  0) {
			BetIndex = Levels[max].NumBets - 1;
		}
        return Levels[max].BetLevels[BetIndex];
	}

	public ulong GetMaxBet(int level) {
		int max = MaxIndexForLevels(level);
		BetIndex = Levels[max].NumBets - 1;
		return Levels[max].BetLevels[BetIndex];
	}

	public ulong GetMinBet(int level) {
		int max = MaxIndexForLevels(level);
		return Levels[max].BetLevels[0];
	}
	
	public ulong GetExperienceTarget(int level)
    {
        int max = MaxIndexForLevels(level);
		return Levels[max].XPNeeded;
	}
    
	public ulong GetChipsForLevel(int level)
    {
        int max = MaxIndexForLevels(level);
		return Levels[max].ChipReward;
	}
    
	public bool UnlockNewMachineForLevel(int level)
    {
        int max = MaxIndexForLevels(level);
		return Levels[max].NewMachine;
	}
    
	private void UpdateLevelsForOldUsers()
    {
        for(int i = 0; i < Levels.Count; ++i)
        {
			// Each pass whose target is met adds one to Level. Because i goes through
			// MaxIndexForLevels, passes 0 and 1 both use row 0's XPNeeded. The last line then sets
			// Level to its new value minus one, clamped to the table's rows.
			if((ulong)GlobalVars.Instance.Player.Experience >= GetExperienceTarget(i))
            {
				GlobalVars.Instance.Player.Level++;
            }
        }
        GlobalVars.Instance.Player.Level = MaxIndexForLevels(GlobalVars.Instance.Player.Level);
	}
}
