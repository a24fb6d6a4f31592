/*
 * Four-way crossing that registers all four straight routes; the CHARACTERENTERING constants serve
 * only as indexes 0 to 3, so routeObjects must hold DOWNUP, LEFTRIGHT, RIGHTLEFT and UPDOWN in
 * that order.
 */
using UnityEngine;

public class PanelCrossObject : PanelAbstractObject {
	
	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_DOWNUP, routeObjects[CHARACTERENTERING_FROM_UP]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_LEFTRIGHT, routeObjects[CHARACTERENTERING_FROM_DOWN]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_RIGHTLEFT, routeObjects[CHARACTERENTERING_FROM_LEFT]);
		routeObjectHashtable.Add(RouteObject.ROUTETYPE_UPDOWN, routeObjects[CHARACTERENTERING_FROM_RIGHT]);
	}	
} 
