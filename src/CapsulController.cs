/*
 * Creates at most one capsule per stage, places it on a maze panel, and turns the collected
 * capsule ids into saved rewards after a stage is cleared. generateCapsuls asks CapsulDropLogic
 * for an item id and, unless it is the none id, instantiates the prefab and records a matching
 * CapsulInfo. setInitialCapsulPos or resetCapsulPos then parents each capsule to a panel.
 * CapsulObject.holdCapsul appends picked-up ids to GameData.recievedCapsulIdList, and
 * saveCapsulsItemAfterStageClear reads that list to grant rewards. Initialize must run before the
 * other methods because it creates both lists.
 */
using UnityEngine;
using System.Collections;

public class CapsulController : EL_Singleton<CapsulController>
{

    /// <summary>
    /// Capsule GameObjects, index-aligned with capsulInfoList so that entry i of one describes
    /// entry i of the other. An entry reads as null once its object has been destroyed, which
    /// resetCapsulPos handles by creating a new one.
    /// </summary>
    private ArrayList capsulObjectList;
    private ArrayList capsulInfoList;
    public GameObject capsulPrefab;

    protected override void Initialize()
    {
        capsulObjectList = new ArrayList();
        capsulInfoList = new ArrayList();
    }

    public void generateCapsuls()
    {
        // Both lists are cleared before the drop roll, so this call's result replaces any capsule
        // recorded by an earlier call.
        capsulObjectList.Clear();
        capsulInfoList.Clear();

        string itemId = CapsulDropLogic.getInstance().getDroppingCapsulItemId();

        // The none id means the roll chose no item, so both lists stay empty and the later
        // placement loops do nothing.
        if (itemId == CapsulObject.DROPITEM_ID_NONE)
        {
            return;
        }

        GameObject newCapsul = Instantiate(capsulPrefab) as GameObject;
        newCapsul.GetComponent<CapsulObject>().id = itemId;
        CapsulInfo info = new CapsulInfo();
        info.id = itemId;

        capsulObjectList.Add(newCapsul);
        capsulInfoList.Add(info);

        // Registering with ItemController lets it track the capsule like other items;
        // ItemAbstractObject.destroyItem later removes it from there.
        EL_Singleton<ItemController>.GetInstance().addItem( newCapsul.GetComponent<ItemAbstractObject>() );
    }

    /// <summary>
    /// A negative initialPos picks a random panel through getInitialPanel; any other value is
    /// looked up as an original panel id in MazeInitiator. The pick-up record is cleared first
    /// because a new placement starts a fresh collection.
    /// </summary>
    public void setInitialCapsulPos(int initialPos)
    {
        GameData.recievedCapsulIdList.Clear();

        for (int i = 0; i < capsulObjectList.Count; i++)
        {
            GameObject capsulObject = (GameObject)capsulObjectList[i];

            PanelAbstractObject panel = null;

            if (initialPos < 0)
            {
                panel = getInitialPanel();
            }
            else
            {
                panel = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(initialPos).GetComponent<PanelAbstractObject>();
            }

            // No suitable panel was found, so this capsule stays unplaced and its
            // CapsulInfo.panelId keeps its old value.
            if (panel == null)
            {
                continue;
            }

            panel.containingItem = capsulObject.GetComponent<ItemAbstractObject>();

            capsulObject.GetComponent<CapsulObject>().panelId = panel.id;
            capsulObject.transform.parent = panel.transform;
            capsulObject.transform.position = panel.transform.position;
            // Vector3.up puts the capsule one world unit above the panel's position rather than at
            // its centre.
            capsulObject.transform.position += Vector3.up;
            ((CapsulInfo)capsulInfoList[i]).panelId = panel.id;
        }
    }

    /// <summary>
    /// Tries up to 10 random panels and returns the first whose id is greater than 0, so panels
    /// with id 0 or below are never chosen. After ten misses it returns null and
    /// setInitialCapsulPos skips the capsule.
    /// </summary>
    private PanelAbstractObject getInitialPanel()
    {
        for (int i = 0; i < 10; i++)
        {
            PanelAbstractObject panel = EL_Singleton<ItemController>.GetInstance().getRandomPanel();
            if (panel.id > 0)
            {
                return panel;
            }
        }

        return null;
    }


