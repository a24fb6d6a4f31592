using UnityEngine;
using Xunit;
using Opened = EX2D_GUIController.State;

/// <summary>Jobs 10 and 11: items in play, enemies and their keys. Collisions come from a physics
/// engine, which is not here: the test calls OnCollisionEnter as the engine would.</summary>
public class EnemyItemTests
{
	private static void collide(GameObject a, GameObject b)
	{
		a.SendMessage("OnCollisionEnter", new Collision(b.collider));
	}

	[Fact]
	public void AnEnemyHidesAndReappearsFallsToTheSprayAndItsKeyOpensTheGoal()
	{
		Game.Start();
		UsableItemStates.GetInstance().incrementDestroyer();
		Game.Play("Struct001", "Stage005");
		Scene.Wait(4);
		EnemyCharacterWrapper enemy = GameData.currentEnemyCharacterWrapper;
		Assert.NotEqual(EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR, enemy.status);
		Scene.Wait(GameData.currentStageData.enemyMoveInterval);
		Assert.Equal(EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR, enemy.status);
		Scene.Wait(4);
		Assert.NotEqual(EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR, enemy.status);

		// The spray button defeats it; its key drops onto its panel and the character picks it up.
		Game.Screen<GameMainUiController>().OnButtonPressed(StageEffectsTests.Button("ItemButton2"));
		Assert.Equal(EnemyCharacterWrapper.ENEMYSTATUS_DOWN, enemy.status);
		Assert.Equal(0, PlayerPrefs.GetInt(GameSaveController.USABLEITEM_DESTROY));
		Scene.Wait(1);
		GameObject key = enemy.keyObject;
		Assert.True(key.collider.enabled);
		collide(key, enemy.transform.parent.gameObject);
		collide(key, GameData.currentCharacterWrapper.gameObject);
		Assert.True(KeyController.GetInstance().checkAllCollected());
		Assert.True(EffectController.GetInstance().openGoalDoor);
		Scene.Wait(3);
		Assert.False(EffectController.GetInstance().openGoalDoor);
	}

	[Fact]
	public void AnEnemyKnocksTheCharacterDownIntoGameOver()
	{
		Game.Start();
		Game.Play("Struct001", "Stage005");
		Scene.Wait(4);
		collide(GameData.currentEnemyCharacterWrapper.gameObject, GameData.currentCharacterWrapper.gameObject);
		Assert.True(GameData.isGameOver);
		Scene.Wait(4);
		Assert.Equal(Opened.Opened, Game.State<Menu_GameOver>());
	}

	[Fact]
	public void TheNaviTossesHealingThatTheVacuumPullsInAndThatRestoresStaminaAsTheDrinkDoes()
	{
		Game.Start();
		UsableItemController.GetInstance().saveUsableHealingNum(1);
		Game.Play("Struct000", "Stage000");
		Scene.Wait(GameData.currentNaviData.tossInterval + 2);
		HealingObject healing = System.Linq.Enumerable.FirstOrDefault(Engine.All<HealingObject>());
		Assert.NotNull(healing);
		// The vacuum pulls the items on the field to the character.
		UsableItemController.GetInstance().saveUsableVaccumeNum(1);
		Scene.Tap("GameMainUiController", "ItemButton0");
		Vector3 character = GameData.currentCharacterWrapper.transform.position;
		Scene.Wait(1.5f);
		Assert.Equal(0, UsableItemController.GetInstance().loadUsableVaccumeNum());
		Assert.Equal(character, healing.transform.position);
		GameData.currentCharacterData.stamina = 10;
		collide(healing.gameObject, GameData.currentCharacterWrapper.gameObject);
		Assert.True(GameData.currentCharacterData.stamina > 10);

		int stamina = GameData.currentCharacterData.stamina;
		Scene.Tap("GameMainUiController", "ItemButton1");
		Assert.True(GameData.currentCharacterData.stamina > stamina);
		Assert.Equal(0, UsableItemController.GetInstance().loadUsableHealingNum());
	}

	[Fact]
	public void TheTreasureCapsuleIsCollectedAndItsFurnitureSavedOnClear()
	{
		Game.Start();
		Game.Play("Struct000", "Stage001");
		CapsulObject capsule = System.Linq.Enumerable.FirstOrDefault(Engine.All<CapsulObject>());
		collide(capsule.gameObject, GameData.currentCharacterWrapper.gameObject);
		Assert.Contains("Room000_0", GameData.recievedCapsulIdList.ToArray());
		Game.ReachGoal();
		Scene.Wait(2);
		Assert.Equal(1, FurnitureCollectionState.GetInstance().loadCollectionState("Room000_0"));
	}
}
