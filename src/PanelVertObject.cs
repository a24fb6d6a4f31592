/*
 * Straight vertical panel; routeObjects[0] runs down to up and routeObjects[1] up to down.
 */
using UnityEngine;

public class PanelVertObject : PanelAbstractObject {
	
	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_DOWNUP, routeObjects[CHARACTERENTERING_FROM_UP]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_UPDOWN, routeObjects[CHARACTERENTERING_FROM_DOWN]);
	}
}
