using UnityEngine;

/// <summary>
/// Key object.
/// </summary>
public class KeyObject : ItemAbstractObject
{
    /// <summary>
    /// Heart type.
    /// </summary>
    public const int KEYTYPE_HEART = 0;

    /// <summary>
    /// Diamond type.
    /// </summary>
    public const int KEYTYPE_DIAMOND = 1;

    /// <summary>
    /// Clover type.
    /// </summary>
    public const int KEYTYPE_CLOVER = 2;

    /// <summary>
    /// Spade type.
    /// </summary>
    public const int KEYTYPE_SPADE = 3;

    /// <summary>
    /// The type.
    /// </summary>
    public int type;
    
    /// <summary>
    /// The panel identifier.
    /// </summary>
    public int panelId;

    /// <summary>
    /// Raises the hit with other object event.
    /// </summary>
    /// <param name='collision'>
    /// Collision.
    /// </param>
	protected override void OnHitWithOtherObject(Collision collision)
	{
		// Landing on a panel registers the key as a collectable item, which makes it reachable by
		// the vacuum.
		if (collision.gameObject.GetComponent<PanelAbstractObject>() != null)
			{
				EL_Singleton<ItemController>.GetInstance().addItem(this);

                // Landing a key during the defeat-enemy lesson pauses animations and moves the
                // tutorial on.
                if (TutorialManagerPhase2.GetCurrentLesson() == TutorialManagerPhase2.Lesson2.L92_DefeatEnemy)
                {
                    EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(true);
                    TutorialManagerPhase2.RequestLesson();
                }

			}
	}

    /// <summary>
    /// Called when the character hits the key.
    /// </summary>
    protected override void OnHitWithCharacter()
    {
        // The base call runs first; the all-collected check below relies on the collected count
        // including this key.
        base.OnHitWithCharacter();
        if (EL_Singleton<KeyController>.GetInstance().checkAllCollected())
        {
            // The goal opens when the last key is picked up; the UI is then told which type was
            // collected.
            EL_Singleton<EffectController>.GetInstance().startGoalDoorOpen();
			EL_Singleton<BackgroundController>.GetInstance().openGoalGate();
        }
        EL_Singleton<KeyController>.GetInstance().updateCollectedKeyInfo(this.type);
    }
}
