/*
 * Curve linking the right and lower sides; routeObjects[0] runs right to down and routeObjects[1]
 * down to right.
 */
using UnityEngine;

public class PanelCurvRightDownObject : PanelAbstractObject {
	
	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_RIGHTDOWN, routeObjects[CHARACTERENTERING_FROM_UP]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_DOWNRIGHT, routeObjects[CHARACTERENTERING_FROM_DOWN]);
	}
}
