/*
 * A capsule item that carries an item id string and the panel it sits on. holdCapsul records a
 * pickup in GameData.recievedCapsulIdList and notifies CapsulController.
 */
using UnityEngine;

public class CapsulObject : ItemAbstractObject
{
    public const string DROPITEM_ID_HEALING = "Item00";
    public const string DROPITEM_ID_DESTROYER = "Item01";
    public const string DROPITEM_ID_VACCUME = "Item02";
    public const string DROPITEM_ID_POINT = "Item03";
    public const string DROPITEM_ID_NONE = "Item04";

    public string id;

    public int panelId;

    public void holdCapsul()
    {
        // A capsule with a null id is ignored, so nothing is recorded or announced.
        if (id != null)
        {
            GameData.recievedCapsulIdList.Add(id);
            CapsulController.GetInstance().OnCapsulGet();
        }
    }
}
