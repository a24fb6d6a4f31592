/*
 * Checks the shared singleton rules of the game's components one at a time. Each test resets the
 * engine, builds a single component with its fields filled before the scene ends, and then reads
 * it back only through the class's static accessors. So what passes here is the lookup itself,
 * whether it yields the built instance, a string or null.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of the EL_ library that the jobs rest on, through the game's own classes.</summary>
public class SingletonTests
{
	private static T build<T>(System.Action<T> inspector) where T : Component
	{
		// The callback fills the fields between BeginScene and EndScene, so they are already set
		// when the scene's startup completes, as editor values would be.
		Engine.BeginScene();
		T component = new GameObject(typeof(T).Name).AddComponent<T>();
		inspector(component);
		Engine.EndScene();
		return component;
	}

	[Fact]
	public void StringsSkipTheEmptyIdAndAnUnknownIdReadsEmpty()
	{
		Engine.Reset();
		// The entry with an empty ID must be ignored. HELLO's second string carries an escaped
		// "\n", which must come back as a real newline, since index 1 is the language read after
		// Reset.
		GameString strings = build<GameString>(g => g.Strings = new[] {
			new GameString.LocalStrings { ID = "", Strings = new[] { "x", "x", "x", "x" } },
			new GameString.LocalStrings { ID = "HELLO", Strings = new[] { "ja", "en\\nline", "ko", "zh" } } });

		Assert.Same(strings, GameString.GetInstance());
		Assert.Equal("en\nline", GameString.GetString("HELLO"));
		Assert.Equal(string.Empty, GameString.GetString(""));
		Assert.Equal(string.Empty, GameString.GetString("MISSING"));
	}

	[Fact]
	public void InitializeRunsOnceAndADestroyedSingletonIsGone()
	{
		Engine.Reset();
		// getNextStage returns the entry that follows the given id in dataArray order, here
		// Stage000 then Stage001.
		StageDataList list = build<StageDataList>(l => l.dataArray = new[] { new StageData { id = "Stage000" }, new StageData { id = "Stage001" } });
		Assert.Equal("Stage001", list.getNextStage("Stage000").id);
		GameString strings = build<GameString>(g => g.Strings = new GameString.LocalStrings[0]);
		GameString.SetIndex(3);
		// A second Awake must not run Initialize again, which would reset the language.
		strings.SendMessage("Awake");
		Assert.Equal(3, GameString.GetIndex());

		// Unity's Object.Destroy takes effect at the end of the frame, so a step must pass before
		// GetInstance can read null.
		Object.Destroy(list.gameObject);
		Engine.Step(0.1f);
		Assert.Null(StageDataList.GetInstance());
	}
}
