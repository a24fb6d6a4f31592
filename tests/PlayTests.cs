/*
 * Tests play stages through the Game and Scene helpers and check the maze, the pause menu, game
 * over with its retry, stage clear with its saved results, the next-stage menu and the dash.
 * Stages start with Game.Play by structure and stage id, goals are reached with Game.ReachGoal,
 * and Scene.Wait lets timed transitions finish before saved values or screen states are read.
 */
using UnityEngine;
using Xunit;
using Opened = EX2D_GUIController.State;

/// <summary>Jobs 9, 12-15: playing a stage, pausing, game over, stage clear and what follows.</summary>
public class PlayTests
{
	[Fact]
	public void TheMazeComesFromDataThePanelsSlideAndTheCharacterWalksOnItsStamina()
	{
		Game.Start();
		Game.Play("Struct000", "Stage000");
		MazeData maze = MazeDataList.GetInstance().getData("Stage000");
		// Each cell's panel type must equal the stage data's entry at y * 3 + x, with an empty
		// cell counted as 0; cell (2, 1), for example, is entry 5.
		for (int y = 0; y < 3; y++)
			for (int x = 0; x < 3; x++)
			{
				GameObject p = MazeInitiator.GetInstance().getCrntPanelByXY(x, y);
				Assert.Equal(maze.panels[y * 3 + x], p == null ? 0 : p.GetComponent<PanelAbstractObject>().type);
			}
		int stamina = GameData.currentCharacterData.stamina;
		Vector3 walked = GameData.currentCharacterWrapper.transform.position;
		// The panel at (2, 0) is kept so the drag can be checked to move that same object down to
		// (2, 1) and leave its old cell empty.
		GameObject panel = MazeInitiator.GetInstance().getCrntPanelByXY(2, 0);
		Scene.Drag(2, 0, "down");
		Assert.Same(panel, MazeInitiator.GetInstance().getCrntPanelByXY(2, 1));
		Assert.Null(MazeInitiator.GetInstance().getCrntPanelByXY(2, 0));
		// The drag also starts the walk: stamina falls and the character's position changes.
		Assert.True(GameData.currentCharacterData.stamina < stamina);
		Assert.NotEqual(walked, GameData.currentCharacterWrapper.transform.position);

		// Stage002's maze is made at random, with the goal corner empty.
		Game.Play("Struct000", "Stage002");
		// Nine cells less the empty goal corner leave eight, shared between active panels and
		// walls, which countWalls finds among the original panels.
		Assert.Null(MazeInitiator.GetInstance().getCrntPanelByXY(2, 2));
		Assert.Equal(8, MazeInitiator.GetInstance().getActivePanelList().Count + countWalls());

		// In a five-by-five maze, a drag down slides a panel into the empty corner.
		Game.Play("Struct039", "Stage199");
		Scene.Drag(4, 3, "down");
		Assert.Null(MazeInitiator.GetInstance().getCrntPanelByXY(4, 3));
	}

	/// <summary>
	/// Counts wall panels among the original panel ids 0 to 8 of the current three-by-three maze,
	/// skipping ids that give no panel.
	/// </summary>
	private static int countWalls()
	{
		int walls = 0;
		for (int id = 0; id < 9; id++)
		{
			GameObject p = MazeInitiator.GetInstance().getOriginalPanelById(id);
			if (p != null && p.GetComponent<PanelAbstractObject>().type == PanelAbstractObject.PANELTYPE_WALL) walls++;
		}
		return walls;
	}

	[Fact]
	public void PauseResumesOrLeavesForTheWorldMenuAfterConfirming()
	{
		Game.Start();
		Game.Play("Struct000", "Stage000");
		Scene.Tap("GameMainUiController", "ButtonBack");
		Scene.Wait(1);
		Assert.Equal(Opened.Opened, Game.State<Menu_Pause>());
		// Either pause flag is accepted, so the test holds whichever of the two the pause sets.
		Assert.True(PauseEventController.isPause || GUIManager.isPause);
		Scene.Tap("Menu_Pause", "ButtonResume");
		Scene.Wait(1);
		Assert.Equal(Opened.Closed, Game.State<Menu_Pause>());

		Scene.Tap("GameMainUiController", "ButtonBack");
		Scene.Wait(1);
		Scene.Tap("Menu_Pause", "ButtonBack2Title");
		Scene.Wait(1);
		Scene.Tap("Popup_Back2Title", "ButtonYes");
		Scene.Wait(5);
		Assert.Equal(Opened.Opened, Game.State<Menu_Common>());
		// Leaving through the confirm popup also switches the game manager back to menu mode.
		Assert.Equal(GameManager.Mode.Menu, GameManager.GetCurrentMode());
	}

	[Fact]
	public void StaminaOutEndsInGameOverAndARetryPaysEnergy()
	{
		Game.Start();
		Game.Play("Struct000", "Stage000");
		Game.RunOutOfStamina();
		Assert.Equal(Opened.Opened, Game.State<Menu_GameOver>());
		Assert.Contains("Tip: walking uses stamina, and the game is over when it runs out. | Retry this stage? It uses energy.", Scene.State());
		// Energy is read at game over, so the retry's cost is checked as this value less the
		// stage's required energy.
		int energy = EnergyTankStates.GetInstance().loadCurrentEnergyTankStates();
		Scene.Tap("Menu_GameOver", "ButtonYes");
		Scene.Wait(8);
		Assert.Equal(energy - GameData.currentStageData.requiredEnergy, EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());
		Assert.Equal(Opened.Closed, Game.State<Menu_GameOver>());
		Assert.False(GameData.isGameOver);
		// The retry's maze alone: its panels slide, and one capsule lies on it.
		GameObject panel = MazeInitiator.GetInstance().getCrntPanelByXY(2, 0);
		Scene.Drag(2, 0, "down");
		Assert.Same(panel, MazeInitiator.GetInstance().getCrntPanelByXY(2, 1));
		// Exactly one capsule object exists after the retry, so none from the first attempt
		// remains.
		Assert.Single(Engine.All<CapsulObject>());
	}

