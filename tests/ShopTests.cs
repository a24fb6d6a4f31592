/*
 * Two tests cover the daily bonus that opens with the shop and the store's purchase answers, read
 * back through the saved points, can count and bonus flag.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 17: the shop, its store and the daily bonus.</summary>
public class ShopTests
{
	[Fact]
	public void TheDailyBonusOpensWithTheShopOnceADayAndGivesItsPoints()
	{
		Game.Start();
		Assert.True(DailyPresent.GetDailyPresentFlag());
		GUIManager.Open("Menu_Shop", "Default");
		Scene.Wait(1);
		Popup_DailyBonus bonus = Game.Screen<Popup_DailyBonus>();
		Assert.Equal(EX2D_GUIController.State.Opened, bonus.GetState());

		Scene.Tap("Popup_DailyBonus", "ButtonYes");
		Scene.Wait(1);
		// The bonus gives 1000 points and clears the flag, so a restart on the same day opens no
		// popup.
		Assert.Equal(1000, UsableItemStates.GetInstance().loadPoint());
		Assert.False(DailyPresent.GetDailyPresentFlag());

		// The same day again: no bonus.
		Game.Restart();
		GUIManager.Open("Menu_Shop", "Default");
		Scene.Wait(1);
		Assert.NotEqual(EX2D_GUIController.State.Opened, Game.Screen<Popup_DailyBonus>().GetState());
	}

	[Fact]
	public void TheStoreAnswersUnpaidAndOnlyATestsApprovalDeliversTheItem()
	{
		Game.Start();
		ItemShop.requestPurchase(ItemShop.ITEM_ID_ENERGY2);
		Engine.Step(Scene.FrameTime);
		Assert.Equal(0, UsableItemStates.GetInstance().loadEnergyCan());

		// Only after the approval does the same request deliver, with no frame stepped, giving 3
		// cans for ITEM_ID_ENERGY2.
		AndroidJavaClass.ApproveNextPurchaseForTest();
		ItemShop.requestPurchase(ItemShop.ITEM_ID_ENERGY2);
		Assert.Equal(3, UsableItemStates.GetInstance().loadEnergyCan());
	}
}
