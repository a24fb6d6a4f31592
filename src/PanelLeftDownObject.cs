/*
 * Panel with two curves, one joining left and down and one joining up and right; routeObjects must
 * hold the down-left, left-down, right-up and up-right routes at indexes 0 to 3.
 */
using UnityEngine;

public class PanelLeftDownObject : PanelAbstractObject {
	
	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_DOWNLEFT, routeObjects[CHARACTERENTERING_FROM_UP]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_LEFTDOWN, routeObjects[CHARACTERENTERING_FROM_DOWN]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_RIGHTUP, routeObjects[CHARACTERENTERING_FROM_LEFT]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_UPRIGHT, routeObjects[CHARACTERENTERING_FROM_RIGHT]);
	}
}
