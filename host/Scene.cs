// The start's part of the engine: builds the scene that the game's scripts expect, one object per
// scene script, loads their inspector values from data/, wires GUIManager, registers the prefabs
// whose scripts the code uses and fills the rest with placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class Scene
{
	public const float FrameTime = 1f / 30f;

	/// <summary>Prefabs that Resources loads, by path, with the scripts that they carry.</summary>
	private static readonly Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>
	{
		{ "Prefabs/GUI/Menu/PersonaFader", new[] { typeof(PersonaFader) } },
		{ "Prefabs/GUI/Menu/CloudFader", new[] { typeof(CloudFader) } },
		{ "Prefabs/Objects/Characters/NaviCharacter", new[] { typeof(NaviCharacterWrapper) } },
		{ "Prefabs/Objects/Items/Capsul", new[] { typeof(CapsulObject), typeof(Rigidbody), typeof(BoxCollider) } },
		{ "Prefabs/Objects/Backgrounds/StartGate", new[] { typeof(StartGateWrapper) } },
		{ "Prefabs/Objects/Backgrounds/GoalGate", new[] { typeof(GoalGateWrapper) } },
	};

	/// <summary>The panel prefabs in the order of their types, from 1.</summary>
	private static readonly KeyValuePair<string, Type>[] panelTypes =
	{
		new KeyValuePair<string, Type>("Panel_Cros", typeof(PanelCrossObject)),
		new KeyValuePair<string, Type>("Panel_Hori", typeof(PanelHoriObject)),
		new KeyValuePair<string, Type>("Panel_LeftDown", typeof(PanelLeftDownObject)),
		new KeyValuePair<string, Type>("Panel_LeftUp", typeof(PanelLeftUpObject)),
		new KeyValuePair<string, Type>("Panel_Vert", typeof(PanelVertObject)),
		new KeyValuePair<string, Type>("Panel_Wall", typeof(PanelWallObject)),
		new KeyValuePair<string, Type>("Panel_CurvLeftUp", typeof(PanelCurvLeftUpObject)),
		new KeyValuePair<string, Type>("Panel_CurvLeftDown", typeof(PanelCurvLeftDownObject)),
		new KeyValuePair<string, Type>("Panel_CurvRightUp", typeof(PanelCurvRightUpObject)),
		new KeyValuePair<string, Type>("Panel_CurvRightDown", typeof(PanelCurvRightDownObject)),
	};

	/// <summary>
	/// A panel prefab: a one-unit tile with a collider and four route slots. Each route that the
	/// panel's own table uses walks from the middle of the side it is named after first to the
	/// middle of the other (RouteObject.ROUTETYPE_UPDOWN: from the upper side, +z, to the lower).
	/// </summary>
	private static GameObject panel(Type type, int panelType)
	{
		GameObject asset = Engine.CreateAsset(panelType.ToString(), type, typeof(BoxCollider));
		// A thin tile whose top is the floor that items rest on.
		asset.GetComponent<BoxCollider>().center = new Vector3(0f, -0.05f, 0f);
		asset.GetComponent<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
		PanelAbstractObject p = (PanelAbstractObject)asset.GetComponent(type);
		p.type = panelType;
		RouteObject[] routes = new RouteObject[4];
		for (int k = 0; k < routes.Length; k++)
		{
			GameObject r = Engine.CreateAsset("Route" + k, typeof(RouteObject), typeof(CharacterMoveOnPanel));
			r.transform.parent = asset.transform;
			routes[k] = r.GetComponent<RouteObject>();
			routes[k].panel = p;
		}
		type.GetField("routeObjects").SetValue(p, routes);
		Placeholders.Fill(p);
		MethodInfo setup = type.GetMethod("setupRouteObjects", BindingFlags.NonPublic | BindingFlags.Instance);
		FieldInfo table = typeof(PanelAbstractObject).GetField("routeObjectHashtable", BindingFlags.NonPublic | BindingFlags.Instance);
		table.SetValue(p, new System.Collections.Hashtable());
		setup.Invoke(p, null);
		foreach (System.Collections.DictionaryEntry e in (System.Collections.Hashtable)table.GetValue(p))
		{
			RouteObject route = (RouteObject)e.Value;
			route.type = (int)e.Key;
			string name = typeof(RouteObject).GetFields().First(f => f.IsLiteral && (int)f.GetRawConstantValue() == route.type).Name.Substring("ROUTETYPE_".Length);
			string from = new[] { "UP", "DOWN", "LEFT", "RIGHT" }.First(side => name.StartsWith(side));
			route.startEnd = new[] { point(route, from), point(route, name.Substring(from.Length)) };
		}
		table.SetValue(p, null);
		return asset;
	}

	private static Transform point(RouteObject route, string side)
	{
		GameObject go = Engine.CreateAsset(side);
		go.transform.parent = route.transform;
		go.transform.localPosition = side == "UP" ? new Vector3(0f, 0.05f, 0.5f) : side == "DOWN" ? new Vector3(0f, 0.05f, -0.5f)
			: side == "LEFT" ? new Vector3(-0.5f, 0.05f, 0f) : new Vector3(0.5f, 0.05f, 0f);
		return go.transform;
	}

	/// <summary>Data rows and saved states first, the manager that opens the first screen last.</summary>
	private static int rank(Type t)
	{
		if (t == typeof(GameManager)) return 5;
		if (t == typeof(GUIManager) || t == typeof(DynamicTextureLoader)) return 2;
		if (typeof(EX2D_GUIController).IsAssignableFrom(t)) return 3;
		if (t.Name.EndsWith("List") || t.Name.EndsWith("States") || t.Name.EndsWith("State") || t == typeof(GameString) || t == typeof(GameSaveController) || t == typeof(SoundPool)) return 1;
		return 4;
	}

	/// <summary>The scripts the scene holds: every singleton, menu, popup and the shop.</summary>
	public static List<Type> ScriptTypes()
	{
		return typeof(GameManager).Assembly.GetTypes()
			.Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericType && t.Namespace == null)
			.Where(t => isSingleton(t) || t == typeof(ItemShop) || t == typeof(GameUI_Result) || t == typeof(GameMainUiController)
				|| (typeof(EX2D_GUIController).IsAssignableFrom(t) && (t.Name.StartsWith("Menu_") || t.Name.StartsWith("Popup_")) && t != typeof(Menu_Template)))
			.OrderBy(rank).ThenBy(t => t.Name, StringComparer.Ordinal).ToList();
	}

	private static bool isSingleton(Type t)
	{
		for (Type b = t.BaseType; b != null; b = b.BaseType)
			if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(EL_Singleton<>)) return true;
		return false;
	}

	/// <summary>Builds the scene from the data folder and wakes it.</summary>
	public static void Build(string dataDir)
	{
		dataDirectory = dataDir;
		deviceCallsShown = 0;
		dataFiles.Clear();
		leftEmpty.Clear();
		Engine.BeginScene();
		int guiLayer = LayerMask.NameToLayer("GUI");
		GameObject cameraObject = new GameObject("Main Camera", typeof(Camera));
		cameraObject.tag = "MainCamera";

		Placeholders.OnCreated = c =>
		{
			load(c, dataDir);
			// A model's animation player plays its own clips and tells the object above it.
			AnimationController a = c as AnimationController;
			if (a != null)
			{
				a.animationObject = a.gameObject;
				a.animationEndedMethodObject = a.transform.parent != null ? a.transform.parent.gameObject : a.gameObject;
			}
		};
		for (int i = 0; i < panelTypes.Length; i++) Resources.Register("Prefabs/Objects/Panels/" + panelTypes[i].Key, panel(panelTypes[i].Value, i + 1));
		Placeholders.LeftEmpty = (c, f) => leftEmpty.Contains(c.GetType().Name + "." + f.Name);
		foreach (KeyValuePair<string, Type[]> p in prefabs)
			Resources.Register(p.Key, prefab(p.Key, p.Value));
		// The help's pages, each with its title and lines: one entry a page in data/Help.json.
		Newtonsoft.Json.Linq.JArray pages = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(Path.Combine(dataDir, "Help.json")));
		for (int i = 0; i < pages.Count; i++)
		{
			Help_ScrollElement page = Engine.CreateAsset("Help" + i, typeof(Help_ScrollElement)).GetComponent<Help_ScrollElement>();
			JsonConvert.PopulateObject(pages[i].ToString(), page, inspectorValues);
			Placeholders.Fill(page);
			Resources.Register("Prefabs/Help/Help" + i, page.gameObject);
		}

		Dictionary<Type, Component> scripts = new Dictionary<Type, Component>();
		int screenIndex = 0;
		foreach (Type t in ScriptTypes())
		{
			GameObject go = new GameObject(t.Name);
			if (typeof(EX2D_GUIController).IsAssignableFrom(t))
			{
				// Each screen stands apart from the others, so that one screen's camera sees only
				// its own buttons.
				GameObject anchor = new GameObject(t.Name + "Anchor");
				anchor.transform.position = new Vector3(2000f * ++screenIndex, 0f, 0f);
				go.transform.parent = anchor.transform;
				go.layer = guiLayer;
			}
			scripts[t] = go.AddComponent(t);
		}

		foreach (Component c in scripts.Values) load(c, dataDir);

		GUIManager gui = (GUIManager)scripts[typeof(GUIManager)];
		gui.MenuList = scripts.Keys.Where(t => t.Name.StartsWith("Menu_") && t != typeof(Menu_Common) && t != typeof(Menu_Title)).Select(t => scripts[t].gameObject).ToArray();
		gui.PopupList = scripts.Keys.Where(t => t.Name.StartsWith("Popup_") || t == typeof(GameUI_Result)).Select(t => scripts[t].gameObject).ToArray();
		gui.CommonMenu = scripts[typeof(Menu_Common)].gameObject;
		gui.GameMain = scripts[typeof(GameMainUiController)].gameObject;
		gui.TitleMenu = scripts[typeof(Menu_Title)].gameObject;
		// The navi prefab, with the items it tosses.
		GameObject navi = (GameObject)Resources.Load("Prefabs/Objects/Characters/NaviCharacter");
		((GameManager)scripts[typeof(GameManager)]).naviObject = navi;
		navi.GetComponent<NaviCharacterWrapper>().items = new[] { box(prefab("Healing", typeof(HealingObject), typeof(Rigidbody), typeof(BoxCollider)), ItemSize, ItemSize) };
		navi.GetComponent<NaviCharacterWrapper>().destroyEnemyItem = box(prefab("Destroyer", typeof(DestroyerObject), typeof(Rigidbody), typeof(BoxCollider)), ItemSize, ItemSize);
		// The capsule and the four keys.
		((CapsulController)scripts[typeof(CapsulController)]).capsulPrefab = box((GameObject)Resources.Load("Prefabs/Objects/Items/Capsul"), ItemSize, ItemSize);
		((KeyController)scripts[typeof(KeyController)]).keyObjectPrefabs = new GameObject[4].Select((_, i) => box(prefab("Key" + i, typeof(KeyObject), typeof(Rigidbody), typeof(BoxCollider)), ItemSize, ItemSize)).ToArray();
		// The scene object of MainCharacterController also turns the character on its panels.
		scripts[typeof(MainCharacterController)].gameObject.AddComponent<CharacterRotateOnPanel>();

		// Each sound of the table is a prefab that plays its clip once, or in a loop.
		SoundPool sounds = (SoundPool)scripts[typeof(SoundPool)];
		foreach (SoundPool.SoundKeyValuePair[] table in new[] { sounds.Sounds, sounds.BGMs, sounds.LoopSEs })
			foreach (SoundPool.SoundKeyValuePair sound in table ?? new SoundPool.SoundKeyValuePair[0])
			{
				sound.Object = prefab("Prefabs/Sounds/" + sound.ID, typeof(AudioSource), typeof(OneShotSE));
				sound.Object.GetComponent<AudioSource>().loop = table != sounds.Sounds;
				Resources.Register("Prefabs/Sounds/" + sound.ID, sound.Object);
			}

		// The maze's panels stand in the panel container, and the stage list's ring is the one ring.
		((MazeInitiator)scripts[typeof(MazeInitiator)]).panelContainerObject = scripts[typeof(PanelContainerController)].gameObject;
		Placeholders.Fill(scripts[typeof(Menu_StageSelect)]);
		((Popup_Continue)scripts[typeof(Popup_Continue)]).disablingRingController = ((Menu_StageSelect)scripts[typeof(Menu_StageSelect)]).ringController;
		foreach (Component c in scripts.Values) Placeholders.Fill(c);
		// The labels stand inside the play screen's two hints and the continue popup's two windows.
		GameMainUiController play = (GameMainUiController)scripts[typeof(GameMainUiController)];
		play.healPopupText.transform.parent = play.healPopupObject.transform;
		play.dashHelpText.transform.parent = play.dashHelpDialog.transform;
		Popup_Continue popupContinue = (Popup_Continue)scripts[typeof(Popup_Continue)];
		popupContinue.notEnoughEnergyText.transform.parent = popupContinue.notEnoughEnergyTankWindow.transform;
		popupContinue.notEnoughEnergyBottleText.transform.parent = popupContinue.notEnoughEnergyCanWindow.transform;
		popupContinue.buyEnergyBottleText.transform.parent = popupContinue.notEnoughEnergyCanWindow.transform;
		// The character and the enemy stand on their panels; the enemy's body is kinematic until
		// it has appeared.
		box(((MainCharacterController)scripts[typeof(MainCharacterController)]).mainCharacterPrefab.gameObject, 0.5f, 1f);
		GameObject enemy = box(((EnemyController)scripts[typeof(EnemyController)]).enemyCharacterWrapperPrefab.gameObject, ItemSize, 1f);
		(enemy.GetComponent<Rigidbody>() ?? enemy.AddComponent<Rigidbody>()).isKinematic = true;
		// The tutorials' guards take the taps on their message windows.
		wireGuard(((TutorialManager)scripts[typeof(TutorialManager)]).guard, scripts[typeof(TutorialManager)].gameObject);
		wireGuard(((TutorialManagerPhase2)scripts[typeof(TutorialManagerPhase2)]).guard, scripts[typeof(TutorialManagerPhase2)].gameObject);
		// The clips that the code looks up by name: the opening's camera flight, of the opening's
		// whole length, and the goal door's.
		OpeningController opening = ((Menu_Opening)scripts[typeof(Menu_Opening)]).openingPrefab;
		clip(opening.openingCamera.gameObject, opening.animClipName, OpeningController.TOTAL_LENGTH);
		clip(((GameObject)Resources.Load("Prefabs/Objects/Backgrounds/GoalGate")).GetComponent<GoalGateWrapper>().model, "goaldoor_open", 1f);
		foreach (EX2D_GUIController screen in Engine.All<EX2D_GUIController>()) screen.GUILayerMask = 1 << guiLayer;
		foreach (Component c in Engine.All<Component>().Where(c => c.gameObject.isPlaceholder).ToList())
			c.gameObject.layer = c.gameObject.transform.root.gameObject.layer;
		Engine.EndScene();
	}

	/// <summary>A prefab carrying the scripts, with their inspector values and placeholders.</summary>
	private static GameObject prefab(string path, params Type[] types)
	{
		GameObject asset = Engine.CreateAsset(path.Substring(path.LastIndexOf('/') + 1), types);
		foreach (Type t in types)
		{
			Component c = asset.GetComponent(t);
			load(c, dataDirectory);
			Placeholders.Fill(c);
		}
		return asset;
	}

	private static string dataDirectory;

	/// <summary>The width of an item's box: one in the middle of a panel meets the character on each
	/// of the panel's routes, and none on the next panel does.</summary>
	private const float ItemSize = 0.3f;

	/// <summary>A box collider standing on the object's origin, on the layer of the objects that
	/// touch, which the panel ray passes through.</summary>
	private static GameObject box(GameObject go, float width, float height)
	{
		BoxCollider c = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		c.center = new Vector3(0f, height / 2f, 0f);
		c.size = new Vector3(width, height, width);
		go.layer = LayerMask.NameToLayer(InputManager.LAYERMASK_TOUCHINGOBJECTS);
		return go;
	}

	private static void wireGuard(EX2D_Button guard, GameObject tutorial)
	{
		guard.name = "TapGuard";
		guard.CallBackClass = tutorial;
		guard.MethodToInvoke = "OnWindowPressed";
	}

	private static void clip(GameObject holder, string name, float length)
	{
		holder.GetComponent<Animation>().AddClip(new AnimationClip { name = name, length = length }, name);
	}

	/// <summary>The inspector values of a script, from data/&lt;Type&gt;.json when there is one.</summary>
	private static void load(Component c, string dataDir)
	{
		string type = c.GetType().Name;
		string json;
		if (!dataFiles.TryGetValue(type, out json))
		{
			// Each type's file is read once; a type without one is remembered as null.
			string path = Path.Combine(dataDir, type + ".json");
			json = File.Exists(path) ? File.ReadAllText(path) : null;
			dataFiles[type] = json;
			if (json != null)
				foreach (Newtonsoft.Json.Linq.JProperty p in Newtonsoft.Json.Linq.JObject.Parse(json).Properties())
					if (p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Null) leftEmpty.Add(type + "." + p.Name);
		}
		if (json == null) return;
		JsonConvert.PopulateObject(json, c, inspectorValues);
	}

	private static readonly JsonSerializerSettings inspectorValues = new JsonSerializerSettings { ContractResolver = new InspectorFields() };

	/// <summary>The data files read so far, by type name; null where a type has none.</summary>
	private static readonly Dictionary<string, string> dataFiles = new Dictionary<string, string>();

	/// <summary>Type.field of the references that the data leaves empty (null in its file).</summary>
	private static readonly HashSet<string> leftEmpty = new HashSet<string>();

	/// <summary>What the inspector holds: public and SerializeField fields, no properties.</summary>
	private class InspectorFields : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			if (!typeof(Component).IsAssignableFrom(objectType)) return base.GetSerializableMembers(objectType);
			List<MemberInfo> members = new List<MemberInfo>();
			for (Type t = objectType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (Placeholders.Serialized(f)) members.Add(f);
			return members;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			p.Readable = true;
			p.Writable = true;
			return p;
		}
	}

	/// <summary>The scene object of a script, by its name.</summary>
	public static GameObject Find(string name)
	{
		return Engine.Objects().FirstOrDefault(go => go.name == name && go.transform.parent != null && go.transform.parent.name == name + "Anchor")
			?? Engine.Objects().FirstOrDefault(go => go.name == name);
	}

	private static int taps;
	private static GameObject pressedTarget;
	private static Camera pressedCamera;

	/// <summary>
	/// Presses and releases a screen's button through the touch path: the mouse goes down and up
	/// where the screen's camera sees the button. A button that the scene lacks is made as the
	/// scene wires its buttons: named so, calling the screen's OnButtonPressed.
	/// </summary>
	public static bool Tap(string screenName, string buttonName)
	{
		if (!press(screenName, buttonName, false)) return false;
		Release();
		return true;
	}

	/// <summary>Lifts the finger, or releases the mouse, where it was pressed.</summary>
	public static void Release()
	{
		if (Input.touchCount > 0) Input.FeedTouch(Input.GetTouch(0).position, TouchPhase.Ended);
		else if (Input.GetMouseButton(0)) Input.FeedMouseUp(Input.mousePosition);
		else return;
		Engine.Step(FrameTime);
	}

	/// <summary>A finger goes down on the button and stays down, as the game runs, until Release.</summary>
	public static bool Press(string screenName, string buttonName)
	{
		return press(screenName, buttonName, true);
	}

	/// <summary>The first half of a tap: the mouse, or a finger, goes down on the button.</summary>
	private static bool press(string screenName, string buttonName, bool finger)
	{
		GameObject screen = Find(screenName);
		if (screen == null) return false;
		EX2D_GUIController controller = screen.GetComponent<EX2D_GUIController>();
		Transform found = findChild(screen.transform, buttonName);
		GameObject button = found != null ? found.gameObject : null;
		if (controller == null)
		{
			// A button of an object that is not a screen (a tutorial's guard) is pressed directly.
			if (button == null || button.GetComponent<EX2D_Button>() == null || !button.activeInHierarchy) return false;
			button.GetComponent<EX2D_Button>().InvokeCallBack();
			Engine.Step(FrameTime);
			return true;
		}
		if (button == null)
		{
			if (buttonName.Contains("/")) return false;
			button = new GameObject(buttonName);
			button.isPlaceholder = true;
			button.transform.parent = screen.transform;
			button.active = screen.active;
		}
		EX2D_Button eb = button.GetComponent<EX2D_Button>() ?? button.AddComponent<EX2D_Button>();
		if (eb.CallBackClass == null)
		{
			eb.CallBackClass = screen;
			eb.MethodToInvoke = "OnButtonPressed";
		}
		if (button.GetComponent<BoxCollider>() == null) button.AddComponent<BoxCollider>();
		pressBefore(controller.GUICamera, button, finger);
		return true;
	}

	/// <summary>
	/// Puts a collider of the GUI layer before the camera, nearer than anything pressed before,
	/// and presses the mouse, or a finger, where the camera sees it. Returns that screen point.
	/// The target placed before goes behind its camera: on a phone each button has its own place.
	/// </summary>
	private static Vector3 pressBefore(Camera cam, GameObject target, bool finger = false)
	{
		if (pressedTarget != null && pressedTarget != target)
			pressedTarget.transform.position = pressedCamera.transform.position - pressedCamera.transform.rotation * Vector3.forward * 10f;
		pressedTarget = target;
		pressedCamera = cam;
		target.layer = LayerMask.NameToLayer("GUI");
		target.transform.position = cam.transform.position + cam.transform.rotation * Vector3.forward * (10f - 0.001f * ++taps);
		Vector3 at = cam.WorldToScreenPoint(target.transform.position);
		if (finger) Input.FeedTouch(at, TouchPhase.Began);
		else Input.FeedMouseDown(at);
		Engine.Step(FrameTime);
		return at;
	}

	/// <summary>Drags across a screen's object (a swipe detector) by dx, dy pixels in eight frames,
	/// through the touch path. False when there is no such screen.</summary>
	public static bool Swipe(string screenName, string detectorName, float dx, float dy)
	{
		GameObject screen = Find(screenName);
		EX2D_GUIController controller = screen != null ? screen.GetComponent<EX2D_GUIController>() : null;
		if (controller == null) return false;
		Transform found = findChild(screen.transform, detectorName);
		GameObject detector = found != null ? found.gameObject : new GameObject(detectorName);
		detector.transform.parent = screen.transform;
		if (detector.GetComponent<BoxCollider>() == null) detector.AddComponent<BoxCollider>().size = new Vector3(1000f, 1000f, 1f);
		Vector3 at = pressBefore(controller.GUICamera, detector);
		stroke(at, at + new Vector3(dx, dy, 0f), 8);
		Engine.Step(FrameTime);
		return true;
	}

	/// <summary>Moves the pressed mouse from a to b over some frames and releases it there.</summary>
	private static void stroke(Vector3 a, Vector3 b, int frames)
	{
		for (int k = 1; k <= frames; k++)
		{
			Input.mousePosition = Vector3.Lerp(a, b, k / (float)frames);
			Engine.Step(FrameTime);
		}
		Input.FeedMouseUp(b);
	}

	/// <summary>Drags the panel at maze cell (x, y), row 0 on top, one cell left, right, up
	/// (toward row y-1) or down, as a finger does where the main camera sees it: the finger goes on
	/// for two cells' length, as one drags until the panel snaps over, which ends the drag.</summary>
	public static bool Drag(int x, int y, string direction)
	{
		int i = Array.IndexOf(new[] { "left", "right", "up", "down" }, direction);
		if (i < 0 || Camera.main == null) return false;
		Vector3 from = new Vector3(x, 0f, -y), to = from + 2f * new[] { -Vector3.right, Vector3.right, Vector3.forward, -Vector3.forward }[i];
		Vector3 a = Camera.main.WorldToScreenPoint(from), b = Camera.main.WorldToScreenPoint(to);
		Input.FeedMouseDown(a);
		Engine.Step(FrameTime);
		stroke(a, b, 10);
		Wait(0.5f);
		return true;
	}

	/// <summary>A child by name, or by a path of names below t ("stageElems2/startButton").</summary>
	private static Transform findChild(Transform t, string name)
	{
		int slash = name.IndexOf('/');
		if (slash >= 0)
		{
			Transform first = findChild(t, name.Substring(0, slash));
			return first == null ? null : findChild(first, name.Substring(slash + 1));
		}
		foreach (Transform child in t.children_())
		{
			if (child.name == name) return child;
			Transform deeper = findChild(child, name);
			if (deeper != null) return deeper;
		}
		return null;
	}

	private static IEnumerable<Transform> children_(this Transform t)
	{
		for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
	}

	/// <summary>The app leaves for the background (true) or comes back: its Java side tells the
	/// GameManager so.</summary>
	public static void Background(bool away)
	{
		Find("GameManager").SendMessage("SoundPause", away ? "true" : "false");
		Engine.Step(FrameTime);
	}

	/// <summary>Runs frames for some seconds of game time.</summary>
	public static void Wait(float seconds)
	{
		Engine.Run(seconds, FrameTime);
	}

	/// <summary>What a player sees and hears: the open screens with their texts, the tutorials'
	/// messages, the maze while a stage is played, the sounds playing, what the device was asked
	/// since the state before; then the saved values.</summary>
	public static string State()
	{
		List<EX2D_GUIController> open = Engine.All<EX2D_GUIController>()
			.Where(s => s.transform.parent != null && s.transform.parent.name == s.name + "Anchor")
			.Where(s => s.GetState() == EX2D_GUIController.State.Opened || s.GetState() == EX2D_GUIController.State.Opening).ToList();
		StringBuilder b = new StringBuilder("open: " + string.Join(", ", open.Select(s => s.name + (s.GetState() == EX2D_GUIController.State.Opening ? " (opening)" : string.Empty))));
		foreach (EX2D_GUIController s in open) texts(b, s.name, s.transform);
		TutorialManager tutorial = Engine.All<TutorialManager>().FirstOrDefault();
		if (TutorialManager.IsTutorial() && tutorial != null)
			b.Append("\ntutorial: " + TutorialManager.GetCurrentLesson() + (tutorial.guideCursor.activeInHierarchy ? ", the finger shows" : string.Empty) + (tutorial.guideArrow.activeInHierarchy ? ", the arrow shows" : string.Empty));
		foreach (TutorialMessageWindow w in Engine.All<TutorialMessageWindow>().Where(w => w.gameObject.activeInHierarchy))
			texts(b, "message", w.transform);
		if (GameManager.GetCurrentMode() == GameManager.Mode.Game && GameData.currentMazeData != null && GameData.currentCharacterData != null) maze(b);
		IEnumerable<string> sounds = Engine.All<AudioSource>().Where(a => a.isPlaying && a.gameObject.activeInHierarchy).Select(a => a.name.Replace("(Clone)", string.Empty));
		b.Append("\nsound: " + string.Join(" ", sounds));
		b.Append("\ndevice: " + string.Join(", ", AndroidJavaClass.Calls.Skip(deviceCallsShown)));
		deviceCallsShown = AndroidJavaClass.Calls.Count;
		IEnumerable<string> saved = PlayerPrefs.All().OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "=" + kv.Value);
		return b.Append("\nsaved: " + string.Join(" ", saved)).ToString();
	}

	/// <summary>How many of the device's calls an earlier state has shown.</summary>
	private static int deviceCallsShown;

	/// <summary>The non-empty texts under an object's active children, on one line.</summary>
	private static void texts(StringBuilder b, string title, Transform root)
	{
		List<string> shown = root.GetComponentsInChildren<exSpriteFont>().Where(f => f.enabled && f.gameObject.activeInHierarchy && !string.IsNullOrEmpty(f.text)).Select(f => f.text).ToList();
		if (shown.Count > 0) b.Append("\n  " + title + ": " + string.Join(" | ", shown));
	}

	/// <summary>The maze, row 0 on top: each cell's panel type (. for the empty slot) with what
	/// stands on it; then stamina, keys and the usable items.</summary>
	private static void maze(StringBuilder b)
	{
		MazeInitiator m = MazeInitiator.GetInstance();
		Dictionary<int, string> marks = new Dictionary<int, string>();
		Action<Component, string> mark = (c, letter) =>
		{
			if (c == null || !c.gameObject.activeInHierarchy) return;
			// What stands on a panel is in that panel's cell.
			PanelAbstractObject on = null;
			for (Transform t = c.transform.parent; t != null && on == null; t = t.parent) on = t.GetComponent<PanelAbstractObject>();
			int x = on != null ? on.xPos : (int)Math.Round(c.transform.position.x), y = on != null ? on.yPos : (int)Math.Round(-c.transform.position.z);
			if (x < 0 || y < 0 || x >= MazeLogicInterface.MAX_X || y >= MazeLogicInterface.MAX_Y) return;
			string had;
			marks[y * MazeLogicInterface.MAX_X + x] = (marks.TryGetValue(y * MazeLogicInterface.MAX_X + x, out had) ? had : string.Empty) + letter;
		};
		mark(GameData.currentCharacterWrapper, "C");
		EnemyCharacterWrapper enemy = GameData.currentEnemyCharacterWrapper;
		if (enemy != null && (enemy.status == EnemyCharacterWrapper.ENEMYSTATUS_APPEAR || enemy.status == EnemyCharacterWrapper.ENEMYSTATUS_IDLE)) mark(enemy, "E");
		foreach (ItemAbstractObject item in Engine.All<ItemAbstractObject>().Where(i => i.collider == null || i.collider.enabled))
			mark(item, item is HealingObject ? "H" : item is DestroyerObject ? "D" : item is CapsulObject ? "T" : item is KeyObject ? "K" : "I");
		b.Append("\nmaze (C character, E enemy, H healing, D enemy-killer, T treasure, K key):");
		for (int y = 0; y < MazeLogicInterface.MAX_Y; y++)
		{
			b.Append("\n ");
			for (int x = 0; x < MazeLogicInterface.MAX_X; x++)
			{
				GameObject p = m.getCrntPanelByXY(x, y);
				string had;
				b.Append(" " + ((p == null ? "." : p.GetComponent<PanelAbstractObject>().type.ToString()) + (marks.TryGetValue(y * MazeLogicInterface.MAX_X + x, out had) ? had : string.Empty)).PadRight(5));
			}
		}
		UsableItemController items = UsableItemController.GetInstance();
		b.Append("\nstamina " + GameData.currentCharacterData.stamina + "/" + GameData.currentStaminaMax + (GameData.isRunning ? " (running)" : string.Empty) + ", keys " + GameData.collectedKeyNum + "/" + GameData.currentStageData.enemyNum
			+ ", drink " + items.loadUsableHealingNum() + ", spray " + items.loadUsableDestroyNum() + ", vacuum " + items.loadUsableVaccumeNum());
	}
}
