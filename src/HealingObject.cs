/*
 * A healing item that restores healItemStrength percent of maximum stamina; for example, strength
 * 30 with a maximum of 200 gives 60.
 */
using UnityEngine;


public class HealingObject : ItemAbstractObject {


    public float calculateHealingValue()
    {
        return (float)GameData.currentNaviData.healItemStrength / 100 * GameData.currentStaminaMax;
    }
}
