using UnityEngine;

/// <summary>
/// The description box of an item: its name and icon.
/// </summary>
public class RecipeItemDescription : MonoBehaviour {
	
	public UILabel nameLabel;
	public UISprite icon;
	
	public void Initialize (InvGameItem item, Color color, Recipe recipe)
	{
		nameLabel.text = item.itemName;
		icon.atlas = item.iconAtlas;
		icon.spriteName = item.iconName;
		icon.color = color;
		gameObject.SetActive(true);
	}
}
