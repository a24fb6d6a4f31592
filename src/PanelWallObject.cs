/*
 * Registers no routes, so its route table stays empty.
 */
using UnityEngine;

public class PanelWallObject : PanelAbstractObject {
	
	public RouteObject[] routeObjects;
	
	protected override void setupRouteObjects() {
	}
}
