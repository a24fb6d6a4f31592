using UnityEngine;
using System.Collections;

/// <summary>
/// Usable item controller.
/// </summary>
public class UsableItemController : EL_Singleton<UsableItemController>
{

    /// <summary>
    /// The healing percent.
    /// </summary>
    public const float HEALING_PERCENT = 0.3f;

    /// <summary>
    /// Whether the vacuumed items include a key object.
    /// </summary>
    private bool includesKeyObject;
    

    /// <summary>
    /// True while an item is in use; healing and the vacuum share it.
    /// </summary>
    private bool usingItem;

    /// <summary>
    /// Initializes a new instance of the <see cref="UsableItemController"/> class.
    /// </summary>
    public UsableItemController()
    {
    }

    /// <summary>
    /// Initialize the specified instance.
    /// </summary>
	protected override void Initialize()
	{
	}

    //
    //
    //Healing

    /// <summary>
    /// Saves the usable healing number.
    /// </summary>
    /// <param name='num'>
    /// Number.
    /// </param>
    public void saveUsableHealingNum(int num)
    {
        /* Keeps the count within 0 - 99 */
        GameData.usableHealingNum = Mathf.Clamp(num, 0, 99);
        // The value saved is the clamped one.
        EL_Singleton<GameSaveController>.GetInstance().saveInt(GameSaveController.USABLEITEM_HEALING, GameData.usableHealingNum);

        // Tracks the raw argument before the clamp, so the tracked number can differ from the
        // saved one.
        Native.TrackPageView("SklDrnkNm" + num);
    }

    /// <summary>
    /// Loads the usable healing number.
    /// </summary>
    /// <returns>
    /// The usable healing number.
    /// </returns>
    public int loadUsableHealingNum()
    {
        GameData.usableHealingNum = EL_Singleton<GameSaveController>.GetInstance().loadInt(GameSaveController.USABLEITEM_HEALING);

        /* Keeps the count within 0 - 99 */
        GameData.usableHealingNum = Mathf.Clamp(GameData.usableHealingNum, 0, 99);

        return GameData.usableHealingNum;
    }

    /// <summary>
    /// Called when item has used.
    /// </summary>
    public void useHealingItem()
    {
        // usingItem blocks a second use until OnHealingItemUsed runs at the end of the 0.5 s
        // tween.
        if (GameData.usableHealingNum > 0 && !usingItem)
        {
            usingItem = true;
            GameData.usableHealingNum--;
            this.saveUsableHealingNum(GameData.usableHealingNum);
            EL_Singleton<EffectController>.GetInstance().twinkle();

            // Heals 30% of the original stamina; with staminaOriginal 100 and stamina 50, it
            // becomes 80, capped at currentStaminaMax.
            float healValue = GameData.currentCharacterData.staminaOriginal * HEALING_PERCENT;
            GameData.currentCharacterData.stamina = (int)Mathf.Clamp( GameData.currentCharacterData.stamina + healValue , 0, GameData.currentStaminaMax);
            // A MoveTo with no target position works here only as a 0.5 s timer whose callback
            // clears usingItem.
            iTween.MoveTo(this.gameObject, iTween.Hash("time", 0.5f, "oncompletetarget", this.gameObject, "oncomplete", "OnHealingItemUsed"));
        }
    }

    /// <summary>
    /// Raises the healing item used event.
    /// </summary>
    public void OnHealingItemUsed()
    {
        // Releases the lock that healing and vacuum share.
        usingItem = false;
    }

    //
    //
    //Destroy

    /// <summary>
    /// Saves the usable destroy number.
    /// </summary>
    /// <param name='num'>
    /// Number.
    /// </param>
    public void saveUsableDestroyNum(int num)
    {
        /* Keeps the count within 0 - 99 */
        GameData.usableDestroyerNum = Mathf.Clamp(num, 0, 99);
        // The value saved is the clamped one.
        EL_Singleton<GameSaveController>.GetInstance().saveInt(GameSaveController.USABLEITEM_DESTROY, GameData.usableDestroyerNum);

        // Tracks the raw argument before the clamp.
        Native.TrackPageView("SklSpryNm" + num);
    }

