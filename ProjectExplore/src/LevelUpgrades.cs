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
                // Example: 2 boost upgrades give 100 + 50 = 150, or 225 with BOOSTPLUS.
                return gotBOOSTPLUS ? (100 + (boostUpgradeList.Count * 25)) * 1.5f : 100 + (boostUpgradeList.Count * 25);
            }
		}

		public void AddHealthUpgrades(string String)
		{
            AddToList(healthUpgradeList, String);
		}

		public void AddArtifactOne(string String)
		{
            AddToList(artifactOneList, String);
		}

		public void AddArtifactTwo(string String)
		{
            AddToList(artifactTwoList, String);
		}

		public void AddArtifactThree(string String)
		{
            AddToList(artifactThreeList, String);
		}

		public void AddBoostUpgrades(string String)
		{
            AddToList(boostUpgradeList, String);
		}

        public void AddLevelComplete(string String)
        {
            AddToList(levelsCompleteList, String);
        }

        /// <summary>
        /// Level names are kept unique, so list counts equal the number of distinct levels.
        /// </summary>
        private void AddToList(List<string> stringList, string stringToAdd)
        {
            if (!stringList.Contains(stringToAdd))
                stringList.Add(stringToAdd);
        }

		/// <summary>
		/// Each list holds distinct level names, so one artifact number can be counted once per
		/// level.
		/// </summary>
		public int AmountOfArtifacts()
		{
			return artifactOneList.Count + artifactTwoList.Count + artifactThreeList.Count;
		}

	}
}