    /// <summary>
    /// Unlike setInitialCapsulPos, this always uses a random panel with no id filter. It recreates
    /// any capsule whose object is gone and restores its id from the matching CapsulInfo. The
    /// CapsulInfo panelId keeps the value set by setInitialCapsulPos.
    /// </summary>
    public void resetCapsulPos()
    {
        GameData.recievedCapsulIdList.Clear();

        for (int i = 0; i < capsulObjectList.Count; i++)
        {
            GameObject capsulObject = (GameObject)capsulObjectList[i];

            if (capsulObject == null)
            {
                capsulObject = Instantiate(capsulPrefab) as GameObject;
                capsulObjectList[i] = capsulObject;
                EL_Singleton<ItemController>.GetInstance().addItem(capsulObject.GetComponent<ItemAbstractObject>());
            }

            PanelAbstractObject panel = EL_Singleton<ItemController>.GetInstance().getRandomPanel();

            if (panel == null)
            {
                continue;
            }

            capsulObject.GetComponent<CapsulObject>().panelId = panel.id;
            capsulObject.GetComponent<CapsulObject>().id = ((CapsulInfo)capsulInfoList[i]).id;
            capsulObject.transform.parent = panel.transform;
            capsulObject.transform.position = panel.transform.position;
            capsulObject.transform.position += Vector3.up;
        }
    }

    /// <summary>
    /// Walks every id picked up this stage. Ids containing "Room" are furniture: on the first
    /// collection (state NONE) the furniture count goes up, and displayEnergyTankIncremented
    /// records whether the energy tank is ready for a capacity increase. The state is then saved as
    /// GET either way, so a repeat pickup changes nothing else. Every other id maps to a usable
    /// item or to points.
    /// </summary>
    public void saveCapsulsItemAfterStageClear()
    {
        for (int i = 0; i < GameData.recievedCapsulIdList.Count; i++)
        {
            string id = (string)GameData.recievedCapsulIdList[i];

            if (id.Contains("Room"))
            {
                if (FurnitureCollectionState.GetInstance().loadCollectionState(id) == CollectionStateConstant.COLLECTIONSTATE_NONE)
                {
                    FurnitureCollectionState.GetInstance().incrementCollectedFurnitureNum();

                    if (EnergyTankStates.GetInstance().isReady2IncrementCapacity())
                    {
                        GameData.displayEnergyTankIncremented = true;
                    }
                    else
                    {
                        GameData.displayEnergyTankIncremented = false;
                    }
                }

                FurnitureCollectionState.GetInstance().saveCollectionState(id, CollectionStateConstant.COLLECTIONSTATE_GET);

            }
            else if (id == CapsulObject.DROPITEM_ID_HEALING)
            {
                UsableItemStates.GetInstance().incrementHealingBig();
            }
            else if (id == CapsulObject.DROPITEM_ID_DESTROYER)
            {
                UsableItemStates.GetInstance().incrementDestroyer();
            }
            else if (id == CapsulObject.DROPITEM_ID_VACCUME)
            {
                UsableItemStates.GetInstance().incrementVaccume();
            }
            else if (id == CapsulObject.DROPITEM_ID_POINT)
            {
                // The sum uses GameData.pointNum read after loadPoint plus the stage's givenPoint;
                // for example 120 and 30 save 150.
                UsableItemStates.GetInstance().loadPoint();
                int incrementedPoint = GameData.pointNum + GameData.currentStageData.givenPoint;
                UsableItemStates.GetInstance().savePoint(incrementedPoint);
            }
        }

        // The stage is marked as having had its item collected whenever at least one id was picked
        // up, whatever its kind.
        if (GameData.recievedCapsulIdList.Count > 0)
        {
            ItemCollectedState.GetInstance().saveCollectionState(GameData.currentStageData.id, CollectionStateConstant.COLLECTIONSTATE_GET);
        }

    }

    /// <summary>
    /// Called from CapsulObject.holdCapsul after a pickup. It updates the game UI and, only during
    /// the L36_MessTreasure tutorial lesson, pauses model animations and requests the next lesson.
    /// </summary>
    public void OnCapsulGet()
    {
        GameMainUiController ui = GUIManager.GetInstance().GameMain.GetComponent<GameMainUiController>();
        ui.OnCapsuleGet();

        if( TutorialManager.IsTutorial() && TutorialManager.IsCurrent(TutorialManager.Lesson.L36_MessTreasure)
        ){
            PauseEventController.GetInstance().pauseModelAnimations( true );
            TutorialManager.RequestLesson();
        }
    }
    /// <summary>
    /// Returns the live list rather than a copy, so changes made by callers show up in this
    /// controller.
    /// </summary>
    public ArrayList getCapsulInfoList()
    {
        return capsulInfoList;
    }
}
