using UnityEngine;

/// <summary>
/// The in-stage effects. Each effect is an object shown where it plays and removed when it ends;
/// the smoke, the game-over effect and the goal door hand on to the game when they end.
/// </summary>
public class EffectController : EL_Singleton<EffectController>
{
	public const string EFFECTTEXTURE = "GameEffect";

	public const float GAMEOVER_TIME = 1.0f;
	public const float GOALDOOR_TIME = 2.0f;
	public const float SHORTEFFECT_TIME = 1.0f;
	public const float KEYICON_TIME = 0.5f;

	/// <summary>
	/// True while the goal door's effect plays.
	/// </summary>
	public bool openGoalDoor = false;

	protected override void Initialize()
	{
		openGoalDoor = false;
	}

	public void loadEffectTextures()
	{
		DynamicTextureLoader.LoadTexture(EFFECTTEXTURE);
	}

	public void unloadEffectTextures()
	{
		DynamicTextureLoader.UnloadTexture(EFFECTTEXTURE);
	}

	/// <summary>
	/// An effect object at a place; with a time above 0 it is removed after that time.
	/// </summary>
	private GameObject play(string effectName, Vector3 position, float time)
	{
		GameObject effect = new GameObject(effectName);
		effect.transform.position = position;
		if (time > 0f)
		{
			Destroy(effect, time);
		}
		return effect;
	}

	private Vector3 getCharacterPosition()
	{
		if (GameData.currentCharacterWrapper == null)
		{
			return Vector3.zero;
		}
		return GameData.currentCharacterWrapper.transform.position;
	}

	//Enemy===================
	/// <summary>
	/// The smoke where the enemy appears; the enemy shows when it ends.
	/// </summary>
	public void smoke(float time)
	{
		GameObject effect = play("Smoke", GameData.currentEnemyCharacterWrapper.transform.position, 0f);
		iTween.MoveTo(effect, iTween.Hash("time", time, "oncompletetarget", gameObject, "oncomplete", "OnSmokeEnd", "oncompleteparams", effect));
	}

	private void OnSmokeEnd(GameObject effect)
	{
		Destroy(effect);
		if (GameData.currentEnemyCharacterWrapper != null)
		{
			EL_Singleton<EnemyController>.GetInstance().OnSmokeAnimationEnd();
		}
	}

	//Game over===================
	/// <summary>
	/// The game-over logo grows, then the game-over screen opens; the screen removes the logo when
	/// it closes.
	/// </summary>
	public void startGameOver()
	{
		GameObject logo = play("GameOverLogo", getCharacterPosition(), 0f);
		GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>().gameOverLogo = logo;
		iTween.ScaleFrom(logo, iTween.Hash("scale", Vector3.zero, "time", GAMEOVER_TIME, "easetype", iTween.EaseType.easeOutBack,
			"oncompletetarget", gameObject, "oncomplete", "OnGameOverEffectEnd"));
	}

	private void OnGameOverEffectEnd()
	{
		GUIManager.Open("Menu_GameOver", "OpenAnime");
	}

	//Goal===================
	public void startGoalDoorOpen()
	{
		openGoalDoor = true;
		GameObject effect = play("GoalDoorOpen", getCharacterPosition(), 0f);
		iTween.MoveTo(effect, iTween.Hash("time", GOALDOOR_TIME, "oncompletetarget", gameObject, "oncomplete", "OnGoalDoorOpened", "oncompleteparams", effect));
	}

	private void OnGoalDoorOpened(GameObject effect)
	{
		Destroy(effect);
		openGoalDoor = false;
	}

	//Shadows and sweat===================
	public void generateShadowOnItems(GameObject item)
	{
		GameObject shadow = play("ItemShadow", item.transform.position, 0f);
		item.GetComponent<ItemAbstractObject>().setShadow(shadow);
		// Held under its item, so that an item that vanishes takes its shadow with it.
		shadow.transform.parent = item.transform;
	}

	public void generateShadowOnCharacter()
	{
		GameObject shadow = play("CharacterShadow", getCharacterPosition(), 0f);
		shadow.transform.parent = GameData.currentCharacterWrapper.transform;
	}

	/// <summary>
	/// The sweat sprite that the character shows and hides.
	/// </summary>
	public GameObject sweat()
	{
		GameObject effect = play("Sweat", getCharacterPosition(), 0f);
		effect.AddComponent<exSprite>();
		return effect;
	}

	//Items===================
	/// <summary>
	/// The item vanishes with a puff, its shadow with it; the caller removes it from ItemController.
	/// </summary>
	public void destroyItem(GameObject item)
	{
		play("ItemVanish", item.transform.position, SHORTEFFECT_TIME);
		Destroy(item);
	}

	/// <summary>
	/// The collected key's or capsule's icon moves into its container in the game UI.
	/// </summary>
	public void startAnimateKeyObject(GameObject icon, GameObject container)
	{
		icon.SetActiveRecursively(true);
		iTween.MoveTo(icon, iTween.Hash("position", container.transform.position, "time", KEYICON_TIME, "easetype", iTween.EaseType.easeOutCubic));
	}

	public void collide()
	{
		play("Collide", getCharacterPosition(), SHORTEFFECT_TIME);
	}

	public void itemGet()
	{
		play("ItemGet", getCharacterPosition(), SHORTEFFECT_TIME);
	}

	public void lightening()
	{
		play("Lightening", getCharacterPosition(), SHORTEFFECT_TIME);
	}

	public void twinkle()
	{
		play("Twinkle", getCharacterPosition(), SHORTEFFECT_TIME);
	}

	public void spray()
	{
		play("Spray", getCharacterPosition(), SHORTEFFECT_TIME);
	}

	public void vaccume()
	{
		play("Vaccume", getCharacterPosition(), SHORTEFFECT_TIME);
	}
}
