/*
 * Keeps one instance that registers scene menus and popups by GameObject name, starts them all
 * inactive, and opens or closes them by name through static calls. Opening a menu closes any other
 * menu that is opened or opening, so at most one registered menu plays at a time; popups open on
 * top without closing anything. The common, title and in-game UIs have their own controllers. For
 * the common menu, title, opening and ending, the needed atlases are loaded before opening and
 * unloaded after closing. The selected world id and pause flag are static and shared with other
 * controllers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIManager : EL_Singleton<GUIManager>
{
	/// <summary>
	/// Resolution parameters.
	/// </summary>
	public Vector2 BasedResolution;

	/// <summary>
	/// Reference the menus.
	/// </summary>
	public GameObject[] MenuList;
	public GameObject[] PopupList;

	/// <summary>
	/// Reference the custom gui set.
	/// </summary>
	public GameObject CommonMenu;
	public GameObject GameMain;
	public GameObject TitleMenu;
	public GameObject Debugger;

	/// <summary>
	/// GUI containers.
	/// </summary>
	private Dictionary<string, EX2D_GUIController> mMenuDict;
	private Dictionary<string, EX2D_GUIController> mPopupDict;

	/// <summary>
	/// GUI controllers.
	/// </summary>
	private Menu_Common mCommonController;
	private GameMainUiController mGameMainController;
	private Menu_Title mTitleController;

	/// <summary>
	/// This is static, so it is kept apart from any instance. GameMainUiController reads it both
	/// when opening and when closing to build the character atlas name, so it must not change while
	/// the game UI is open.
	/// </summary>
	private static int selectedWorldID;

	/// <summary>
	/// Pause flag.
	/// </summary>
	public static bool isPause = false;
	
	/// <summary>
	/// Initialize game manager.
	/// </summary>
	protected override void Initialize()
	{
		// Initialize the container.
		mMenuDict = new Dictionary<string, EX2D_GUIController>();
		
		// Load all the menus.
		for (int i = 0; i < MenuList.Length; i++)
		{
			// Empty slots in the inspector array are skipped and not registered.
			if (MenuList[i] == null)
				continue;
			
			string name= MenuList[i].name;
			EX2D_GUIController menu = MenuList[i].GetComponent<EX2D_GUIController>();

			// Only objects with a non-empty name and an EX2D_GUIController are registered.
			// Dictionary.Add throws on a duplicate key, so two entries with the same GameObject
			// name stop the loop there.
			if (name != string.Empty && menu != null)
			{
				mMenuDict.Add(name, menu);
				// Registered controllers start with input disabled. Each one takes input again
				// only when its own Open enables it.
				menu.ControllerEnabled = false;
			}
		}
		
		// Initialize the container.
		mPopupDict = new Dictionary<string, EX2D_GUIController>();
		for (int i = 0; i < PopupList.Length; i++)
		{
			if (PopupList[i] == null)
				continue;

			string name= PopupList[i].name;
			EX2D_GUIController popup = PopupList[i].GetComponent<EX2D_GUIController>();
			
			if (name != string.Empty && popup != null)
			{
				mPopupDict.Add(name, popup);
				popup.ControllerEnabled = false;
			}
		}

		mCommonController = CommonMenu.GetComponent<Menu_Common>();
		mGameMainController = GameMain.GetComponent<GameMainUiController>();

		// In release builds the debugger object is destroyed and the field is cleared, so later
		// code sees null rather than a destroyed object.
		if (Property.release)
		{
			if (Debugger != null)
				GameObject.Destroy(Debugger);
			Debugger = null;
		}

		mTitleController = TitleMenu.GetComponent<Menu_Title>();

	}

	/// <summary>
	/// Initialize GUIs.
	/// </summary>
	void Start()
	{
		// Deactivate all menus and popups.
		Dictionary<string, EX2D_GUIController>.ValueCollection valueColMenu = mMenuDict.Values;
		// Every registered menu, every popup and the common menu start inactive, so nothing shows
		// until one of the Open calls runs.
		foreach (EX2D_GUIController value in valueColMenu)
		{
			value.gameObject.SetActiveRecursively(false);
		}
		
		Dictionary<string, EX2D_GUIController>.ValueCollection valueColPopup = mPopupDict.Values;
		foreach (EX2D_GUIController value in valueColPopup)
		{
			value.gameObject.SetActiveRecursively(false);
		}
		
		mCommonController.gameObject.SetActiveRecursively(false);
		
		// Destroy debugger.
		if (Property.release)
		{
			// Only the GameObject is destroyed. The "Menu_Debug" key stays in mMenuDict and still
			// points at the destroyed controller.
			GameObject.Destroy(GetMenu("Menu_Debug").gameObject);
		}
		
		// Remove the drag panel.
		if (GetPopup("Popup_DragPanel") != null && GetPopup("Popup_DragPanel").GetComponent<Popup_DragPanel>().checkPopupOpen())
			GameObject.Destroy(GetPopup("Popup_DragPanel").gameObject);
	}

	/// <summary>
	/// Open a menu.
	/// </summary>
	/// <param name="name">Name of the menu.</param>
	/// <param name="animationName">Animation of the menu.</param>
	public static void Open(string name, string animationName)
	{
		GUIManager gui = GUIManager.GetInstance();
		// An unknown name returns before the loop, so no other menu is closed either.
		if (!gui.mMenuDict.ContainsKey(name))
			return;

		foreach(KeyValuePair<string, EX2D_GUIController> menu in gui.mMenuDict)
		{
			if (menu.Key == name)
				continue;
			// The requested menu is skipped here, so opening a menu that is already open does not
			// close it first. Any other menu that is opened or opening is closed with the
			// "Default" animation.
			if (menu.Value.GetState() == EX2D_GUIController.State.Opened || 
				menu.Value.GetState() == EX2D_GUIController.State.Opening)
				menu.Value.Close("Default");
		}
		
		gui.mMenuDict[name].Open(animationName);
	}

	/// <summary>
	/// Close a menu.
	/// </summary>
	/// <param name="name">Name of the menu.</param>
	/// <param name="animationName">Animation of the menu.</param>
	public static void Close(string name, string animationName)
	{
		GUIManager gui = GUIManager.GetInstance();
		if (!gui.mMenuDict.ContainsKey(name))
			return;
		
		gui.mMenuDict[name].Close(animationName);
	}

	/// <summary>
	/// Open the game UI.
	/// </summary>
	public static void OpenGameUI()
	{
		GUIManager gui = GUIManager.GetInstance();
		gui.mGameMainController.Open("None");
	}

	/// <summary>
	/// Close the game UI.
	/// </summary>
	public static void CloseGameUI()
	{
		GUIManager gui = GUIManager.GetInstance();
		gui.mGameMainController.Close("None");
	}

	public static GameMainUiController	GetGameUI()
	{
		return (GUIManager.GetInstance().mGameMainController);
	}
	/// <summary>
	/// Open a popup.
	/// </summary>
	/// <param name="popupName">Name of the popup.</param>
	/// <param name="animationName">Animation of the popup.</param>
	public static void OpenPopup(string popupName, string animationName)
	{
		GUIManager gui = GUIManager.GetInstance();
		if (!gui.mPopupDict.ContainsKey(popupName))
			return;
		
		// Popups stack over the current menu, and no other popup or menu is closed.
		gui.mPopupDict[popupName].Open(animationName);
	}


	public static void OpenPopup(string popupName, string animationName, UnityEngine.Object payload)
	{
		GUIManager gui = GUIManager.GetInstance();
		if (!gui.mPopupDict.ContainsKey(popupName))
			return;
		
		// The same as the two-argument overload, but the payload object is passed to the popup
		// controller's Open.
		gui.mPopupDict[popupName].Open(animationName, payload);
	}
	
	/// <summary>
	/// Close a popup.
	/// </summary>
	/// <param name="popupName">Name of popup.</param>
	/// <param name="animationName">Animation of the popup.</param>
	public static void ClosePopup(string popupName, string animationName)
	{
		GUIManager gui = GUIManager.GetInstance();
		if (!gui.mPopupDict.ContainsKey(popupName))
			return;
		
		gui.mPopupDict[popupName].Close(animationName);
	}


	/// <summary>
	/// Show the common menu.
	/// </summary>
	public static void OpenCommonMenu()
	{
		// The textures are loaded before Open, and CloseCommonMenu unloads the same nine atlases
		// after Close, so every open call should have a matching close.
		LoadMenuTextures();
		GUIManager gui = GUIManager.GetInstance();
		gui.mCommonController.Open("Default");
	}
	
	public static void CloseCommonMenu()
	{
		GUIManager gui = GUIManager.GetInstance();
		gui.mCommonController.Close("None");
		UnloadMenuTextures();
	}

	public static void RestoreCommonMenu()
	{
		GUIManager gui = GUIManager.GetInstance();
		gui.mCommonController.MoveToDefault();
	}

	private static void LoadMenuTextures()
	{
		DynamicTextureLoader.LoadTexture("Chara_Sil00");
		DynamicTextureLoader.LoadTexture("GUI_Sky");
		DynamicTextureLoader.LoadTexture("GUI_Cloud");
		DynamicTextureLoader.LoadTexture("GUI_CharaIcon");
		DynamicTextureLoader.LoadTexture("GUI_Localize00");
		DynamicTextureLoader.LoadTexture("GUI_Background");
		DynamicTextureLoader.LoadTexture("GUI_Menu_Parts");
		DynamicTextureLoader.LoadTexture("GUI_Shuttle");
		DynamicTextureLoader.LoadTexture("GUI_Icon");
	}

	private static void UnloadMenuTextures()
	{
		DynamicTextureLoader.UnloadTexture("Chara_Sil00");
		DynamicTextureLoader.UnloadTexture("GUI_Sky");
		DynamicTextureLoader.UnloadTexture("GUI_Cloud");
		DynamicTextureLoader.UnloadTexture("GUI_CharaIcon");
		DynamicTextureLoader.UnloadTexture("GUI_Localize00");
		DynamicTextureLoader.UnloadTexture("GUI_Background");
		DynamicTextureLoader.UnloadTexture("GUI_Menu_Parts");
		DynamicTextureLoader.UnloadTexture("GUI_Shuttle");
		DynamicTextureLoader.UnloadTexture("GUI_Icon");

		// Once the menu atlases are released, Unity frees loaded assets that nothing references
		// any more.
		Resources.UnloadUnusedAssets();
	}

	private static void LoadTitleTextures()
	{
		DynamicTextureLoader.LoadTexture("GUI_Title");
		DynamicTextureLoader.LoadTexture("GUI_Localize00");
		DynamicTextureLoader.LoadTexture("GUI_Icon");
		DynamicTextureLoader.LoadTexture("GUI_Cloud");
		DynamicTextureLoader.LoadTexture("GUI_Logo");
	}

	private static void UnloadTitleTextures()
	{
		DynamicTextureLoader.UnloadTexture("GUI_Title");
		// Only these two atlases are released. GUI_Localize00, GUI_Icon and GUI_Cloud, which
		// LoadTitleTextures also loads, stay loaded.
		DynamicTextureLoader.UnloadTexture("GUI_Logo");
	}

	public static int GetSelectedWorldID()
	{
		return (selectedWorldID);
	}

	public static void SetSelectedWorldID(int wid)
	{
		selectedWorldID = wid;
	}

	public static Menu_Common GetCommonMenu()
	{
		GUIManager gui = GUIManager.GetInstance();
		return gui.mCommonController;
	}

	public static void OpenTitleMenu()
	{
		LoadTitleTextures();
		GUIManager gui = GUIManager.GetInstance();
		gui.mTitleController.Open("Default");
	}
	
	public static void CloseTitleMenu()
	{
		GUIManager gui = GUIManager.GetInstance();
		gui.mTitleController.Close("Default");
		UnloadTitleTextures();
	}

	public static void RestoreTitleMenu()
	{
		GUIManager gui = GUIManager.GetInstance();
		gui.mTitleController.MoveToDefault();
	}

	public static Menu_Title GetTitleMenu()
	{
		return (GUIManager.GetInstance().mTitleController);
	}

	/// <summary>
	/// Show the opening menu.
	/// </summary>
	public static void OpenOpening()
	{
		DynamicTextureLoader.LoadTexture("OpeningEnding");
		DynamicTextureLoader.LoadTexture("GUI_Icon");
		// GetMenu returns null for an unregistered name, and its result is used directly here, so
		// "Menu_Opening" must be in MenuList. The same holds for "Menu_Ending" below.
		GetMenu("Menu_Opening").Open("None");
	}
	
	public static void CloseOpening()
	{
		GetMenu("Menu_Opening").Close("None");
		DynamicTextureLoader.UnloadTexture("OpeningEnding");
		DynamicTextureLoader.UnloadTexture("GUI_Icon");
	}

	public static void OpenEnding()
	{
		DynamicTextureLoader.LoadTexture("OpeningEnding");
		DynamicTextureLoader.LoadTexture("GUI_Icon");
		GetMenu("Menu_Ending").Open("None");
	}
	
	public static void CloseEnding()
	{
		GetMenu("Menu_Ending").Close("None");
		DynamicTextureLoader.UnloadTexture("OpeningEnding");
		DynamicTextureLoader.UnloadTexture("GUI_Icon");
	}

	/// <summary>
	/// Gets the menu.
	/// </summary>
	/// <returns>The menu.</returns>
	/// <param name="menuName">Menu name.</param>
	public static EX2D_GUIController GetMenu(string menuName)
	{
		GUIManager gui = GUIManager.GetInstance();
		
		// Unknown names give null instead of throwing, so callers that might pass an unregistered
		// name must check the result.
		if (!gui.mMenuDict.ContainsKey(menuName))
			return null;
		return gui.mMenuDict[menuName];
	}
	
	/// <summary>
	/// Gets the popup.
	/// </summary>
	/// <returns>The popup.</returns>
	/// <param name="popupName">Popup name.</param>
	public static EX2D_GUIController GetPopup(string popupName)
	{
		GUIManager gui = GUIManager.GetInstance();

		if (!gui.mPopupDict.ContainsKey(popupName))
			return null;
		return gui.mPopupDict[popupName];
	}

	public void OnDestroyFader()
	{
		// Passes the call to the Menu_NextStage menu's OnDestroyP4Fader. That menu must be
		// registered under this exact name.
		GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>().OnDestroyP4Fader();
	}
}
