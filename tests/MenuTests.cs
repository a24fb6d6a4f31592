/*
 * Four tests tap through the title screen, its help and option screens, and the world dial,
 * checking screen states, labels and the saved options.
 */
using UnityEngine;
using Xunit;
using Opened = EX2D_GUIController.State;

/// <summary>Jobs 2-5: the title and the screens it opens, and the world menu.</summary>
public class MenuTests
{
	[Fact]
	public void TitlePlayFadesIntoTheWorldMenuMoreGamesOpensTheSiteBackQuits()
	{
		Game.Start();
		Game.StartPlayed();
		Scene.Tap("Menu_Title", "ButtonMoreGames");
		// Calls records the Android calls made, so the More Games tap is seen by the name it
		// called.
		Assert.Contains("AppHelper.goRoundTripSite", AndroidJavaClass.Calls);
		Scene.Tap("Menu_Title", "ButtonPlay");
		Scene.Wait(4);
		Assert.Equal(Opened.Opened, Game.State<Menu_Common>());
		Assert.Equal(Opened.Closed, Game.State<Menu_Title>());

		bool quit = false;
		// The quit hook is set before Escape is fed, and one frame step lets the title handle the
		// key.
		AndroidJavaClass.OnQuit = () => quit = true;
		Game.StartPlayed();
		Input.FeedKey(KeyCode.Escape);
		Engine.Step(Scene.FrameTime);
		Assert.True(quit);
	}

	[Fact]
	public void HelpTurnsItsSevenPagesByArrowsAndSwipeAndGoesBack()
	{
		Game.Start();
		Game.StartPlayed();
		Scene.Tap("Menu_Title", "ButtonHelp");
		Scene.Wait(2);
		Menu_Help help = Game.Screen<Menu_Help>();
		Assert.Equal("1/7", help.PageNumber.text);
		Assert.Contains("How to play | The animal walks on by itself along the panels' paths.", Scene.State());
		// Left on page 1 wraps round to 7/7; Right then wraps back to 1/7, and a swipe of -100
		// along x turns to 2/7.
		Scene.Tap("Menu_Help", "ButtonLeft");
		Scene.Wait(1);
		Assert.Equal("7/7", help.PageNumber.text);
		Scene.Tap("Menu_Help", "ButtonRight");
		Scene.Wait(1);
		Scene.Swipe("Menu_Help", "HelpSwipeDetector", -100f, 0f);
		Scene.Wait(1);
		Assert.Equal("2/7", help.PageNumber.text);

		Scene.Tap("Menu_Help", "ButtonBack");
		Scene.Wait(2);
		Assert.Equal(Opened.Closed, help.GetState());
		Assert.True(Game.Screen<Menu_Title>().ControllerEnabled);
	}

	[Fact]
	public void OptionsSwitchSoundMusicAndHandAndKeepThem()
	{
		Game.Start();
		Game.StartPlayed();
		Assert.Equal("Options", Game.Screen<Menu_Title>().LabelOption.text);
		Scene.Tap("Menu_Title", "ButtonOption");
		Scene.Wait(2);
		// Each of the three switches is tapped once from its starting setting, and turning the
		// music off empties the current BGM id.
		Scene.Tap("Menu_Option", "ButtonSE");
		Scene.Tap("Menu_Option", "ButtonBGM");
		Scene.Tap("Menu_Option", "ButtonHand");
		Scene.Wait(1);
		Assert.Equal("", SoundPool.GetCurrentBGMID());
		Scene.Tap("Menu_Option", "ButtonBack");
		Scene.Wait(2);
		Assert.Equal(Opened.Closed, Game.State<Menu_Option>());

		// The flags are read after a restart, so they show what was saved and not only what the
		// screen held.
		Game.Restart();
		Assert.False(GameSaveController.GetUseSE());
		Assert.False(GameSaveController.GetUseBGM());
		Assert.False(GameSaveController.GetHandDominance());
	}

	[Fact]
	public void TheWorldDialTurnsAndALockedWorldDoesNotOpen()
	{
		Game.Start();
		Menu_Common world = Game.ToWorldMenu();
		Scene.Tap("Menu_Common", "ArrowRight");
		Scene.Wait(2);
		// The gray icon marks the second world as locked, and the tap that follows leaves stage
		// select closed.
		Assert.Equal(Color.gray, world.MapIcons[1].color);
		Scene.Tap("Menu_Common", "SwipeDetector");
		Scene.Wait(2);
		Assert.NotEqual(Opened.Opened, Game.State<Menu_StageSelect>());

		Scene.Tap("Menu_Common", "ArrowLeft");
		Scene.Wait(2);
		Scene.Tap("Menu_Common", "SwipeDetector");
		Scene.Wait(3);
		Assert.Equal(Opened.Opened, Game.State<Menu_StageSelect>());
	}
}
