/*
 * Tells the player they lack points and offers four point packs. While this popup is open, input
 * on the skill-up menu and the point shop is off, and Close turns both back on. Each buy button
 * plays the OK sound, requests its purchase by product ID, then closes the point shop and this
 * popup. No and Back just close this popup with the cancel sound.
 */
using UnityEngine;

public class Popup_BuyPoints : EX2D_GUIController {
    public exSpriteFont notEnoughPointText;
    public exSpriteFont buyPointText;

    public override void Open(string animationName)
    {
        SoundPool.PlaySE("SE00_OK");

        base.Open(animationName);

        // Menu_SkillUp and Popup_PointShop must both be found with their components, here and in
        // Close, or these lines throw.
        Menu_SkillUp menuSkillUp = GUIManager.GetMenu("Menu_SkillUp").GetComponent<Menu_SkillUp>();
        menuSkillUp.ControllerEnabled = false;
        Popup_PointShop pointShop = GUIManager.GetPopup("Popup_PointShop").GetComponent<Popup_PointShop>();
        pointShop.ControllerEnabled = false;
    }

    public override void Close(string animationName)
    {
        base.Close(animationName);

        Menu_SkillUp menuSkillUp = GUIManager.GetMenu("Menu_SkillUp").GetComponent<Menu_SkillUp>();
        menuSkillUp.ControllerEnabled = true;
        Popup_PointShop pointShop = GUIManager.GetPopup("Popup_PointShop").GetComponent<Popup_PointShop>();
        pointShop.ControllerEnabled = true;
    }

    protected override void AssignLocalizedStrings()
    {
        this.notEnoughPointText.text = GameString.GetString("GUI_NOTENOUGHPOINT");
        this.buyPointText.text = GameString.GetString("GUI_NOTENOUGHPOINT_BUY");
    }

    protected override void PlayOpenAnimation(string animationName)
    {
        base.PlayOpenAnimation(animationName);

        this.gameObject.transform.localPosition = Vector3.zero;

        if (animationName.Equals("Default"))
        {
            // Opens by scaling from zero to full size over 0.3 s, with OnOpened called by name at
            // the end; only Default animates.
            gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo,
            "oncompletetarget", this.gameObject, "oncomplete", "OnOpened"));
        }
    }

    public override void OnOpened()
    {
        base.OnOpened();
    }

    protected override void PlayCloseAnimation(string animationName)
    {
        base.PlayCloseAnimation(animationName);

        if (animationName.Equals("Default"))
        {
            // Shrinks to zero in 0.3 s and calls OnClosed by name; for any other animation name,
            // OnClosed is not called from here.
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo,
                           "oncompletetarget", this.gameObject, "oncomplete", "OnClosed"));
        }
    }

    public override void OnClosed()
    {
        base.OnClosed();
    }

    public override void OnButtonPressed(EX2D_Button iButton)
    {
        switch (iButton.name) {

            // ButtonBuy1 to ButtonBuy4 map to product IDs point1 to point4. The request is made
            // here, and both popups close as soon as the call returns.
            case "ButtonBuy1": {
                    SoundPool.PlaySE("SE00_OK");
                    ItemShop.requestPurchase("point1");
                    GUIManager.GetPopup("Popup_PointShop").Close("Default");
                    Close("Default");
                }
                break;

            case "ButtonBuy2": {
                    SoundPool.PlaySE("SE00_OK");
                    ItemShop.requestPurchase("point2");
                    GUIManager.GetPopup("Popup_PointShop").Close("Default");
                    Close("Default");
                }
                break;

            case "ButtonBuy3": {
                    SoundPool.PlaySE("SE00_OK");
                    ItemShop.requestPurchase("point3");
                    GUIManager.GetPopup("Popup_PointShop").Close("Default");
                    Close("Default");
                }
                break;

            case "ButtonBuy4": {
                    SoundPool.PlaySE("SE00_OK");
                    ItemShop.requestPurchase("point4");
                    GUIManager.GetPopup("Popup_PointShop").Close("Default");
                    Close("Default");
                }
                break;

            case "ButtonNo":
            // No and Back share one path: the cancel sound and a Default close, with no purchase
            // request.
            case "ButtonBack": {
                    SoundPool.PlaySE("SE01_CANCEL");
                    Close("Default");
                }
                break;
        }
    }
}
