/*
 * Turns a reward entry from quest XML into an action that grants an item, unlocks a recipe or adds
 * experience when its option fires. Create picks the subclass in order of precedence: recipe, then
 * item, then experience. It returns null when nothing applies, and GetType reports the same
 * precedence as an enum. Custom quests are restricted: listed items are refused and experience is
 * capped by QuestManager settings.
 */
using UnityEngine;

public class QuestReward : QuestOptionAction
{
    public enum Type { Item, Recipe, Exp, Invalid };

    protected QuestReward(QuestXml.Action actionXml, Quest quest)
        : base(actionXml, quest)
    {
    }

    public static QuestReward Create(QuestXml.Reward rewardsXml, Quest quest)
    {
        // Example of precedence: an entry with both recipe and item yields only a recipe reward.
        if (!string.IsNullOrEmpty(rewardsXml.recipe))
            return new QuestRewardRecipe(rewardsXml, quest);

        if (!string.IsNullOrEmpty(rewardsXml.item))
        {
            // Skip invalid item rewards on custom quests
            bool valid = true;
            // Only custom quests check the blocked-item list, and a blocked item yields null
            // without a warning.
            if (quest.custom)
            {
                foreach (string invalidItem in QuestManager.instance.invalidCustomRewardItems)
                {
                    if (rewardsXml.item == invalidItem)
                    {
                        valid = false;
                        break;
                    }
                }
            }
            if (valid)
                return new QuestRewardItem(rewardsXml, quest);
        }
        else
        {
            // Experience is considered only when no item is named, so a blocked item never falls
            // back to exp; zero exp counts as absent.
            if (rewardsXml.exp != 0)
                return new QuestRewardExp(rewardsXml, quest);

            Debug.LogWarning("QUEST REWARD: Invalid type");
        }
        return null;
    }

    /// <summary>
    /// The custom-quest item list is not applied here, so a blocked item still reports Item.
    /// </summary>
    public static Type GetType(QuestXml.Reward rewardsXml)
    {
        if (!string.IsNullOrEmpty(rewardsXml.recipe))
            return Type.Recipe;
        else if (!string.IsNullOrEmpty(rewardsXml.item))
            return Type.Item;
        else if (rewardsXml.exp != 0)
            return Type.Exp;
        return Type.Invalid;
    }
}

public class QuestRewardExp : QuestReward
{
    public int exp = 0;
    public QuestRewardExp(QuestXml.Reward rewardsXml, Quest quest)
        : base(rewardsXml, quest)
    {
        // Example: a custom quest offering 500 exp with maxCustomExp 200 grants 200, while
        // non-custom quests pass the value through.
        if (quest.custom)
            exp = Mathf.Min(rewardsXml.exp, QuestManager.instance.maxCustomExp);
        else
            exp = rewardsXml.exp;
    }

    public override void Activate()
    {
        QuestManager.instance.playerExp.AddjustCurrentExperience(exp);
        Debug.Log("REWARD: " + exp + " Exp");
    }
}

public class QuestRewardItem : QuestReward
{
    protected InvGameItem item;

    public QuestRewardItem(QuestXml.Reward rewardsXml, Quest quest)
        : base(rewardsXml, quest)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(rewardsXml.item);
        // An unknown item leaves item null, and Verify and Activate skip the reward.
        if (baseItem == null)
        {
            Debug.LogWarning("QUEST REWARD: Invalid item " + rewardsXml.item + " in quest " + quest.title);
            return;
        }

        item = InvDatabase.CreateItem(rewardsXml.item, (byte)rewardsXml.data, rewardsXml.count);
    }

    public override bool Verify()
    {
        // A reward with no item never blocks its option; diamonds skip the inventory check because
        // Activate hands them to DiamondManager.
        if (item == null)
            return true;
        if (item.name == "Diamond")
            return true;

        QuestManager manager = QuestManager.instance;
        // The collector is asked for count times durability units; for example, count 3 with
        // durability 10 requests 30.
        if (manager.collector.CanCollect(item.name, item.data, item.count * item.durability))
            return true;

        // A failed check with the window open notifies the player and closes the panel; returning
        // false makes the owning option's combined Verify fail.
        if (manager.WindowOpen())
        {
            Notify.Notification(T.Items("Collect_Failed", item.count.ToString(), item.itemName), Color.white, 2f);
            manager.ClosePanel();
        }

        return false;
    }

    public override void Activate()
    {
        if (item == null)
            return;
        if (item.name == "Diamond")
            DiamondManager.Award(item.count);
        else
            QuestManager.instance.collector.Collect(item.name, item.data, item.count * item.durability);
        Debug.Log("QUEST REWARD: Item " + item.count + "x " + item.itemName);
    }
}

public class QuestRewardRecipe : QuestReward
{
    private Recipe recipe;
    public QuestRewardRecipe(QuestXml.Reward rewardXml, Quest quest)
        : base(rewardXml, quest)
    {
        CraftingOutputSlot craft = QuestManager.FindCraft(rewardXml.type);
        // If the recipe is not found, recipe stays null and Activate skips the reward.
        recipe = craft.recipeManager.search(rewardXml.recipe, false);
        if (recipe == null)
            Debug.LogWarning("REWARD: Invalid recipe " + rewardXml.recipe + " in " + rewardXml.type);
    }

    public override void Activate()
    {
        if (recipe == null)
            return;
        recipe.Unlock();
        Debug.Log("REWARD: Recipe " + recipe.name);
    }
}
