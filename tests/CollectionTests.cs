/*
 * Two end-to-end tests drive the game by taps and waits and then read the saved states: one raises
 * the navi skill with points until the points fall short, and one claims an animal room's
 * complete-set bonus. Each test seeds its saved states after Game.Start and before moving to the
 * world menu, so the screens read them when they open; Opened aliases the whole State enum.
 */
using UnityEngine;
using Xunit;
using Opened = EX2D_GUIController.State;

/// <summary>Jobs 18 and 19: skill up with points, and the collection.</summary>
public class CollectionTests
{
	[Fact]
	public void ASkillRisesForItsPointsAndShortPointsLeadToThePointShop()
	{
		Game.Start();
		UsableItemStates.GetInstance().savePoint(1500);
		Game.ToWorldMenu();
		Scene.Tap("Menu_Common", "ButtonSkillUp");
		Scene.Wait(3);
		Scene.Tap("Menu_SkillUp", "SkillNavi");
		Scene.Wait(2);
		Scene.Tap("Popup_SkillUpDialog", "ButtonYes");
		Scene.Wait(3);
		// From 1500 points one raise leaves 500, so this step cost 1000 and took the navi skill to
		// level 2.
		Assert.Equal(2, SkillItemStates.GetInstance().loadNaviSkillLevel());
		Assert.Equal(500, UsableItemStates.GetInstance().loadPoint());

		Scene.Tap("Menu_SkillUp", "SkillNavi");
		Scene.Wait(2);
		// The second tap, with only 500 points left, opens the point shop rather than the skill-up
		// dialog.
		Assert.Equal(Opened.Opened, Game.State<Popup_PointShop>());
		Scene.Tap("Popup_PointShop", "ButtonYes");
		Scene.Wait(2);
		Assert.Equal(Opened.Opened, Game.State<Popup_BuyPoints>());
		// The store answers unpaid: nothing is granted.
		Scene.Tap("Popup_BuyPoints", "ButtonBuy1");
		Scene.Wait(1);
		Assert.Equal(500, UsableItemStates.GetInstance().loadPoint());
		Assert.Equal(2, SkillItemStates.GetInstance().loadNaviSkillLevel());

		// At the top level, the next value is the top level's own.
		SkillItemStates s = SkillItemStates.GetInstance();
		s.saveNaviSkillLevel(SkillItemStates.NAVISKILL_MAX);
		s.saveStaminaSkillLevel(SkillItemStates.STAMINASKILL_MAX);
		s.saveDashSkillLevel(SkillItemStates.DASHSKILL_MAX);
		// Assert.Same checks that the next and current values are one and the same object, not
		// merely equal ones.
		Assert.Same(s.loadCurrentNaviSkillValue(), s.loadNextNaviSkillValue());
		Assert.Same(s.loadCurrentStaminaSkillValue(), s.loadNextStaminaSkillValue());
		Assert.Same(s.loadCurrentDashSkillValue(), s.loadNextDashSkillValue());
	}

	[Fact]
	public void AnAnimalsRoomCountsItsFurnitureAndACompleteSetGivesItsBonus()
	{
		Game.Start();
		// Five furniture records, Room000_0 to Room000_4, are what the popup's count label later
		// shows as "5".
		for (int t = 0; t < 5; t++) FurnitureCollectionState.GetInstance().saveCollectionState("Room000_" + t, 1);
		CharacterCollectionState.GetInstance().saveCollectionState("C000", 1);
		CharacterCollectionState.GetInstance().saveCollectionState("C001", 1);
		CollectionCompleteState.GetInstance().checkAndSaveCompleteNotOpenedState("T000");
		Game.ToWorldMenu();
		Scene.Tap("Menu_Common", "ButtonCollection");
		Scene.Wait(3);
		Assert.Equal(Opened.Opened, Game.State<Menu_Collection>());
		// The tank maximum is read before the bonus so that the reward can be checked as the
		// difference.
		int max = EnergyTankStates.GetInstance().loadEnergyTankMax();
		Scene.Tap("Menu_Collection", "Animal_T000");
		Scene.Wait(3);
		Popup_AnimalInfo info = Game.Screen<Popup_AnimalInfo>();
		Assert.Equal(Opened.Opened, info.GetState());
		Assert.Equal("5", info.furnitureCountLabel.text);
		Assert.Equal("Animal 1's room", info.Title0.text);
		Assert.Equal(Opened.Opened, Game.State<Popup_CompleteBonus>());
		Scene.Tap("Popup_CompleteBonus", "ButtonYes");
		Scene.Wait(2);
		Assert.Equal(CollectionStateConstant.COLLECTIONCOMPLETESTATE_COMPLETEOPENED, CollectionCompleteState.GetInstance().loadCollectionState("T000"));
		Assert.Equal(max + EnergyTankStates.COLLECTCOMPLETE_TANKCAPACITYREWARD, EnergyTankStates.GetInstance().loadEnergyTankMax());
	}
}
