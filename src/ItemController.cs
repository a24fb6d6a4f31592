using System.Collections;
using UnityEngine;

/// <summary>
/// ItemController.
/// </summary>
public class ItemController : EL_Singleton<ItemController>
{
    /// <summary>
    /// ArrayList of all items.
    /// </summary>
    private ArrayList allItems;

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemController"/> class.
    /// </summary>
    public ItemController()
    {
    }

    /// <summary>
    /// Initialize the specified instance.
    /// </summary>
	protected override void Initialize()
	{
		// Holds every item a vacuum can pull in; filled by addItem and emptied only by removeItem
		// or clearItems.
		this.allItems = new ArrayList();
	}

    /// <summary>
    /// Called when item hit character.
    /// </summary>
    /// <param name='itemObject'>
    /// Item object.
    /// </param>
    public void OnItemHitCharacter(ItemAbstractObject itemObject)
    {
        // Healing is ignored once the game is over, but the twinkle effect at the end still plays
        // for every hit, whatever the item type.
        if (itemObject is HealingObject && !GameData.isGameOver)
        {
            this.OnHealingObjectHit((HealingObject)itemObject);
            // The tutorial heal lesson pauses model animations and asks for the next lesson as
            // soon as stamina is restored.
            if (TutorialManager.IsTutorial() && TutorialManager.IsCurrent(TutorialManager.Lesson.L34_HealStamina))
            {
                EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(true);
                TutorialManager.RequestLesson();
            }
        }
        else if (itemObject is CapsulObject)
        {
            this.OnCapsulObjectHit((CapsulObject)itemObject);
            EL_Singleton<EffectController>.GetInstance().itemGet();
        }
        else if (itemObject is DestroyerObject)
        {
            this.OnDestroyObjectHit((DestroyerObject)itemObject);
            EL_Singleton<EffectController>.GetInstance().lightening();
            EL_Singleton<EffectController>.GetInstance().itemGet();
        }
        else if (itemObject is KeyObject)
        {
            this.OnKeyGet((KeyObject)itemObject);
            EL_Singleton<EffectController>.GetInstance().itemGet();
        }
        // Runs for every item type, including a healing item hit after game over and types matched
        // by no branch.
        EL_Singleton<EffectController>.GetInstance().twinkle();
    }

    /// <summary>
    /// Adds the item to a panel.
    /// </summary>
    /// <param name="item">
    /// A <see cref="ItemAbstractObject"/>
    /// </param>
    public void addItem2Panel(ItemAbstractObject item)
    {
        // A panel is picked even in the tutorial, where it is then replaced; with no free panel
        // the item is left unplaced.
        PanelAbstractObject panel = getRandomPanel();

        //Hard-Coding Tutorial Item Replacement
        if (TutorialManager.IsTutorial())
        {
            // In the tutorial the item always goes on panel id 4, whether or not that panel is
            // free or exists.
            panel = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(4).GetComponent<PanelAbstractObject>();
        }

        // Null when every active panel has an enemy or an item; the item is then not registered or
        // parented.
        if (panel == null)
        {
            return;
        }

        // Claiming the panel first keeps later getRandomPanel calls from choosing it again.
        panel.containingItem = item;
        // Only vertical movement and spin around Y stay free, so the item falls straight onto its
        // panel from the height set below.
        item.transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        this.addItem(item);
        item.transform.parent = panel.transform;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        // Starts 10 units above the panel centre; gravity, enabled below, drops it onto the panel.
        item.transform.localPosition = new Vector3(0, 10f, 0);
        item.rigidbody.isKinematic = false;
        item.rigidbody.useGravity = true;
    }

    /// <summary>
    /// Raises the healing object hit event.
    /// </summary>
    /// <param name="healingObject">
    /// A <see cref="HealingObject"/>
    /// </param>
    private void OnHealingObjectHit(HealingObject healingObject)
    {
        // The healing value is added as a float and truncated to int before the clamp, so 7 + 2.9
        // becomes 9.
        float staminaSummed = GameData.currentCharacterData.stamina + (healingObject.calculateHealingValue());
        // Stamina stays within 0 to the current maximum, so healing never overfills it.
        GameData.currentCharacterData.stamina = Mathf.Clamp((int)staminaSummed, 0, GameData.currentStaminaMax);
    }

