using UnityEngine;

/// <summary>
/// Fits the quest dialog background to the height of its text.
/// </summary>
public class UIQuestStretch : MonoBehaviour {
	
	public UILabel content;
	public UISlicedSprite background;
	public float lineHeight = 20f;
	public float padding = 40f;
	
	/// <summary>
	/// Background height: the lines of the shown content times lineHeight, plus padding.
	/// </summary>
	public void Resize ()
	{
		int lines = 0;
		if (content.gameObject.activeSelf && !string.IsNullOrEmpty(content.text))
			lines = content.text.Split('\n').Length;
		
		Vector3 scale = background.transform.localScale;
		background.transform.localScale = new Vector3(scale.x, lines * lineHeight + padding, scale.z);
	}
}
