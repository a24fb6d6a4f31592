/*
 * Panel with two curves, one joining left and up and one joining down and right; routeObjects must
 * hold the down-right, left-up, right-down and up-left routes at indexes 0 to 3.
 */
using UnityEngine;

public class PanelLeftUpObject : PanelAbstractObject {
	
	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_DOWNRIGHT, routeObjects[CHARACTERENTERING_FROM_UP]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_LEFTUP, routeObjects[CHARACTERENTERING_FROM_DOWN]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_RIGHTDOWN, routeObjects[CHARACTERENTERING_FROM_LEFT]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_UPLEFT, routeObjects[CHARACTERENTERING_FROM_RIGHT]);
		
	}
}
