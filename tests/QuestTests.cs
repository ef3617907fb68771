using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : SceneTest
{
	[Fact]
	public void TutorialOpensOnFirstStart()
	{
		Build();
		Wait(5);
		Assert.Equal("#start", scene.quests.questsTitle["Tutorial"].StepID);
		Assert.Contains("Where am I?", Find("Option1").GetComponent<UILabel>().text);
		Assert.Equal(1, Count("Spawned quest_wizard"));
	}
}
