using UnityEngine;
using Xunit;

/// <summary>Job 20: the enemy lessons of Stage005.</summary>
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

		lessons.OnWindowPressed(StageEffectsTests.Button("TapGuard"));
		Assert.False(lessons.messageWindow.gameObject.active);
		Game.Drag(before, before + towards);
		Assert.Equal(before + towards, panel.transform.position);

		// The defeated enemy's key lands on a panel, as the physics engine would report it.
		GameObject key = GameData.currentEnemyCharacterWrapper.keyObject;
		key.SendMessage("OnCollisionEnter", new Collision(panel.collider));
		Scene.Wait(0.5f);
		Assert.True(lessons.messageWindow.gameObject.active);
		lessons.OnWindowPressed(StageEffectsTests.Button("TapGuard"));
		Assert.False(TutorialManagerPhase2.IsTutorial());
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial2Finished"));
		Assert.Equal(TutorialManagerPhase2.Lesson2.Fin, TutorialManagerPhase2.GetCurrentLesson());
	}
}
