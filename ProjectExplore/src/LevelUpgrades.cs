/*
 * Holds the player's collected upgrades: flags for one-time abilities, plus lists of level names
 * where each kind of collectible was taken. Each Add method records a level name at most once, so
 * a list's count is the number of distinct levels it came from; BoostLimit and AmountOfArtifacts
 * derive totals from those counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProjectExplore
{
	public class LevelUpgrades
	{
		public bool gotSERGUNPLUS;
		public bool gotBOOSTPLUS;
		public bool gotSERBOMBPLUS;
		public bool gotPHASESHOTPLUS;
		public bool gotSERGUN;
		public bool gotBOOST;
		public bool gotPHASESHOT;
		public bool gotSERBOMB;
        public bool gotSHIELD;

		public List<string> healthUpgradeList;
		public List<string> artifactOneList;
		public List<string> artifactTwoList;
		public List<string> artifactThreeList;
		public List<string> boostUpgradeList;
        public List<string> levelsCompleteList;

		public LevelUpgrades()
		{
			healthUpgradeList = new List<string>();
			artifactOneList = new List<string>();
			artifactTwoList = new List<string>();
			artifactThreeList = new List<string>();
			boostUpgradeList = new List<string>();
            levelsCompleteList = new List<string>();
		}

		public float BoostLimit
		{
			get
            {
                // Base 100 plus 25 per boost upgrade, times 1.5 with gotBOOSTPLUS. Example: 2
                // upgrades give 150, or 225 with the flag.
                return gotBOOSTPLUS ? (100 + (boostUpgradeList.Count * 25)) * 1.5f : 100 + (boostUpgradeList.Count * 25);
            }
		}

		public void AddHealthUpgrades(string levelName)
		{
            AddToList(healthUpgradeList, levelName);
		}

		public void AddArtifactOne(string levelName)
		{
            AddToList(artifactOneList, levelName);
		}

		public void AddArtifactTwo(string levelName)
		{
            AddToList(artifactTwoList, levelName);
		}

		public void AddArtifactThree(string levelName)
		{
            AddToList(artifactThreeList, levelName);
		}

		public void AddBoostUpgrades(string levelName)
		{
            AddToList(boostUpgradeList, levelName);
		}

        public void AddLevelComplete(string levelName)
        {
            AddToList(levelsCompleteList, levelName);
        }

        private void AddToList(List<string> stringList, string stringToAdd)
        {
            // Skipping duplicates stops a level's item from raising a count twice.
            if (!stringList.Contains(stringToAdd))
                stringList.Add(stringToAdd);
        }

		public int AmountOfArtifacts()
		{
			return artifactOneList.Count + artifactTwoList.Count + artifactThreeList.Count;
		}

	}
}
