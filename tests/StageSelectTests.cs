using System.Globalization;
using UnityEngine;
using Xunit;
using Opened = EX2D_GUIController.State;

/// <summary>Jobs 6-8: the stage ring, the stage list and the energy that starting a stage costs.</summary>
public class StageSelectTests
{
	private static readonly System.Reflection.FieldInfo contentId =
		typeof(RingController).GetField("currentContentID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

	/// <summary>From the world menu into the first world's ring.</summary>
	private static RingController toRing()
	{
		Game.ToWorldMenu();
		Scene.Tap("Menu_Common", "SwipeDetector");
		Scene.Wait(8);
		return Game.Screen<Menu_StageSelect>().ringController;
	}

	[Fact]
	public void TheRingTurnsByDragAndShowsWhatIsLocked()
	{
		Game.Start();
		// The tap that opened it, away from the ring, leaves the first structure in front.
		RingController ring = toRing();
		Assert.Equal(0, (int)contentId.GetValue(ring));
		Assert.NotEqual("????", ring.animalNameLabel.text);
		// Six pixels of drag turn the ring a degree; 14 structures stand 360/14 degrees apart.
		Scene.Swipe("ringController", "SwipeDetector", 0f, 360f / 14f * 6f);
		Scene.Wait(1);
		Assert.Equal(1, (int)contentId.GetValue(ring));
		Assert.Equal("????", ring.animalNameLabel.text);
		// Left by Back, the ring opens again from the world and stays open.
		Scene.Tap("Menu_StageSelect", "ButtonBack");
		Scene.Wait(3);
		Assert.Equal(Opened.Closed, Game.State<Menu_StageSelect>());
		Scene.Tap("Menu_Common", "SwipeDetector");
		Scene.Wait(6);
		Assert.Equal(Opened.Opened, Game.State<Menu_StageSelect>());
	}

	[Fact]
	public void AnUnlockedStageStartsPayingItsEnergyAndAShortTankOffersTheCans()
	{
		Game.Start();
		toRing();
		Scene.Tap("ringController", "ButtonStage");
		Scene.Wait(2);
		Popup_StageSelect list = Game.Screen<Popup_StageSelect>();
		Assert.True(list.stageElems[0].startButton.ButtonEnable);
		Assert.False(list.stageElems[1].startButton.ButtonEnable);
		Scene.Tap("Popup_StageSelect", "startButton");
		Scene.Wait(8);
		Assert.Equal("Stage000", GameData.currentStageData.id);
		Assert.Equal("BGM02", SoundPool.GetCurrentBGMID());
		Assert.Equal(4, EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());
		Assert.Equal(Opened.Opened, Game.State<GameMainUiController>());

		// The second stage, once open, starts from its own button.
		StageCollectionState.GetInstance().saveCollectionState("Stage001", StageCollectionState.IS_OPEN);
		EnergyTankStates.GetInstance().saveCurrentEnergyTankState(0);
		UsableItemStates.GetInstance().saveEnergyCan(1);
		toRing();
		Scene.Tap("ringController", "ButtonStage");
		Scene.Wait(2);
		Scene.Tap("Popup_StageSelect", "stageElems1/startButton");
		Scene.Wait(1);
		Assert.Equal(Opened.Opened, Game.State<Popup_Continue>());
		// The popup holds the stage list's ring, not a ring of its own.
		Assert.Single(Engine.All<RingController>());
		Scene.Tap("Popup_Continue", "ButtonUseCanYes");
		Scene.Wait(1);
		Assert.Equal(0, UsableItemStates.GetInstance().loadEnergyCan());
		Assert.Equal(5, EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());
		Scene.Wait(2);
		Scene.Tap("Popup_StageSelect", "stageElems1/startButton");
		Scene.Wait(8);
		Assert.Equal("Stage001", GameData.currentStageData.id);
	}

	[Fact]
	public void TheTankRefillsAUnitEveryThreeMinutesAndACanFillsItFromTheWorldMenu()
	{
		Game.Start();
		EnergyTankStates.GetInstance().saveCurrentEnergyTankState(1);
		CoinState.SetCoinUpDate(System.DateTime.Now.AddMinutes(-7).ToString(CultureInfo.InvariantCulture));
		Game.Restart();
		Assert.Equal(3, EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());

		EnergyTankStates.GetInstance().saveCurrentEnergyTankState(1);
		UsableItemStates.GetInstance().saveEnergyCan(2);
		Game.ToWorldMenu();
		Scene.Tap("Menu_Common", "EnergyCanIcon");
		Assert.Equal(EnergyTankStates.GetInstance().loadEnergyTankMax(), EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());
		Assert.Equal(1, UsableItemStates.GetInstance().loadEnergyCan());

		// The time of the last unit, saved while the phone spoke one language, is read when it
		// speaks another: nothing is granted for the time that has not passed.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
			Game.Start();
			EnergyTankStates.GetInstance().saveCurrentEnergyTankState(1);
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Game.Restart();
			Scene.Wait(1);
			Assert.Equal(1, EnergyTankStates.GetInstance().loadCurrentEnergyTankStates());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
