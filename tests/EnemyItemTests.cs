using UnityEngine;
using Xunit;
using Opened = EX2D_GUIController.State;

/// <summary>Jobs 10 and 11: items in play, enemies and their keys, meeting as the physics stand-in
/// reports it.</summary>
public class EnemyItemTests
{
	[Fact]
	public void AnEnemyHidesAndReappearsFallsToTheSprayAndItsKeyOpensTheGoal()
	{
		Game.Start();
		UsableItemStates.GetInstance().incrementDestroyer();
		UsableItemController.GetInstance().saveUsableVaccumeNum(1);
		// With this seed the enemy stays out of the character's way for half a minute.
		Game.Play("Struct001", "Stage005", 6);
		Scene.Wait(4);
		EnemyCharacterWrapper enemy = GameData.currentEnemyCharacterWrapper;
		Assert.NotEqual(EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR, enemy.status);
		Scene.Wait(GameData.currentStageData.enemyMoveInterval);
		Assert.Equal(EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR, enemy.status);
		Scene.Wait(4);
		Assert.NotEqual(EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR, enemy.status);

		// The spray defeats it; its key falls onto its panel, and the vacuum pulls it to the
		// character.
		Scene.Tap("GameMainUiController", "ItemButton2");
		Assert.Equal(EnemyCharacterWrapper.ENEMYSTATUS_DOWN, enemy.status);
		Assert.Equal(0, PlayerPrefs.GetInt(GameSaveController.USABLEITEM_DESTROY));
		Scene.Wait(1);
		KeyObject key = enemy.keyObject.GetComponent<KeyObject>();
		Assert.Contains(key, ItemController.GetInstance().getAllItems().ToArray());
		Scene.Tap("GameMainUiController", "ItemButton0");
		Scene.Wait(1.5f);
		Assert.True(KeyController.GetInstance().checkAllCollected());
		Assert.True(EffectController.GetInstance().openGoalDoor);
		Scene.Wait(3);
		Assert.False(EffectController.GetInstance().openGoalDoor);
	}

	[Fact]
	public void AnEnemyKnocksTheCharacterDownIntoGameOver()
	{
		Game.Start();
		// With this seed the enemy appears where the character walks into it.
		Game.Play("Struct001", "Stage005", 3);
		Scene.Wait(4);
		Assert.True(GameData.isGameOver);
		Assert.NotEqual(EnemyCharacterWrapper.ENEMYSTATUS_DOWN, GameData.currentEnemyCharacterWrapper.status);
		Scene.Wait(4);
		Assert.Equal(Opened.Opened, Game.State<Menu_GameOver>());
	}

	[Fact]
	public void TheNaviTossesHealingThatTheVacuumPullsInWithTheCapsuleAndTheDrinkRestoresStamina()
	{
		Game.Start();
		UsableItemController.GetInstance().saveUsableHealingNum(1);
		UsableItemController.GetInstance().saveUsableVaccumeNum(1);
		Game.Play("Struct000", "Stage001");
		// The navi's first toss falls onto a panel and rests there.
		Scene.Wait(7);
		HealingObject healing = System.Linq.Enumerable.FirstOrDefault(Engine.All<HealingObject>());
		Assert.NotNull(healing.containingPanel);
		GameData.currentCharacterData.stamina = 10;
		Scene.Tap("GameMainUiController", "ItemButton0");
		Scene.Wait(1.5f);
		Assert.Equal(0, UsableItemController.GetInstance().loadUsableVaccumeNum());
		Assert.True(healing == null);
		Assert.True(GameData.currentCharacterData.stamina > 10);
		Assert.Contains("Room000_0", GameData.recievedCapsulIdList.ToArray());

		int stamina = GameData.currentCharacterData.stamina;
		Scene.Tap("GameMainUiController", "ItemButton1");
		Assert.True(GameData.currentCharacterData.stamina > stamina);
		Assert.Equal(0, UsableItemController.GetInstance().loadUsableHealingNum());
		// The capsule's furniture is saved when the stage is cleared.
		Game.ReachGoal();
		Scene.Wait(2);
		Assert.Equal(1, FurnitureCollectionState.GetInstance().loadCollectionState("Room000_0"));
	}

	[Fact]
	public void TheNavisEnemyKillerPickedUpDefeatsTheEnemy()
	{
		Game.Start();
		Game.Play("Struct001", "Stage005");
		Scene.Wait(10);
		Assert.Equal(EnemyCharacterWrapper.ENEMYSTATUS_DOWN, GameData.currentEnemyCharacterWrapper.status);
		Assert.Equal(0, PlayerPrefs.GetInt(GameSaveController.USABLEITEM_DESTROY));
		Assert.False(GameData.isGameOver);
	}
}
