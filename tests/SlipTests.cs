/*
 * Checks three behaviours that other game code relies on: a stage with no drops, a tap that fires
 * its button only once, and the tutorial walking speed.
 */
using UnityEngine;
using Xunit;

/// <summary>The slips of issue 3, each seen through the code that rests on it.</summary>
public class SlipTests
{
	[Fact]
	public void ACapsuleWhoseStageNeverDropsDropsNothing()
	{
		Game.Start();
		// With noneItemRatio 1 and no drop furniture, every draw must give DROPITEM_ID_NONE. The
		// draw is random, so 200 tries are taken rather than one.
		StageData stage = new StageData { id = "StageX", dropFurnId = "", noneItemRatio = 1 };
		GameData.currentStageData = stage;
		for (int i = 0; i < 200; i++)
			Assert.Equal(CapsulObject.DROPITEM_ID_NONE, CapsulDropLogic.getInstance().getDroppingCapsulItemId());
	}

	[Fact]
	public void ATapFiresItsButtonOnce()
	{
		Game.Start();
		Scene.Wait(60);
		Scene.Tap("Menu_Title", "ButtonOption");
		Scene.Wait(2);
		Scene.Tap("Menu_Option", "ButtonSE");
		// A single tap toggles the SE setting. A button fired twice would flip it back, and the
		// assertion would fail.
		Scene.Wait(1);
		Assert.False(GameSaveController.GetUseSE());
	}

	[Fact]
	public void TheTutorialWalkTakesTwiceTheTime()
	{
		Game.Start();
		Assert.True(TutorialManager.IsTutorial());
		GameData.currentCharacterData = CharacterDataList.GetInstance().getData("C000");
		GameManager.GetInstance().initCharacterStatus();
		// For example, a speedOriginal of 1.5 must become a speed of 3 while the tutorial runs.
		Assert.Equal(GameData.currentCharacterData.speedOriginal * 2f, GameData.currentCharacterData.speed);
	}
}
