/*
 * Holds a capsule's item id and the id of the panel it was placed on.
 */
using UnityEngine;

public class CapsulInfo
{
    public string id;
    public int panelId;
}
