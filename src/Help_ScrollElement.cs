/*
 * Fills a help panel's title and body labels with localized strings at start, pairing each key
 * with the label at the same index.
 */
using UnityEngine;

public class Help_ScrollElement : MonoBehaviour {
    [SerializeField]
    public string localizeTitleKey;
    [SerializeField]
    public exSpriteFont titleLabel;
    [SerializeField]
    public string[] localizeKeyList;
    [SerializeField]
    public exSpriteFont[] contentsList;

    void Start () {
        titleLabel.text = GameString.GetString(localizeTitleKey);
        int keyCount = localizeKeyList.Length;
        int labelCount = contentsList.Length;
        // If the key and label counts differ, no body label is filled, though the title is already
        // set.
        if(keyCount != labelCount) {
            return;
        }
        for (int i = 0; i < keyCount; ++i) {
            contentsList[i].text = GameString.GetString(localizeKeyList[i]);
        }
    }
}
