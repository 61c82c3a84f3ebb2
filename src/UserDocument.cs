/*
 * Saved player data: gold, experience with its derived level, and skill levels.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UserDocument {

	long goldCoins;
	/// <summary>
	/// 我们将金币乘以256保存
	/// </summary>
	public int GoldCoins {
		// The constructor's 25600 reads back as 100.
		get { return (int)(goldCoins >> 8); }
		set {
			goldCoins = ((long)value) << 8;
		}
	}

	float exp;
	float lastlevel;
	public float EXP{
		get { return exp; }
		set { 
			// Captures the level before the change so that LevelRate can measure progress from it.
			lastlevel = Level;
			exp = value; 
			Debug.Log(string.Format("Total EXP: {0}", exp));
		}
	}

	/// <summary>
	/// Zero EXP gives sqrt(0.01) + 0.9 = 1.0, which is level 1; 300 EXP gives 2.0, which is level
	/// 2.
	/// </summary>
	float floatlevel { get { return Mathf.Sqrt((exp + 2.5f)/250) + 0.9f; }}
	public int Level { get { return Mathf.FloorToInt(floatlevel);} }


	public float LevelRate{
		get { 
			float levelstartEXP = levelEXP(this.Level-1);
		    float levelendEXP = levelEXP(this.Level);
			return floatlevel - lastlevel;

		}
	}

	private float levelEXP(int level) {
		// Matches floatlevel at whole levels: level 2 gives 300 and level 3 gives 1100.
		return (Mathf.Pow(level, 2) * 250) - level * 450 + 200;
	}

	public SerializableDictionary<int, int> skillLevels;

	public UserDocument(){
		goldCoins = 25600;		
		skillLevels = new SerializableDictionary<int, int>();
		skillLevels.Add(0, 0);
	}
}
