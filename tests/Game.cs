using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>A fresh engine, empty saves and the scene built as the host builds it.</summary>
public static class Game
{
	public static string DataDir
	{
		get
		{
			for (DirectoryInfo d = new DirectoryInfo(System.AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return Path.Combine(d.FullName, "data");
			return "data";
		}
	}

	/// <summary>The game keeps much of its state in statics; a new start of the program has them
	/// as they were first set, and so does each test.</summary>
	private static readonly Dictionary<FieldInfo, object> firstStatics = new Dictionary<FieldInfo, object>();

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RememberStatics()
	{
		foreach (System.Type t in typeof(GameManager).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral || f.IsInitOnly) continue;
				object v = f.GetValue(null);
				if (v == null || v is string || v.GetType().IsValueType) firstStatics[f] = v;
			}
		}
	}

	private static void resetStatics()
	{
		foreach (KeyValuePair<FieldInfo, object> kv in firstStatics) kv.Key.SetValue(null, kv.Value);
	}

	public static void Start()
	{
		resetStatics();
		Engine.Reset();
		// The same random mazes and enemy places on every run.
		UnityEngine.Random.seed = 7;
		Scene.Build(DataDir);
		Engine.Step(Scene.FrameTime);
	}

	/// <summary>Starts again on the saves of the run before.</summary>
	public static void Restart()
	{
		System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> saved = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>>(PlayerPrefs.All());
		resetStatics();
		Engine.Reset();
		foreach (var kv in saved)
		{
			if (kv.Value is int) PlayerPrefs.SetInt(kv.Key, (int)kv.Value);
			else if (kv.Value is float) PlayerPrefs.SetFloat(kv.Key, (float)kv.Value);
			else PlayerPrefs.SetString(kv.Key, (string)kv.Value);
		}
		Scene.Build(DataDir);
		Engine.Step(Scene.FrameTime);
	}

	/// <summary>A later start, on the saves so far, of a player who has played the tutorials: the
	/// opening skipped with a tap, the title open.</summary>
	public static void StartPlayed()
	{
		PlayerPrefs.SetInt("TutorialFinished", 1);
		PlayerPrefs.SetInt("Tutorial2Finished", 1);
		PlayerPrefs.SetInt("OPENING_PLAYED_ONCE", 1);
		Restart();
		Scene.Wait(1);
		Scene.Tap("Menu_Opening", "RayGuard");
		Scene.Wait(4);
	}

	/// <summary>From the title into the world menu.</summary>
	public static Menu_Common ToWorldMenu()
	{
		StartPlayed();
		Scene.Tap("Menu_Title", "ButtonPlay");
		Scene.Wait(4);
		return Screen<Menu_Common>();
	}

	public static EX2D_GUIController.State State<T>() where T : EX2D_GUIController
	{
		return Screen<T>().GetState();
	}

	/// <summary>Starts a stage as the stage list does, on a later start with both tutorials
	/// finished, and runs its intro; a seed other than 0 sets the random maze and enemy places.</summary>
	public static void Play(string structId, string stageId, int seed = 0)
	{
		StartPlayed();
		if (seed != 0) UnityEngine.Random.seed = seed;
		GUIManager.CloseTitleMenu();
		GameManager.SetCurrentMode(GameManager.Mode.Game);
		GameManager.GetInstance().loadInitialStage(structId, stageId);
		Scene.Wait(6);
	}

	/// <summary>Ends the stage: with every key in hand, the character leaves the goal panel to the
	/// right.</summary>
	public static void ReachGoal()
	{
		GameData.collectedKeyNum = GameData.currentStageData.enemyNum;
		PanelAbstractObject p = MazeInitiator.GetInstance().getCrntPanelByXY(0, 0).GetComponent<PanelAbstractObject>();
		p.xPos = MazeLogicInterface.MAX_X - 1;
		p.yPos = MazeLogicInterface.MAX_Y - 1;
		p.detectNextPanel(RouteObject.ROUTETYPE_LEFTRIGHT);
	}

	/// <summary>Taps through the result (its tally, a capsule's prize) until a menu follows.</summary>
	public static void LeaveResult()
	{
		for (int i = 0; i < 4 && !System.Linq.Enumerable.Any(Engine.All<EX2D_GUIController>(), s => s.name.StartsWith("Menu_") && s.GetState() == EX2D_GUIController.State.Opened); i++)
		{
			Scene.Tap("GameUI_Result", "RayGuard");
			Scene.Wait(4);
		}
		Scene.Wait(1);
	}

	/// <summary>Lets the character's stamina run out, into the game-over screen.</summary>
	public static void RunOutOfStamina()
	{
		GameData.currentCharacterData.stamina = 1;
		Scene.Wait(5);
	}

	public static T Screen<T>() where T : Component
	{
		return Scene.Find(typeof(T).Name).GetComponent<T>();
	}
}
