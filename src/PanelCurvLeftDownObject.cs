/*
 * Curve linking the left and lower sides; routeObjects[0] runs left to down and routeObjects[1]
 * down to left.
 */
using UnityEngine;

public class PanelCurvLeftDownObject : PanelAbstractObject {

	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_LEFTDOWN, routeObjects[CHARACTERENTERING_FROM_UP]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_DOWNLEFT, routeObjects[CHARACTERENTERING_FROM_DOWN]);
	}
}
