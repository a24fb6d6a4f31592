/*
 * Plays the two tutorials and the drag help through taps, drags and waits. The tests check the
 * lesson reached, whether panels move, and what is saved at the end. One helper finds a panel that
 * can be dragged, so the drags do not depend on a fixed layout. The steps must stay in this order,
 * because each lesson advances only on its own input.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 20: the guided first play, the enemy lessons of Stage005, the drag-panel help.</summary>
public class TutorialTests
{
	/// <summary>The cell of a panel next to an empty slot of a 3x3 maze, and the way to it.</summary>
	private static int[] movablePanel(out string towards)
	{
		// The cells are scanned row by row for the first empty one, and then its four neighbours
		// are checked. Each way names the direction the neighbour moves to fill the slot. For an
		// empty (1,1), the neighbour (0,1) is found first and gives "right".
		MazeInitiator maze = MazeInitiator.GetInstance();
		for (int y = 0; y < 3; y++)
			for (int x = 0; x < 3; x++)
			{
				if (maze.getCrntPanelByXY(x, y) != null) continue;
				int[][] near = { new[] { x - 1, y }, new[] { x + 1, y }, new[] { x, y - 1 }, new[] { x, y + 1 } };
				string[] ways = { "right", "left", "down", "up" };
				for (int k = 0; k < near.Length; k++)
				{
					int[] n = near[k];
					// Only cells 0 to 2 on each axis exist.
					if (n[0] < 0 || n[1] < 0 || n[0] > 2 || n[1] > 2) continue;
					GameObject p = maze.getCrntPanelByXY(n[0], n[1]);
					// Walls and the panel carrying the character are skipped as not draggable.
					if (p == null || p.GetComponent<PanelAbstractObject>().type == PanelAbstractObject.PANELTYPE_WALL || p.GetComponent<PanelAbstractObject>().hasCharacter) continue;
					towards = ways[k];
					return n;
				}
			}
		// Null means no empty cell has a movable neighbour. The caller indexes the result without
		// checking, so such a layout ends the test with an exception.
		towards = null;
		return null;
	}

	[Fact]
	public void TheEnemyLessonsBlockPanelsUntilTappedAndFinishWhenTheKeyLands()
	{
		Game.Start();
		// A destroyer is granted and the first tutorial marked finished before the restart, so
		// Stage005 begins the enemy lessons.
		UsableItemStates.GetInstance().incrementDestroyer();
		PlayerPrefs.SetInt("TutorialFinished", 1);
		Game.Restart();
		GameManager.SetCurrentMode(GameManager.Mode.Game);
		GameManager.GetInstance().loadInitialStage("Struct001", "Stage005");
		Scene.Wait(10);
		TutorialManagerPhase2 lessons = TutorialManagerPhase2.GetInstance();
		Assert.True(TutorialManagerPhase2.IsCurrent(TutorialManagerPhase2.Lesson2.L91_AppearEnemy));
		Assert.True(lessons.messageWindow.gameObject.active);

		string towards;
		int[] cell = movablePanel(out towards);
		GameObject panel = MazeInitiator.GetInstance().getCrntPanelByXY(cell[0], cell[1]);
		Vector3 before = panel.transform.position;
		// While the lesson's message shows, a drag must leave the panel where it was.
		Scene.Drag(cell[0], cell[1], towards);
		Assert.Equal(before, panel.transform.position);

		// Tapping the guard hides the message, and the same drag then moves the panel.
		Scene.Tap("TutorialManagerPhase2", "TapGuard");
		Assert.False(lessons.messageWindow.gameObject.active);
		Scene.Drag(cell[0], cell[1], towards);
		Assert.NotEqual(before, panel.transform.position);

		// The spray defeats the enemy, and its key lands on a panel.
		Scene.Tap("GameMainUiController", "ItemButton2");
		Scene.Wait(1);
		// Defeating the enemy opens the second lesson's message. One tap on it ends the tutorial,
		// saves Tutorial2Finished as 1 and sets the lesson to Fin.
		Assert.True(lessons.messageWindow.gameObject.active);
		Assert.True(TutorialManagerPhase2.IsCurrent(TutorialManagerPhase2.Lesson2.L92_DefeatEnemy));
		Scene.Tap("TutorialManagerPhase2", "TapGuard");
		Assert.False(TutorialManagerPhase2.IsTutorial());
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial2Finished"));
		Assert.Equal(TutorialManagerPhase2.Lesson2.Fin, TutorialManagerPhase2.GetCurrentLesson());
	}

	[Fact]
	public void TheFirstPlayIsGuidedFromTheWorldMenuIntoTheFirstStage()
	{
		Game.Start();
		Scene.Wait(60);
		Scene.Tap("Menu_Title", "ButtonPlay");
		Scene.Wait(4);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L11_MainStart));
		// Only the lesson's own button moves it on.
		Scene.Tap("Menu_Common", "ButtonShop");
		Scene.Wait(2);
		Assert.NotEqual(EX2D_GUIController.State.Opened, Game.State<Menu_Shop>());
		// Only the swipe detector, the lesson's own control, moves the tutorial on to ring
		// selection.
		Scene.Tap("Menu_Common", "SwipeDetector");
		Scene.Wait(8);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L21_RingSelect));
		Scene.Tap("ringController", "ButtonStage");
		Scene.Wait(2);
		Scene.Tap("Popup_StageSelect", "stageElems0/startButton");
		Scene.Wait(10);
		Assert.Equal("Stage000", GameData.currentStageData.id);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L31_MessGoal));
		// Input stays locked while the goal message shows, and the guard tap releases it.
		Assert.True(InputManager.GetInstance().isInputLocked);
		Scene.Tap("TutorialManager", "TapGuard");
		Scene.Wait(8);
		// Only panel 2 moves, and the lesson ends when it stands in the bottom row.
		Scene.Drag(0, 1, "right");
		// The drag of (0,1) must leave that cell still filled.
		Assert.NotNull(MazeInitiator.GetInstance().getCrntPanelByXY(0, 1));
		// Rows grow downward. After one drag, panel 2 is at (2,1), not yet in the bottom row, so
		// L32 holds. The second drag takes it to row 2 and opens L33.
		Scene.Drag(2, 0, "down");
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel));
		Scene.Drag(2, 1, "down");
		Scene.Wait(1);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L33_MessStamina));
		// The lesson's label must show the TUTORIAL_MSG2 text.
		Assert.Equal(GameString.GetString("TUTORIAL_MSG2"), TutorialManager.GetInstance().messageWindow.messageLabel.text);

		// The character walks on over the navi's drink and the capsule, each lesson's message
		// dismissed, and the stage is cleared.
		for (int i = 0; i < 30; i++)
		{
			// Up to 30 seconds pass, with each message dismissed as it appears so the walk can go
			// on.
			if (TutorialManager.GetInstance().messageWindow.gameObject.active) Scene.Tap("TutorialManager", "TapGuard");
			Scene.Wait(1);
		}
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L41_BackToMenu));
		// Exactly one capsule is received, and Stage000 is saved as finished.
		Assert.Equal(1, GameData.recievedCapsulIdList.Count);
		Assert.Equal(StageCollectionState.IS_FINISHED, PlayerPrefs.GetInt("STGCOLLECTION_Stage000"));
	}

	[Fact]
	public void Stage002ShowsTheDragHelpAndHoldsThePanelsUntilItIsClosed()
	{
		Game.Start();
		Game.Play("Struct000", "Stage002");
		Scene.Wait(2);
		Popup_DragPanel help = Game.Screen<Popup_DragPanel>();
		Assert.Equal(EX2D_GUIController.State.Opened, help.GetState());
		// The help blocks input while open, even after two seconds. Only a tap on its guard closes
		// it and frees the panels.
		Assert.False(help.checkEnableInput());
		Scene.Wait(2);
		Scene.Tap("Popup_DragPanel", "RayGuard");
		Scene.Wait(1);
		Assert.True(help.checkEnableInput());
		Assert.NotEqual(EX2D_GUIController.State.Opened, help.GetState());
	}
}
