/*
 * Shows an item's icon, tint and count, hiding the count at zero or less. A click opens the item
 * description.
 */
using UnityEngine;

public class QuestItemDisplay : MonoBehaviour {
	
	public RecipeItemDescription info;
	public InvGameItem item;
	public Color color;
	public UISprite icon;
	public UILabel count;
	
	public void Activate ()
	{
		icon.atlas = item.iconAtlas;
		icon.spriteName = item.iconName;
		icon.color = color;
		count.text = (item.count > 0 ? "x " + item.count : string.Empty);
	}
	
	void OnItemClick ()
	{
		info.Initialize(item, color, null);
	}
}
