/*
 * Base behaviour for items that sit on maze panels. Each frame it destroys an item that has fallen
 * below y = -20 and keeps an optional shadow object under it at a fixed height. Collisions go to
 * virtual hooks: touching a character reports the hit to ItemController and destroys the item, and
 * touching a panel links panel and item and limits the body to vertical movement. destroyItem
 * removes the item from ItemController before destroying the shadow and the item.
 */
using UnityEngine;

public abstract class ItemAbstractObject : MonoBehaviour
{
    public PanelAbstractObject containingPanel;

    private GameObject shadowObject = null;

    private Vector3 shadowPos = Vector3.zero;

    private void Update()
    {
        if( transform.position.y < -20 )
	    {
	        destroyItem();
	    }
	
        if( shadowObject != null )
	    {
	        shadowPos.x = transform.position.x;
	        // A fixed height of 0.06 keeps the shadow just above y = 0 whatever the item's own
	        // height.
	        shadowPos.y = 0.06f;
	        shadowPos.z = transform.position.z;
	        shadowObject.transform.position = shadowPos;
	    }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<CharacterWrapper>() != null)
        {
            OnHitWithCharacter();

            destroyItem();
        }
        else if (collision.gameObject.GetComponent<PanelAbstractObject>() != null)
        {
            OnHitWithPanel(collision);
        }

        // This runs for every collision, including the character and panel cases above.
        OnHitWithOtherObject(collision);
    }

    protected virtual void OnHitWithCharacter()
    {
        ItemController.GetInstance().OnItemHitCharacter(this);
    }

    protected virtual void OnHitWithPanel(Collision collision)
    {
        containingPanel = collision.gameObject.GetComponent<PanelAbstractObject>();
        containingPanel.containingItem = this;

        // Only position Y stays free, so the item can still move vertically but cannot slide
        // sideways or rotate.
        transform.rigidbody.freezeRotation = true;
        transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionX
                    | RigidbodyConstraints.FreezePositionZ
                    | RigidbodyConstraints.FreezeRotation;
    }

    protected virtual void OnHitWithOtherObject(Collision collision)
    {

    }

    public void setShadow(GameObject shadowObject)
    {
        this.shadowObject = shadowObject;
    }

    protected virtual void destroyItem()
    {
        ItemController.GetInstance().removeItem(this);
        Destroy(shadowObject);
        Destroy(gameObject);
    }
}
