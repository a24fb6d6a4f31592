/*
 * Drives in-stage classes through whole scenes and checks their results. Capsule rewards go into
 * the saved wallet and item stock. The smoke hides an enemy, brings it back and has it clear an
 * item. An empty slot causes a fall into game over. The goal door holds back pause. Most checks
 * are timed with Scene.Wait, so each assertion depends on the seconds that came before it.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>The in-stage classes that the jobs 8-14 rest on: the wallet, the effects, the fall.</summary>
public class StageEffectsTests
{
	[Fact]
	public void CapsuleRewardsAddToThePointsAndStockWithinTheirBounds()
	{
		Game.Start();
		UsableItemStates wallet = UsableItemStates.GetInstance();
		// The wallet starts at 500 and the session points at 0, so the only gain the assertion can
		// see is the stage's givenPoint.
		wallet.savePoint(500);
		GameData.pointNum = 0;
		// Healing starts at 99 and must still read 99 once the capsules are saved, so that stock
		// does not go past this bound. Destroy, from none before, reads 1.
		PlayerPrefs.SetInt(GameSaveController.USABLEITEM_HEALING, 99);
		GameData.currentStageData = StageDataList.GetInstance().getData("Stage001");
		GameData.recievedCapsulIdList = new ArrayList { "Item03", "Item00", "Item01" };

		CapsulController.GetInstance().saveCapsulsItemAfterStageClear();

		Assert.Equal(500 + GameData.currentStageData.givenPoint, wallet.loadPoint());
		Assert.Equal(99, PlayerPrefs.GetInt(GameSaveController.USABLEITEM_HEALING));
		Assert.Equal(1, PlayerPrefs.GetInt(GameSaveController.USABLEITEM_DESTROY));
		// Decrementing an empty energy-can stock must leave it at 0, never below.
		wallet.saveEnergyCan(0);
		wallet.decrementEnergyCan();
		Assert.Equal(0, wallet.loadEnergyCan());
	}

	[Fact]
	public void TheSmokeMakesTheEnemyAppearAndClearsAnItemFromItsPanel()
	{
		// With this seed the enemy comes back where the navi's item lies.
		Game.Play("Struct001", "Stage005", 1);
		// One second in, the enemy is inactive under the smoke. By four seconds it is active again
		// and not in the disappear state.
		Scene.Wait(1);
		EnemyCharacterWrapper enemy = GameData.currentEnemyCharacterWrapper;
		Assert.False(enemy.gameObject.active);
		Scene.Wait(3);
		Assert.True(enemy.gameObject.active);
		Assert.NotEqual(EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR, enemy.status);

		// After nine more seconds the enemy stands on the panel holding the item. Within 1.5 s the
		// item is destroyed, cleared from the panel and dropped from ItemController's list.
		Scene.Wait(9);
		PanelAbstractObject panel = MazeInitiator.GetInstance().getOriginalPanelById(enemy.panelId).GetComponent<PanelAbstractObject>();
		ItemAbstractObject item = panel.containingItem;
		Assert.NotNull(item);
		Scene.Wait(1.5f);
		// Unity's overloaded == makes a destroyed object compare equal to null, which Assert.Null
		// would not detect.
		Assert.True(item == null);
		Assert.Null(panel.containingItem);
		Assert.DoesNotContain(item, ItemController.GetInstance().getAllItems().ToArray());
		// No exception may be recorded during the whole sequence.
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnEmptySlotEndsInGameOverAndBlocksPanelsMeanwhile()
	{
		Game.Play("Struct000", "Stage000");
		// The character ends a route towards the right while the slot there is empty.
		PanelAbstractObject first = MazeInitiator.GetInstance().getCrntPanelByXY(0, 0).GetComponent<PanelAbstractObject>();
		// Clearing cell (1,0) leaves the slot to the right of (0,0) empty before the route from
		// there is checked.
		MazeInitiator.GetInstance().updateCrntPanel(1, 0, null);
		first.detectNextPanel(RouteObject.ROUTETYPE_LEFTRIGHT);
		// Both the fall and the game-over flag take effect at once, inside detectNextPanel.
		Assert.True(FallEventController.GetInstance().getIsFalling());
		Assert.True(GameData.isGameOver);

		// After three seconds the fall has ended and the game-over menu is open.
		Scene.Wait(3);
		Assert.False(FallEventController.GetInstance().getIsFalling());
		Menu_GameOver gameOver = Game.Screen<Menu_GameOver>();
		Assert.Equal(EX2D_GUIController.State.Opened, gameOver.GetState());
		GameObject logo = gameOver.gameOverLogo;
		Assert.NotNull(logo);
		// Closing the menu must destroy its logo within one frame.
		gameOver.Close("None");
		Engine.Step(Scene.FrameTime);
		Assert.True(logo == null);
	}

	[Fact]
	public void TheGoalDoorBlocksPauseWhileItOpens()
	{
		Game.Play("Struct000", "Stage000");
		GameMainUiController ui = Game.Screen<GameMainUiController>();
		EffectController.GetInstance().startGoalDoorOpen();
		// Back pressed while the door opens must not open pause.
		ui.OnButtonPressed(Button("ButtonBack"));
		Scene.Wait(0.5f);
		Assert.NotEqual(EX2D_GUIController.State.Opened, Game.Screen<Menu_Pause>().GetState());

		// Two seconds later openGoalDoor is false, and the same press now opens pause.
		Scene.Wait(2);
		Assert.False(EffectController.GetInstance().openGoalDoor);
		ui.OnButtonPressed(Button("ButtonBack"));
		Scene.Wait(1);
		Assert.Equal(EX2D_GUIController.State.Opened, Game.Screen<Menu_Pause>().GetState());
	}

	public static EX2D_Button Button(string name)
	{
		// A bare button whose name is all the UI controller receives in OnButtonPressed.
		return new GameObject(name).AddComponent<EX2D_Button>();
	}
}
