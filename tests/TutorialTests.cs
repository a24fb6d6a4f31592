using UnityEngine;
using Xunit;

/// <summary>Job 20: the guided first play, the enemy lessons of Stage005, the drag-panel help.</summary>
public class TutorialTests
{
	/// <summary>The panel next to the empty slot of a 3x3 maze, in the slot's row or column.</summary>
	private static GameObject movablePanel(out Vector3 towards)
	{
		MazeInitiator maze = MazeInitiator.GetInstance();
		for (int y = 0; y < 3; y++)
			for (int x = 0; x < 3; x++)
			{
				if (maze.getCrntPanelByXY(x, y) != null) continue;
				int[][] near = { new[] { x - 1, y }, new[] { x + 1, y }, new[] { x, y - 1 }, new[] { x, y + 1 } };
				foreach (int[] n in near)
				{
					if (n[0] < 0 || n[1] < 0 || n[0] > 2 || n[1] > 2) continue;
					GameObject p = maze.getCrntPanelByXY(n[0], n[1]);
					if (p == null || p.GetComponent<PanelAbstractObject>().type == PanelAbstractObject.PANELTYPE_WALL || p.GetComponent<PanelAbstractObject>().hasCharacter) continue;
					towards = new Vector3(x - n[0], 0, n[1] - y);
					return p;
				}
			}
		towards = Vector3.zero;
		return null;
	}

	[Fact]
	public void TheEnemyLessonsBlockPanelsUntilTappedAndFinishWhenTheKeyLands()
	{
		Game.Start();
		PlayerPrefs.SetInt("TutorialFinished", 1);
		Game.Restart();
		GameManager.SetCurrentMode(GameManager.Mode.Game);
		GameManager.GetInstance().loadInitialStage("Struct001", "Stage005");
		Scene.Wait(10);
		TutorialManagerPhase2 lessons = TutorialManagerPhase2.GetInstance();
		Assert.True(TutorialManagerPhase2.IsCurrent(TutorialManagerPhase2.Lesson2.L91_AppearEnemy));
		Assert.True(lessons.messageWindow.gameObject.active);

		Vector3 towards;
		GameObject panel = movablePanel(out towards);
		Vector3 before = panel.transform.position;
		Game.Drag(before, before + towards);
		Assert.Equal(before, panel.transform.position);

		Scene.Tap("TutorialManagerPhase2", "TapGuard");
		Assert.False(lessons.messageWindow.gameObject.active);
		Game.Drag(before, before + towards);
		Assert.Equal(before + towards, panel.transform.position);

		// The defeated enemy's key lands on a panel, as the physics engine would report it.
		GameObject key = GameData.currentEnemyCharacterWrapper.keyObject;
		key.SendMessage("OnCollisionEnter", new Collision(panel.collider));
		Scene.Wait(0.5f);
		Assert.True(lessons.messageWindow.gameObject.active);
		Scene.Tap("TutorialManagerPhase2", "TapGuard");
		Assert.False(TutorialManagerPhase2.IsTutorial());
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial2Finished"));
		Assert.Equal(TutorialManagerPhase2.Lesson2.Fin, TutorialManagerPhase2.GetCurrentLesson());
	}

	[Fact]
	public void TheFirstPlayIsGuidedFromTheWorldMenuIntoTheFirstStage()
	{
		Game.Start();
		Scene.Wait(40);
		Scene.Tap("Menu_Title", "ButtonPlay");
		Scene.Wait(4);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L11_MainStart));
		// Only the lesson's own button moves it on.
		Scene.Tap("Menu_Common", "ButtonShop");
		Scene.Wait(2);
		Assert.NotEqual(EX2D_GUIController.State.Opened, Game.State<Menu_Shop>());
		Scene.Tap("Menu_Common", "SwipeDetector");
		Scene.Wait(8);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L21_RingSelect));
		Scene.Tap("ringController", "ButtonStage");
		Scene.Wait(2);
		Scene.Tap("Popup_StageSelect", "startButton");
		Scene.Wait(10);
		Assert.Equal("Stage000", GameData.currentStageData.id);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L31_MessGoal));
		Assert.True(InputManager.GetInstance().isInputLocked);
		Scene.Tap("TutorialManager", "TapGuard");
		Scene.Wait(1);
		Assert.True(TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel));
	}

	[Fact]
	public void Stage002ShowsTheDragHelpAndHoldsThePanelsUntilItIsClosed()
	{
		Game.Start();
		Game.Play("Struct000", "Stage002");
		Scene.Wait(2);
		Popup_DragPanel help = Game.Screen<Popup_DragPanel>();
		Assert.Equal(EX2D_GUIController.State.Opened, help.GetState());
		Assert.False(help.checkEnableInput());
		Scene.Wait(2);
		Scene.Tap("Popup_DragPanel", "RayGuard");
		Scene.Wait(1);
		Assert.True(help.checkEnableInput());
		Assert.NotEqual(EX2D_GUIController.State.Opened, help.GetState());
	}
}