    /// <summary>
    /// Raises the capsul object hit event.
    /// </summary>
    private void OnCapsulObjectHit(CapsulObject capsulObject)
    {
        capsulObject.holdCapsul();
    }

    /// <summary>
    /// Raises the destroy object hit event.
    /// </summary>
    /// <param name="destroyObject">
    /// A <see cref="DestroyerObject"/>
    /// </param>
    private void OnDestroyObjectHit(DestroyerObject destroyObject)
    {
        destroyObject.destroyEnemy();
    }

    /// <summary>
    /// Raises the key get event.
    /// </summary>
    /// <param name="keyObject">
    /// A <see cref="KeyObject"/>
    /// </param>
    private void OnKeyGet(KeyObject keyObject)
    {
        GameData.collectedKeyNum++;
    }

    /// <summary>
    /// Gets the random panel.
    /// </summary>
    /// <returns>
    /// A <see cref="PanelAbstractObject"/>
    /// </returns>
    public PanelAbstractObject getRandomPanel()
    {
        // Only active (non-wall) panels with no enemy and no item are candidates.
        ArrayList tossablePanelArrayList = getTossablePanelIdList();

        if (tossablePanelArrayList.Count > 0)
        {
            // The int overload of Random.Range excludes the maximum, so the index is always in
            // range.
            int panelIndex = UnityEngine.Random.Range(0, tossablePanelArrayList.Count);

            int panelId = (int)tossablePanelArrayList[panelIndex];
            return EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(panelId).
                GetComponent<PanelAbstractObject>();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the tossable panel identifier list.
    /// </summary>
    /// <returns>
    /// A <see cref="ArrayList"/>
    /// </returns>
    private ArrayList getTossablePanelIdList()
    {
        ArrayList arrayList = new ArrayList();
        ArrayList activePanelList = EL_Singleton<MazeInitiator>.GetInstance().getActivePanelList();
        for (int i = 0; i < activePanelList.Count; i++)
        {
            int id = (int)activePanelList[i];
            PanelAbstractObject panel = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(id).
                GetComponent<PanelAbstractObject>();

            // Skips panels with an enemy or an item, so two items never share a panel.
            if (panel.hasEnemy ||
                panel.containingItem != null)
            {
                continue;
            }
            else
            {
                arrayList.Add(id);
            }
        }

        return arrayList;
    }

    /// <summary>
    /// Gets all the items.
    /// </summary>
    /// <returns>
    /// A <see cref="ArrayList"/>
    /// </returns>
    public ArrayList getAllItems()
    {
        return this.allItems;
    }

    /// <summary>
    /// Adds the item.
    /// </summary>
    /// <param name="item">
    /// A <see cref="ItemAbstractObject"/>
    /// </param>
    public void addItem(ItemAbstractObject item)
    {
        // Duplicates are ignored, so a shadow is made only the first time an item is added.
        if (!this.allItems.Contains(item))
        {
            EL_Singleton<EffectController>.GetInstance().generateShadowOnItems(item.gameObject);
            allItems.Add(item);
        }
    }

    /// <summary>
    /// Clears the items.
    /// </summary>
    public void clearItems()
    {
        allItems.Clear();
    }

    /// <summary>
    /// Removes the item.
    /// </summary>
    /// <param name="item">
    /// A <see cref="ItemAbstractObject"/>
    /// </param>
    public void removeItem(ItemAbstractObject item)
    {
        // The panel is freed first, so getTossablePanelIdList can choose it again.
        if (item.containingPanel != null)
        {
            item.containingPanel.containingItem = null;
            item.containingPanel = null;
        }

        this.allItems.Remove(item);
    }

}