    /// <summary>
    /// Loads the usable destroy number.
    /// </summary>
    /// <returns>
    /// The usable destroy number.
    /// </returns>
    public int loadUsableDestroyNum()
    {
        GameData.usableDestroyerNum = EL_Singleton<GameSaveController>.GetInstance().loadInt(GameSaveController.USABLEITEM_DESTROY);

        /* Keeps the count within 0 - 99 */
        GameData.usableDestroyerNum = Mathf.Clamp(GameData.usableDestroyerNum, 0, 99);
        
        return GameData.usableDestroyerNum;
    }

    /// <summary>
    /// Called when item has used.
    /// </summary>
    public void useDestroyItem()
    {
        // Works only when an enemy is present, not already flipping or flipped, and at least one
        // destroy item is left.
        if (GameData.currentEnemyCharacterWrapper != null &&
            GameData.currentEnemyCharacterWrapper.status != EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR &&
            GameData.currentEnemyCharacterWrapper.status != EnemyCharacterWrapper.ENEMYSTATUS_DOWN && GameData.usableDestroyerNum > 0)
        {
            // The count drops and is saved before the enemy goes down.
            GameData.usableDestroyerNum--;
            this.saveUsableDestroyNum(GameData.usableDestroyerNum);
            EL_Singleton<EffectController>.GetInstance().spray();
            GameData.currentEnemyCharacterWrapper.enemyDown();
        }
    }

    //
    //
    //Vaccume

    /// <summary>
    /// Saves the usable vaccume number.
    /// </summary>
    /// <param name='num'>
    /// Number.
    /// </param>
    public void saveUsableVaccumeNum(int num)
    {
        // Unlike healing and destroy counts, this count is neither clamped when saved nor when
        // loaded.
        GameData.usableVaccumeNum = num;
        EL_Singleton<GameSaveController>.GetInstance().saveInt(GameSaveController.USABLEITEM_VACCUME, num);

        Native.TrackPageView("SklVcmNm" + num);
    }

    /// <summary>
    /// Loads the usable vaccume number.
    /// </summary>
    /// <returns>
    /// The usable vaccume number.
    /// </returns>
    public int loadUsableVaccumeNum()
    {
        GameData.usableVaccumeNum = EL_Singleton<GameSaveController>.GetInstance().loadInt(GameSaveController.USABLEITEM_VACCUME);
        return GameData.usableVaccumeNum;
    }

    /// <summary>
    /// Called when item has used.
    /// </summary>
    public void useVaccumeItem()
    {
        //An Item is Needed
        ArrayList items = EL_Singleton<ItemController>.GetInstance().getAllItems();
        // Needs a vacuum left, at least one item on the field, and no other item in use.
        if (GameData.usableVaccumeNum < 1 || items.Count == 0 || usingItem)
        {
            return;
        }

        // The lock and the animation pause last until OnVaccumeFinished.
        usingItem = true;
        EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(true);
        GameData.usableVaccumeNum--;
        this.saveUsableVaccumeNum(GameData.usableVaccumeNum);
        EL_Singleton<EffectController>.GetInstance().vaccume();

        this.includesKeyObject = false;
        for (int i = 0; i < items.Count; i++)
        {
            ItemAbstractObject item = (ItemAbstractObject)items[i];

            if (item != null)
            {
                // Each item tweens for 1 s to where the character is when the vacuum starts.
                iTween.MoveTo(item.gameObject, iTween.Hash("position", GameData.currentCharacterWrapper.transform.position, "time", 1f));
                
                if (item.GetComponent<KeyObject>() != null)
                {
                    this.includesKeyObject = true;
                }
            }
        }
        //when includes key object, let player feel a little bit tensed
        float time = 0.8f;

        // With a key among the items, the pause lasts 2 s instead of 0.8 s.
        if(this.includesKeyObject)
        {
            time = 2f;
        }

        // A MoveTo with no target serves only as a timer that calls OnVaccumeFinished.
        iTween.MoveTo(this.gameObject, iTween.Hash("time", time, "oncompletetarget", this.gameObject, "oncomplete", "OnVaccumeFinished"));
    }

    /// <summary>
    /// Raises the vaccume finished event.
    /// </summary>
    public void OnVaccumeFinished()
    {
        // Resumes animations and releases the lock taken at the start of useVaccumeItem.
        EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(false);
        usingItem = false;
    }

}
