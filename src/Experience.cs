using UnityEngine;

/// <summary>
/// The player's experience and level, kept in the character prefs. Level n needs 100 * n
/// experience in total.
/// </summary>
public class Experience : MonoBehaviour {
	
	public int curLvl = 0;
	public int maxLvl = 50;
	public int exp = 0;
	
	void Awake ()
	{
		exp = CharPrefs.Current().GetInt("Experience", exp);
		curLvl = CharPrefs.Current().GetInt("Level", curLvl);
	}
	
	public void AddjustCurrentExperience (int n)
	{
		exp += n;
		Debug.Log("EXPERIENCE: +" + n + ", total " + exp);
		while (curLvl < maxLvl && exp >= ExperienceForLevel(curLvl + 1))
		{
			curLvl++;
			Debug.Log("EXPERIENCE: Level " + curLvl);
		}
		CharPrefs.Current().SetInt("Experience", exp);
		CharPrefs.Current().SetInt("Level", curLvl);
		CharPrefs.Current().Save();
	}
	
	static int ExperienceForLevel (int level)
	{
		return 100 * level;
	}
}
