using UnityEngine;
using Xunit;

/// <summary>Job 1: the opening story plays and hands over to the title; later starts skip it.</summary>
public class StartTests
{
	[Fact]
	public void TheOpeningPlaysToTheTitleAndALaterStartSkipsItWithATap()
	{
		Game.Start();
		Menu_Title title = Game.Screen<Menu_Title>();
		Assert.Equal(EX2D_GUIController.State.Opened, Game.Screen<Menu_Opening>().GetState());
		// A tap does not skip the first showing.
		Scene.Tap("Menu_Opening", "RayGuard");
		Scene.Wait(20);
		Assert.NotEqual(EX2D_GUIController.State.Opened, title.GetState());
		Assert.Contains("Menu_Opening: Down there lie three worlds of mazes.", Scene.State());

		Scene.Wait(40);
		Assert.Equal(EX2D_GUIController.State.Opened, title.GetState());
		Assert.True(title.ControllerEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("OPENING_PLAYED_ONCE"));

		Game.Restart();
		title = Game.Screen<Menu_Title>();
		Scene.Wait(1);
		Scene.Tap("Menu_Opening", "RayGuard");
		Scene.Wait(5);
		Assert.Equal(EX2D_GUIController.State.Opened, title.GetState());
		Assert.Equal(EX2D_GUIController.State.Closed, Game.Screen<Menu_Opening>().GetState());
		Assert.True(title.ControllerEnabled);
		Assert.Empty(Engine.Exceptions);
	}
}
