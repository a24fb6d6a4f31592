/*
 * Maps short product IDs to purchases and their rewards. In release builds requestPurchase sends
 * the store index for an ID to Native; in other builds it grants the item at once through addItem.
 * buyItem strips the bundle identifier from a full product ID and grants the item the same way.
 * addItem raises the energy-can or point count in UsableItemStates and refreshes the matching
 * counter in the common menu.
 */
using UnityEngine;

public class ItemShop : MonoBehaviour
{	
	public const string ITEM_ID_ADSREMOVER			= "adsremover"			;//広告除去
	public const string ITEM_ID_ENERGY1				= "energy1"				;//エナジー１
	public const string ITEM_ID_ENERGY2				= "energy2"				;//エナジー２
	public const string ITEM_ID_ENERGY3				= "energy3"				;//エナジー３
	public const string ITEM_ID_ENERGY4				= "energy4"				;//エナジー４
	public const string ITEM_ID_POINT1				= "point1"				;//ポイント１
	public const string ITEM_ID_POINT2				= "point2"				;//ポイント２
	public const string ITEM_ID_POINT3				= "point3"				;//ポイント３
	public const string ITEM_ID_POINT4				= "point4"				;//ポイント４

	/// <summary>
	/// These indices match the numbers passed to Native.RequestPurchase for each product ID.
	/// </summary>
	public const int	ITEM_INDEX_ADSREMOVER		= 0;					//広告除去
	public const int	ITEM_INDEX_ENERGY1			= 1;					//エナジー１
	public const int	ITEM_INDEX_ENERGY2 			= 2;					//エナジー２
	public const int	ITEM_INDEX_ENERGY3 			= 3;					//エナジー３
	public const int	ITEM_INDEX_ENERGY4 			= 4;					//エナジー４
	public const int	ITEM_INDEX_POINT1 			= 5;					//ポイント１
	public const int	ITEM_INDEX_POINT2 			= 6;					//ポイント２
	public const int	ITEM_INDEX_POINT3 			= 7;					//ポイント３
	public const int	ITEM_INDEX_POINT4 			= 8;					//ポイント４

	/// <summary>
	/// IDs other than the listed constants fall through the switch and do nothing.
	/// </summary>
	public static void requestPurchase(string shortId)
	{
		switch(shortId)
		{
			case ITEM_ID_ADSREMOVER:	//広告除去
			{
				// Release builds hand the purchase to the native store; other builds grant the
				// reward directly, with no store call.
				if (Property.release)
				{
					Native.RequestPurchase(0);
				}
				else
				{
					addItem(ITEM_ID_ADSREMOVER);
				}
				break;
			}					
			case ITEM_ID_ENERGY1:		//エナジー１
			{
				if (Property.release)
				{
					Native.RequestPurchase(1);
				}
				else
				{
					addItem(ITEM_ID_ENERGY1);
				}
				break;
			}					
			case ITEM_ID_ENERGY2:		//エナジー２
			{
				if (Property.release)
				{
					Native.RequestPurchase(2);
				}
				else
				{
					addItem(ITEM_ID_ENERGY2);
				}
				break;
			}					
			case ITEM_ID_ENERGY3:		//エナジー３
			{
				if (Property.release)
				{
					Native.RequestPurchase(3);
				}
				else
				{
					addItem(ITEM_ID_ENERGY3);
				}
				break;
			}					
			case ITEM_ID_ENERGY4:		//エナジー４
			{
				if (Property.release)
				{
					Native.RequestPurchase(4);
				}
				else
				{
					addItem(ITEM_ID_ENERGY4);
				}
				break;
			}					
			case ITEM_ID_POINT1:		//ポイント１
			{
				if (Property.release)
				{
					Native.RequestPurchase(5);
				}
				else
				{
					addItem(ITEM_ID_POINT1);
				}
				break;
			}					
			case ITEM_ID_POINT2:		//ポイント２
			{
				if (Property.release)
				{
					Native.RequestPurchase(6);
				}
				else
				{
					addItem(ITEM_ID_POINT2);
				}
				break;
			}					
			case ITEM_ID_POINT3:		//ポイント３
			{
				if (Property.release)
				{
					Native.RequestPurchase(7);
				}
				else
				{
					addItem(ITEM_ID_POINT3);
				}
				break;
			}					
			case ITEM_ID_POINT4:		//ポイント４
			{
				if (Property.release)
				{
					Native.RequestPurchase(8);
				}
				else
				{
					addItem(ITEM_ID_POINT4);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Takes a full product ID made of the bundle identifier, a dot and a short ID such as energy2;
	/// removing the prefix leaves energy2, which grants 3 energy cans.
	/// </summary>
	public void buyItem(string productId)
	{
		// Replace removes every occurrence of the prefix, not only a leading one; an ID without
		// the prefix passes through unchanged.
		var shortId = productId.Replace(Property.BundleIdentifier + ".", string.Empty);
		addItem (shortId);
	}
	
	private static void addItem(string shortId)
	{
		switch(shortId)
		{
			case ITEM_ID_ADSREMOVER:	//広告除去
			{
				// The ads remover grants nothing here and refreshes no menu counter.
				break;
			}
			case ITEM_ID_ENERGY1:		//エナジー１
			{	
				// Energy packs grant 1, 3, 6 and 14 cans, and each grant is followed by a refresh
				// so the menu shows the new count.
				UsableItemStates.GetInstance().addEnergyCan(1);
				GUIManager.GetCommonMenu().UpdateEnergyBottleNum();
				
				break;
			}
			case ITEM_ID_ENERGY2:		//エナジー２
			{
				UsableItemStates.GetInstance().addEnergyCan(3);
				GUIManager.GetCommonMenu().UpdateEnergyBottleNum();
				
				break;
			}					
			case ITEM_ID_ENERGY3:		//エナジー３
			{
				UsableItemStates.GetInstance().addEnergyCan(6);
				GUIManager.GetCommonMenu().UpdateEnergyBottleNum();
				
				break;
			}					
			case ITEM_ID_ENERGY4:		//エナジー４
			{
				UsableItemStates.GetInstance().addEnergyCan(14);
				GUIManager.GetCommonMenu().UpdateEnergyBottleNum();
				
				break;
			}					
			case ITEM_ID_POINT1:		//ポイント１
			{
				// Point packs grant 1000, 5500, 25000 and 55000 points and refresh the skill point
				// display.
				UsableItemStates.GetInstance().addPoint(1000);
				GUIManager.GetCommonMenu().UpdateSkillPoint();
				
				break;
			}					
			case ITEM_ID_POINT2:		//ポイント２
			{
				UsableItemStates.GetInstance().addPoint(5500);
				GUIManager.GetCommonMenu().UpdateSkillPoint();
				
				break;
			}					
			case ITEM_ID_POINT3:		//ポイント３
			{
				UsableItemStates.GetInstance().addPoint(25000);
				GUIManager.GetCommonMenu().UpdateSkillPoint();
				
				break;
			}					
			case ITEM_ID_POINT4:		//ポイント４
			{
				UsableItemStates.GetInstance().addPoint(55000);
				GUIManager.GetCommonMenu().UpdateSkillPoint();
				
				break;
			}
		}
	}

}
