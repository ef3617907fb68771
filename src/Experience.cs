using UnityEngine;

/// <summary>
/// The player's experience and level, kept in the character prefs. Level n needs 100 * n
/// experience in total; each level-up gives the skills screen the points the new levels earn.
/// </summary>
public class Experience : MonoBehaviour {
	
	public int curLvl = 0;
	public int maxLvl = 50;
	public int exp = 0;
	public StatsCollector stats;
	
	void Awake ()
	{
		exp = CharPrefs.Current().GetInt("Experience", exp);
		curLvl = CharPrefs.Current().GetInt("Level", curLvl);
	}
	
	public void AddjustCurrentExperience (int n)
	{
		exp += n;
		Debug.Log("EXPERIENCE: +" + n + ", total " + exp);
		int points = stats.CalculateSkillPoints();
		while (curLvl < maxLvl && exp >= ExperienceForLevel(curLvl + 1))
		{
			curLvl++;
			Debug.Log("EXPERIENCE: Level " + curLvl);
		}
		stats.skillPoints += stats.CalculateSkillPoints() - points;
		CharPrefs.Current().SetInt("Experience", exp);
		CharPrefs.Current().SetInt("Level", curLvl);
		CharPrefs.Current().Save();
	}
	
	static int ExperienceForLevel (int level)
	{
		return 100 * level;
	}
}