	[Fact]
	public void AClearSavesTheResultsAndTheResultLeadsToTheNextStage()
	{
		Game.Start();
		Game.Play("Struct000", "Stage001");
		Game.ReachGoal();
		Scene.Wait(12);
		// A clear marks this stage finished and opens the next in PlayerPrefs, and saves a score
		// and points above zero.
		Assert.Equal(StageCollectionState.IS_FINISHED, PlayerPrefs.GetInt("STGCOLLECTION_Stage001"));
		Assert.Equal(StageCollectionState.IS_OPEN, PlayerPrefs.GetInt("STGCOLLECTION_Stage002"));
		Assert.True(PlayerPrefs.GetInt("StageScore_Stage001") > 0);
		Assert.True(UsableItemStates.GetInstance().loadPoint() > 0);
		Assert.Equal(Opened.Opened, Game.State<GameUI_Result>());

		Game.LeaveResult();
		Assert.Equal(Opened.Opened, Game.State<Menu_NextStage>());
		Scene.Tap("Menu_NextStage", "ButtonNext");
		Scene.Wait(8);
		Assert.Equal("Stage002", GameData.currentStageData.id);
		Assert.Equal(Opened.Opened, Game.State<GameMainUiController>());
	}

	[Fact]
	public void NextAsksForTheEnergyOfTheStageThatItStarts()
	{
		Game.Start();
		Game.Play("Struct000", "Stage001");
		// 1-2 costs a unit, and here the 1-3 after it two.
		StageDataList.GetInstance().getData("Stage002").requiredEnergy = 2;
		Game.ReachGoal();
		Scene.Wait(12);
		// The tank is set to 1 after the result, one short of the 2 that Stage002 now needs.
		EnergyTankStates.GetInstance().saveCurrentEnergyTankState(1);
		Game.LeaveResult();
		Assert.Contains("1-3 | Energy needed | 2", Scene.State());
		Scene.Tap("Menu_NextStage", "ButtonNext");
		Scene.Wait(1);
		Assert.Equal(Opened.Opened, Game.State<Popup_Continue>());
		// The tank still holds 1, so asking for the energy took nothing.
		Assert.Equal(1, EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());
	}

	[Fact]
	public void TheLastStageOfAStructureCollectsItsAnimal()
	{
		Game.Start();
		Game.Play("Struct000", "Stage004");
		Game.ReachGoal();
		Scene.Wait(10);
		// Clearing Stage004 collects animal C000, counts one collected animal and opens Stage005.
		Assert.Equal(CollectionStateConstant.COLLECTIONSTATE_GET, PlayerPrefs.GetInt("CHARCOLLECTION_C000"));
		Assert.Equal(1, CharacterCollectionState.GetInstance().loadCollectedCharacterNum());
		Assert.Equal(StageCollectionState.IS_OPEN, PlayerPrefs.GetInt("STGCOLLECTION_Stage005"));
		// The shuttle takes the animal home, and a tap leads back to the world menu.
		Scene.Wait(20);
		Scene.Tap("GameUI_Result", "RayGuard");
		Scene.Wait(4);
		Assert.Equal(Opened.Opened, Game.State<Menu_Common>());
	}

	[Fact]
	public void AfterAResultTheStageCanBeRetriedForItsEnergyOrLeft()
	{
		Game.Start();
		Game.Play("Struct000", "Stage001");
		Game.ReachGoal();
		Scene.Wait(12);
		Game.LeaveResult();
		// Energy is read on the next-stage menu, before the retry, to check that the retry charges
		// Stage001's required energy.
		int energy = EnergyTankStates.GetInstance().loadCurrentEnergyTankStates();
		Scene.Tap("Menu_NextStage", "ButtonRetry");
		Scene.Wait(8);
		Assert.Equal("Stage001", GameData.currentStageData.id);
		Assert.Equal(energy - GameData.currentStageData.requiredEnergy, EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());

		Game.ReachGoal();
		Scene.Wait(12);
		Game.LeaveResult();
		Scene.Tap("Menu_NextStage", "ButtonBack2Title");
		Scene.Wait(1);
		Scene.Tap("Popup_Back2Title", "ButtonYes");
		Scene.Wait(5);
		Assert.Equal(Opened.Opened, Game.State<Menu_Common>());
	}

	[Fact]
	public void TheDashRunsWhileHeldAndATiredCharacterSweats()
	{
		Game.Start();
		Game.Play("Struct000", "Stage000");
		Scene.Wait(1);
		float walk = GameData.currentCharacterData.speed;
		Scene.Press("GameMainUiController", "DashButton");
		Scene.Wait(0.5f);
		Assert.True(GameData.isRunning);
		// While the dash is held, isRunning is set and the speed value is below the walking one;
		// release restores both at once, the speed exactly.
		Assert.True(GameData.currentCharacterData.speed < walk);
		Scene.Release();
		Assert.False(GameData.isRunning);
		Assert.Equal(walk, GameData.currentCharacterData.speed);

		GameObject sweat = System.Linq.Enumerable.First(Engine.Objects(), o => o.name == "Sweat");
		Assert.False(sweat.active);
		// Stamina set to a tenth of its original amount is enough for the sweat object to turn
		// active within half a second.
		GameData.currentCharacterData.stamina = GameData.currentCharacterData.staminaOriginal / 10;
		Scene.Wait(0.5f);
		Assert.True(sweat.active);
	}
}
