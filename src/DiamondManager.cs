using UnityEngine;

/// <summary>
/// The player's diamonds, kept in PlayerPrefs under "Diamonds".
/// </summary>
public class DiamondManager : MonoBehaviour {
	
	const string Key = "Diamonds";
	
	public GameObject moreDiamondsWindow;
	
	public static int value
	{
		get { return PlayerPrefs.GetInt(Key, 0); }
	}
	
	public static void Award (int n)
	{
		PlayerPrefs.SetInt(Key, value + n);
		PlayerPrefs.Save();
		Debug.Log("DIAMONDS: Awarded " + n + ", now " + value);
	}
	
	public static void Spend (int n)
	{
		PlayerPrefs.SetInt(Key, value - n);
		PlayerPrefs.Save();
		Debug.Log("DIAMONDS: Spent " + n + ", now " + value);
	}
	
	/// <summary>
	/// Opens the window offering more diamonds.
	/// </summary>
	void ShowMoreDiamond ()
	{
		Debug.Log("DIAMONDS: Not enough, showing more diamonds");
		if (moreDiamondsWindow != null)
			moreDiamondsWindow.SetActive(true);
	}
}
