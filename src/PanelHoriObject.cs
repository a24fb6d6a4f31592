/*
 * Straight horizontal panel; routeObjects[0] runs left to right and routeObjects[1] right to left.
 */
using UnityEngine;

public class PanelHoriObject : PanelAbstractObject {
	
	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_LEFTRIGHT, routeObjects[CHARACTERENTERING_FROM_UP]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_RIGHTLEFT, routeObjects[CHARACTERENTERING_FROM_DOWN]);
	}
}
