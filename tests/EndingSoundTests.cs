/*
 * Three tests cover a continue after game over, the ending after the last stage, and sound pausing
 * in the background, each by taps, waits and reads of the saved and playing state.
 */
using UnityEngine;
using Xunit;
using Opened = EX2D_GUIController.State;

/// <summary>Jobs 13 (continue), 16 (ending) and 21 (sound).</summary>
public class EndingSoundTests
{
	[Fact]
	public void AGameOverShortOfEnergyContinuesWithACan()
	{
		Game.Start();
		UsableItemStates.GetInstance().saveEnergyCan(1);
		Game.Play("Struct000", "Stage000");
		// The tank is emptied after the stage starts, so the Yes on game over leads to the
		// continue popup instead of a paid retry.
		EnergyTankStates.GetInstance().saveCurrentEnergyTankState(0);
		Game.RunOutOfStamina();
		Scene.Tap("Menu_GameOver", "ButtonYes");
		Scene.Wait(1);
		Assert.Equal(Opened.Opened, Game.State<Popup_Continue>());
		Scene.Tap("Popup_Continue", "ButtonUseCanYes");
		Scene.Wait(8);
		Assert.Equal(0, UsableItemStates.GetInstance().loadEnergyCan());
		Assert.False(GameData.isGameOver);
		Assert.Equal(Opened.Closed, Game.State<Menu_GameOver>());
	}

	[Fact]
	public void TheLastStageWithEveryAnimalPlaysTheEndingAndReturnsToTheTitle()
	{
		Game.Start();
		CharacterCollectionState.GetInstance().saveCollectedCharacterNum(CharacterCollectionState.CHARACTER_TOTALNUM);
		CharacterCollectionState.GetInstance().saveCollectionState("C039", 1);
		Game.Play("Struct039", "Stage199");
		Game.ReachGoal();
		Scene.Wait(12);
		Game.LeaveResult();
		Assert.Equal(Opened.Opened, Game.State<Menu_Ending>());
		// A first showing cannot be skipped at once.
		Scene.Tap("Menu_Ending", "RayGuard");
		Scene.Wait(8);
		Assert.Equal(Opened.Opened, Game.State<Menu_Ending>());
		Assert.Contains("Menu_Ending: You did it! Every animal is home.", Scene.State());
		// After sixty more seconds the same tap leaves the ending, and the ending is recorded as
		// played once.
		Scene.Wait(60);
		Scene.Tap("Menu_Ending", "RayGuard");
		Scene.Wait(6);
		Assert.Equal(Opened.Opened, Game.State<Menu_Title>());
		Assert.Equal(1, PlayerPrefs.GetInt("ENDING_PLAYED_ONCE"));
	}

	[Fact]
	public void MusicAndLoopsPauseInTheBackgroundAndResume()
	{
		Game.Start();
		Game.StartPlayed();
		Assert.Equal("BGM00", SoundPool.GetCurrentBGMID());
		SoundPool.PlayLoopSE("SE22_MOVE");
		// The loop's OneShotSE object is found by its name prefix, and one frame is stepped before
		// its AudioSource reports playing.
		AudioSource loop = System.Linq.Enumerable.First(Engine.All<OneShotSE>(), s => s.name.StartsWith("SE22_MOVE")).audio;
		Engine.Step(Scene.FrameTime);
		Assert.True(loop.isPlaying);

		Scene.Background(true);
		Assert.Equal("", SoundPool.GetCurrentBGMID());
		Assert.False(loop.isPlaying);
		Scene.Background(false);
		Assert.Equal("BGM00", SoundPool.GetCurrentBGMID());
		Assert.True(loop.isPlaying);

		// With SystemUseSE saved as 0, PlaySE gives no object at all.
		PlayerPrefs.SetInt("SystemUseSE", 0);
		Assert.Null(SoundPool.PlaySE("SE00_OK"));
	}
}
