/*
 * Holds the game's shared run state in static fields: the loaded character, navi and stage data,
 * wrappers for the spawned characters, item counters and run flags. Code elsewhere reads and
 * writes these fields directly rather than passing them around. Initialize creates the
 * received-capsule list, which is null until then, and initializeGameFlags resets the run flags
 * before each stage load.
 */
using UnityEngine;
using System.Collections;

public class GameData : EL_Singleton<GameData>
{
	#region generated datas
	public static CharacterData currentCharacterData;
	public static NaviData currentNaviData;

	public static StageStructureData currentStageStructure;
	public static StageData currentStageData;
	public static MazeData currentMazeData;
    #endregion

    #region data wrappers
    public static EnemyCharacterWrapper currentEnemyCharacterWrapper;
	public static CharacterWrapper currentCharacterWrapper;
	public static NaviCharacterWrapper currentNaviCharacterWrapper;
    #endregion

    #region game states
    /// <summary>
    /// Starts true, so stamina does not drain until something clears it; initializeGameFlags sets
    /// it back to true.
    /// </summary>
    public static bool stopStaminaReduction = true;
	#endregion

	#region item objects
	public static DestroyerObject destroyerObject;
	#endregion

	#region item states
	public static ArrayList recievedCapsulIdList;
	public static int collectedKeyNum = 0;
	public static int destroyedEnemyNum = 0;
	public static int usableHealingNum = 0;
	public static int usableDestroyerNum = 0;
	public static int usableVaccumeNum = 0;
	public static int coinNum = 0;
	public static int pointNum = 0;
	#endregion

	#region character states
	public static int currentStaminaMax;
	#endregion
	
	public static bool isRunning;
	public static bool isGameOver;
	public static bool isPanelMoveEnabled;
	public static bool displayEnergyTankIncremented;
    public static bool displayShuttleAnimation;
	public static bool isStageFinished;
	public static bool showReviewDialog;

	protected override void Initialize()
	{
		recievedCapsulIdList = new ArrayList ();
	}

	/// <summary>
	/// Resets only these four flags; counters and display flags such as displayShuttleAnimation
	/// keep their values across stages.
	/// </summary>
	public static void initializeGameFlags()
	{
		isRunning = false;
		stopStaminaReduction = true;
		isGameOver = false;
		isStageFinished = false; 
	}

}
