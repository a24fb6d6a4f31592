/*
 * Decides which item a stage's capsule holds. A stage with furniture always yields its dropFurnId.
 * Otherwise the stage's five weights are passed to Util.dice, and the chosen index is mapped to
 * one of CapsulObject's item id strings. A lazily created static instance is shared by every
 * caller.
 */
using UnityEngine;

public class CapsulDropLogic
{
    /// <summary>
    /// These are indices into the weight array passed to Util.dice, and TOTALTYPE is its length.
    /// </summary>
    private const int DROPITEM_HEALING = 0;
    private const int DROPITEM_DESTROYER = 1;
    private const int DROPITEM_VACCUME = 2;
    private const int DROPITEM_POINT = 3;
    private const int DROPITEM_NONE = 4;
    private const int DROPITEM_TOTALTYPE = 5;

    private static CapsulDropLogic logic = null;

    public static CapsulDropLogic getInstance()
    {
        if (logic == null)
        {
            logic = new CapsulDropLogic();
        }

        return logic;
    }

    public string getDroppingCapsulItemId()
    {
        StageData currentStage = GameData.currentStageData;

        if (currentStage.hasFurniture())
        {
            return currentStage.dropFurnId;
        }

        return getRandomItem( currentStage );
    }

    private string getRandomItem( StageData stageData )
    {
        int[] ratio = new int[DROPITEM_TOTALTYPE];
        ratio[DROPITEM_HEALING] = stageData.healingItemRatio;
        ratio[DROPITEM_DESTROYER] = stageData.destroyerItemRatio;
        ratio[DROPITEM_VACCUME] = stageData.vaccumeItemRatio;
        ratio[DROPITEM_POINT] = stageData.pointItemRatio;
        ratio[DROPITEM_NONE] = stageData.noneItemRatio;

        // Any index outside 0 to 3 falls through to default and yields the none id, the same as
        // choosing the none weight.
        int randType = Util.dice(ratio);

        switch (randType)
        {
            case DROPITEM_HEALING:
                return CapsulObject.DROPITEM_ID_HEALING;
            case DROPITEM_DESTROYER:
                return CapsulObject.DROPITEM_ID_DESTROYER;
            case DROPITEM_VACCUME:
                return CapsulObject.DROPITEM_ID_VACCUME;
            case DROPITEM_POINT:
                return CapsulObject.DROPITEM_ID_POINT;
            default :
                return CapsulObject.DROPITEM_ID_NONE;
        }
    }

}
