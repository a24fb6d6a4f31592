/*
 * Skeleton of an EX2D_GUIController menu: every override only calls its base method.
 * PlayOpenAnimation resets the panel to the origin and leaves the "Default" branch empty, so no
 * tween schedules OnOpened from this class. Button presses all fall through to default and are
 * ignored.
 */
using UnityEngine;

public class Menu_Template : EX2D_GUIController
{
    public override void Open ( string animationName )
    {
        base.Open ( animationName );
    }

    public override void Close ( string animationName )
    {
        base.Close ( animationName );
    }

    protected override void AssignLocalizedStrings()
    {
    }

    protected override void PlayOpenAnimation ( string animationName )
    {
        base.PlayOpenAnimation( animationName );

		gameObject.transform.localPosition	= Vector3.zero;

        // A tween added here would need to call OnOpened on completion, as the other menus do.
        if ( animationName.Equals( "Default" ) )
        {
        }
    }

    public override void OnOpened()
    {
        base.OnOpened();
    }


    protected override void PlayCloseAnimation ( string animationName )
    {
        base.PlayCloseAnimation( animationName );
    }

    public override void OnClosed()
    {
        base.OnClosed();
    }

    public override void OnButtonPressed ( EX2D_Button iButton )
    {
        switch( iButton.name )
        {
            default :
                break;
        }
    }
}
