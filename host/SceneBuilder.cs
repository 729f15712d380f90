// The host's scene builder: stands in for Unity's scene files, building scene 0 (logo) and scene 1 (every manager) from the real classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using lormevex;
using UnityEngine;

public static class SceneBuilder
{
	// Settings of the game server the game talks to (LormevexServer's inspector values).
	public static string ServerUrl = "http://127.0.0.1:8080";
	public static string GameCode = "psp";
	public static string ClientVersion = "1.0";

	// scene 1's managers by class
	public static readonly Dictionary<Type, Component> Managers = new Dictionary<Type, Component>();
	// the scene's root objects (managers, prefabs, the logo)
	public static readonly List<GameObject> Roots = new List<GameObject>();
	// the popups: the scene holds one of each (UIPopup* classes), shared by every field of that type
	public static readonly Dictionary<Type, Component> Popups = new Dictionary<Type, Component>();
	public static int LoadedLevel = -1;
	static int? pendingLevel;
	static bool listening;

	// Array/List fields the scene gives a length: the highest index the code uses (others get DefaultLength).
	public const int DefaultLength = 5;
	public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
	{
		{ "UIManager.usingItems", 4 }, { "UIManager.usingItems_back", 4 },	// item slots 0-3 (UIManager.cs:521-557)
		{ "UIManager.advertises_btn", 1 }, { "UIManager.advertises_box", 1 },	// one ad of each kind (UIManager.cs:851-867)
		{ "UIPopupResult.faceObjects", 5 }, { "UIPopupResult.faceOpenEffects", 5 }, { "UIPopupResult.faces", 5 },	// 5 passed friends (GameData.cs:48)
		{ "ItemStatusManager.effFevers", 3 },	// one per stage 0-2 (ItemStatusManager.cs:485)
		{ "Particle3D.particles", 1 },	// [0] (Particle3D.cs:27)
		{ "PetBase.particleTails", 10 },	// PlayParticleTail(0..9) (Main.cs:493-525)
		{ "EffectManager.snowMats", 3 },	// one per stage (EffectManager.cs:152-169)
		{ "VehicleSlot.pnlBacks", 2 }, { "VehicleSlot.pnlPriceBacks", 2 },	// [0], [1] (VehicleSlot.cs:169-173)
		{ "UIPopupChangeCharcater.characterSlots", 4 },	// characterCodes has 4 (UIPopupChangeCharcater.cs:18)
		{ "UIPopupChangeVehicle.vehicleSlots", 4 },	// vehicleCodes has 4 (UIPopupChangeVehicle.cs:24)
		{ "Main.friendPanels", 5 },	// RankingManager.GetRankerFive (Main.cs:454-460)
		{ "Main.advPanels", 1 },	// [0] is the one cloned for more (NetworkManager.cs:546)
		{ "UISystemPopup.btns", 6 },	// shop menus have 6 entries (ShopDatas.cs:95-149)
		{ "FieldObject.bodies", 0 },	// none, and no body: FieldObject keeps its own 20x40 box round (x, y) (FieldObject.cs:150), the size the map's star rows are set for
		{ "FieldLabelManager.listFieldLabels", 0 },	// made in Awake (FieldLabelManager.cs:29)
	};

	// Array elements the code tells apart by the last digit of their name: "Class.field" -> the name before the index.
	public static readonly Dictionary<string, string> ElementNames = new Dictionary<string, string>
	{
		{ "UISystemPopup.btns", "btn" },	// OnBtnBuyItem parses the index (UISystemPopup.cs:495)
		{ "UIPopupResult.itemSlots", "itemSlot" },	// OnClickItemSlot parses the index (UIPopupResult.cs:307)
	};

	// Fields holding a prefab (cloned by Instantiate): built as root objects "Owner.field", as a prefab lives outside the scene's hierarchy.
	public static readonly HashSet<string> Prefabs = new HashSet<string>
	{
		"FieldObjectManager.targetObject", "FieldLabelManager.targetLabel", "UIPopupChangePet.slotPrefab", "UIPopupDailyEvent.icon", "listGrid.template",
	};

	// The class the scene holds in a field whose declared type is a base class or a plain GameObject: "owner object.field" -> class added.
	public static readonly Dictionary<string, string> Classes = new Dictionary<string, string>
	{
		{ "coinFieldManager.targetObject", "Coin" },	// cast (Coin) at Main.cs:1400
		{ "hurdle1fFieldManager.targetObject", "Hurdle" }, { "hurdle2fFieldManager.targetObject", "Hurdle" },	// Main.cs:1477-1479
		{ "icevoltFieldManager.targetObject", "Hurdle" },	// Main.cs:1496
		{ "cloudFieldManager.targetObject", "Cloud" },	// Main.cs:1504
		{ "fireballFieldManager.targetObject", "Fireball" },	// Main.cs:1512
		{ "effectFieldManager.targetObject", "Effect" },	// Main.cs:1536
		{ "effect3DFieldManager.targetObject", "Particle3D" },	// Main.cs:1545
		{ "inviteFriendListGrid.template", "InvitePanel" }, { "friendsList.template", "InvitePanel" },	// friends to invite (UIPopupInvite.cs:99, UIPopupResult.cs:210)
		{ "rankingListGrid.template", "RankingPanel" }, { "giftFriendListGrid.template", "RankingPanel" },	// the friends' ranking and gift rows
		{ "lastRankingListGrid.template", "RankingPanel" },
		{ "messageListGrid.template", "MessagePanel" },	// UIPopupMessage.cs:45
		{ "itemList.template", "BustItemPanel" },	// UIShopPanel.setItemList
		{ "Main.bgGO", "MeshRenderer" },	// GetComponent<MeshRenderer> (Main.cs:1631)
		{ "UISystemPopup.pnlEventReview", "UIPopupEventReview" },	// its ok/cancel (UIPopupEvent.cs:26), shown for TYPE_EVENT_REWARD (UISystemPopup.cs:322)
	};

	// Widgets that sit in a panel (another field of their owner) that shows and hides them with itself: "Class.field" -> the panel's field.
	public static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
	{
		{ "UISystemPopup.pnlNormal", "defaultPanel" }, { "UISystemPopup.pnlEventReview", "defaultPanel" },	// one shown at a time (UISystemPopup.cs:318-323)
		{ "UISystemPopup.lblTitle", "pnlNormal" }, { "UISystemPopup.lblContent", "pnlNormal" },
		{ "UISystemPopup.btnOk", "pnlNormal" }, { "UISystemPopup.btnCancel", "pnlNormal" },	// RestoreBtns shows them on the review popup too
		{ "UISystemPopup.btns", "shopPanel" }, { "UISystemPopup.btnShopOk", "shopPanel" }, { "UISystemPopup.btnCoupon", "shopPanel" },
		{ "UISystemPopup.btnInvite", "shopPanel" }, { "UISystemPopup.btnGoShoesShop", "shopPanel" }, { "UISystemPopup.btnGoGoldShop", "shopPanel" },
		{ "UISystemPopup.btnGoMoneyShop", "shopPanel" }, { "UISystemPopup.btnGoGiftShop", "shopPanel" }, { "UISystemPopup.lbShopHint", "shopPanel" },
		{ "UISystemPopup.lblMyGold", "shopPanel" }, { "UISystemPopup.lblMyMoney", "shopPanel" },
		{ "SceneManager.btnAgree", "pnlAgreement" },
	};

	// Reference fields the scene leaves empty: "Class.field".
	public static readonly HashSet<string> Empty = new HashSet<string> { "FieldObject.body" };

	// Objects the scene holds inactive: the popups (UIPopup* classes, each shown by its Open) and these "Class.field"s.
	public static readonly HashSet<string> Inactive = new HashSet<string>
	{
		"UIManager.popupCover",	// shown by UIPopupBase.Open (UIPopupBase.cs:39)
	};

	// Prefabs whose box is not round their (x, y): "prefab" -> box centre. Main sets a monster at its tile + 430 and an ice spike at + 260
	// (Main.cs:1485, :1498), the runner on that tile stands at + 40 (Main.cs:1116): their 20x40 box stands on the runner's ground.
	public static readonly Dictionary<string, Vector3> Bodies = new Dictionary<string, Vector3>
	{
		{ "hurdle1fFieldManager.targetObject", new Vector3(0, -390, 0) }, { "hurdle2fFieldManager.targetObject", new Vector3(0, -390, 0) },
		{ "icevoltFieldManager.targetObject", new Vector3(0, -220, 0) },
	};

	// Value fields the code needs a non-default inspector value in: "Class.field" (or "object.field") -> value.
	public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
	{
		{ "Sash.lengthOfLineRenderer", 10 },	// trail points; 0 would fail at points[0] (Sash.cs:37)
		{ "lastRankingListGrid.template.isLastWeek", true }, { "giftFriendListGrid.template.isGift", true },	// which list a RankingPanel row is in
	};

	static Assembly[] GameAssemblies { get { return new[] { typeof(Main).Assembly, typeof(LormevexServer).Assembly }; } }

	static bool IsGame(Type t) { return GameAssemblies.Contains(t.Assembly); }

	// Scene 1's managers: every game MonoBehaviour with a static GetInstance() or instance, plus those reached only through their statics.
	public static IEnumerable<Type> ManagerTypes()
	{
		const BindingFlags S = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		return GameAssemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract
			&& (t.GetMethod("GetInstance", S, null, Type.EmptyTypes, null) != null || t.GetProperty("instance", S) != null
				|| t.GetField("instance", S)?.FieldType == t
				|| t == typeof(SecurityNumber) || t == typeof(MathDatas)))	// keys made in Awake, sin tables in Start
			.OrderBy(t => t.Name, StringComparer.Ordinal);
	}

	// Loads a level as Unity would: everything of the old scene goes.
	public static void Load(int level)
	{
		EngineLoop.Clear();
		Managers.Clear();
		Roots.Clear();
		Popups.Clear();
		LoadedLevel = level;
		if (level == 0) BuildLogo();
		else BuildMain();
	}

	// Scene 0: the logo fades in and out, then LoadScene asks for level 1.
	public static GameObject BuildLogo()
	{
		EngineLoop.BeginScene();
		GameObject logo = Root("Cyronex");
		Cyronex cyronex = logo.AddComponent<Cyronex>();
		cyronex.cover1 = Child(logo, "cover1").AddComponent<tk2dSprite>();
		cyronex.cover2 = Child(logo, "cover2").AddComponent<tk2dSprite>();
		Child(logo, "jingle").AddComponent<AudioSource>();
		cyronex.loadSceneObject = Root("LoadScene");	// a root: Cyronex turns itself off before it turns this on
		cyronex.loadScene = cyronex.loadSceneObject.AddComponent<LoadScene>();
		EngineLoop.EndScene();
		return logo;
	}

	// Scene 1: one object per manager, the inspector values the code needs, then the scene's references.
	public static void BuildMain()
	{
		EngineLoop.BeginScene();
		foreach (Type t in ManagerTypes())
			Managers[t] = Root(t.Name).AddComponent(t);
		LormevexServer server = (LormevexServer)Managers[typeof(LormevexServer)];
		ServerInfo info = new ServerInfo(LormevexServer.SERVER.REAL);	// REAL: the version goes out without a server suffix (LormevexServer.cs:176)
		info.URL = ServerUrl;
		info.gameCode = GameCode;
		info.version = ClientVersion;
		server._currentServerInfo = info;
		server._targetServer = LormevexServer.SERVER.REAL;
		foreach (ServerInfo s in server.serverList) { s.URL = ServerUrl; s.gameCode = GameCode; s.version = ClientVersion; }
		foreach (Component m in Managers.Values.ToList()) Fill(m, new List<Component> { m });
		EngineLoop.EndScene();
		Popups[typeof(UIPopupSaleMarket)].gameObject.SetActive(false);
		// the result popup's opening clip ends in its event that opens the best-score and rank-up popups (UIPopupResult.cs:224; else called only when they close)
		Animation resultClip = Popups[typeof(UIPopupResult)].animation;
		resultClip.eventMethod = "CheckPopupStart";
		resultClip.eventTime = 1f;
		// the rank-up popup's "rankup" clip (UIPopupRankup.cs:29) ends in its event that shows the ranks after the climb (UIPopupRankup.cs:70; no other caller)
		Animation rankupClip = Popups[typeof(UIPopupRankup)].animation;
		rankupClip.eventMethod = "SwitchRank";
		rankupClip.eventTime = 1f;
		// after Awake: Unity never awakens a prefab, here it was and dropped its bodies (FieldObject.cs:163); its clones read these
		foreach (KeyValuePair<string, Vector3> b in Bodies)
		{
			FieldObject prefab = GameObject.Find(b.Key).GetComponent<FieldObject>();
			BoxCollider box = Child(prefab.gameObject, "body").AddComponent<BoxCollider>();
			box.center = b.Value;
			box.size = new Vector3(20, 40, 1);
			prefab.bodies = new List<BoxCollider> { box };
		}
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		Roots.Add(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static IEnumerable<FieldInfo> SceneFields(Type t)
	{
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
					yield return f;
	}

	static bool IsSceneType(Type t)
	{
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || IsAsset(t);
	}

	// Assets (materials, clips, textures) are blank ones.
	static bool IsAsset(Type t)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)
			&& !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
	}

	static string Key(FieldInfo f) { return f.DeclaringType.Name + "." + f.Name; }

	// Fills the still-null scene references of c (a game component), then those of what it made. chain: the owners above, for reuse.
	public static void Fill(Component c, List<Component> chain)
	{
		foreach (FieldInfo f in SceneFields(c.GetType()))
		{
			if (Empty.Contains(Key(f))) continue;
			Type ft = f.FieldType;
			object value = f.GetValue(c);
			object v;
			if (Values.TryGetValue(Key(f), out v) || Values.TryGetValue(c.name + "." + f.Name, out v)) f.SetValue(c, v);
			if (ft.IsArray && IsSceneType(ft.GetElementType()))
			{
				Array arr = (Array)value;
				if (arr == null) { arr = Array.CreateInstance(ft.GetElementType(), Length(f)); f.SetValue(c, arr); }
				for (int i = 0; i < arr.Length; i++)
					if (arr.GetValue(i) == null) arr.SetValue(Make(c, f, ElementNames.TryGetValue(Key(f), out string en) ? en + i : f.Name + "[" + i + "]", ft.GetElementType(), chain), i);
			}
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSceneType(ft.GetGenericArguments()[0]))
			{
				if (value != null) continue;
				IList list = (IList)Activator.CreateInstance(ft);
				for (int i = 0; i < Length(f); i++) list.Add(Make(c, f, f.Name + "[" + i + "]", ft.GetGenericArguments()[0], chain));
				f.SetValue(c, list);
			}
			else if (value == null && IsSceneType(ft))
				f.SetValue(c, Make(c, f, f.Name, ft, chain));
			else if (value == null && ft == typeof(string))
				f.SetValue(c, "");	// a serialized string is never null (e.g. PlayerInfo.pet before INIT sets it, read at Main.cs:389)
		}
	}

	static int Length(FieldInfo f)
	{
		int n;
		return Lengths.TryGetValue(Key(f), out n) ? n : DefaultLength;
	}

	// What the scene holds in field f of owner: a manager, an owner above (a slot's popup), an asset, or a new child object.
	static object Make(Component owner, FieldInfo f, string name, Type t, List<Component> chain)
	{
		if (IsAsset(t)) return Activator.CreateInstance(t);
		if (IsGame(t))
		{
			Component m = Managers.Values.FirstOrDefault(x => t.IsInstanceOfType(x)) ?? chain.LastOrDefault(x => x.GetType() == t);
			if (m != null || Popups.TryGetValue(t, out m)) return m;
		}
		GameObject go = Prefabs.Contains(Key(f)) ? Root(owner.name + "." + name) : Child(Parent(owner, f, chain), name);
		string cls;
		Type ct = Classes.TryGetValue(owner.name + "." + name, out cls) ? ClassNamed(cls) : t;
		Component made = ct == typeof(GameObject) ? null : ct == typeof(Transform) ? go.transform : go.AddComponent(ct);
		if (ct.Name.StartsWith("UIPopup")) Popups[ct] = made;
		// Awake waits until it is shown, as in Unity; the daily-event popup is held active: its Open waits for its Start (UIPopupDailyEvent.cs:26);
		// the sale popup is active at load and hidden after (BuildMain): its Awake clears the product that Open is given (UIPopupSaleMarket.cs:28)
		if (Inactive.Contains(Key(f)) || ct.Name.StartsWith("UIPopup") && ct != typeof(UIPopupDailyEvent) && ct != typeof(UIPopupSaleMarket)) go.SetActive(false);
		if (made != null && IsGame(ct)) Fill(made, new List<Component>(chain) { made });
		return t == typeof(GameObject) ? go : made;
	}

	// The object f's widget sits in: its owner's, or the panel of Parents (made first if the scene has not reached it yet).
	static GameObject Parent(Component owner, FieldInfo f, List<Component> chain)
	{
		string panel;
		if (!Parents.TryGetValue(Key(f), out panel)) return owner.gameObject;
		FieldInfo pf = f.DeclaringType.GetField(panel);
		if (pf.GetValue(owner) == null) pf.SetValue(owner, Make(owner, pf, panel, pf.FieldType, chain));
		object v = pf.GetValue(owner);
		return v as GameObject ?? ((Component)v).gameObject;
	}

	static Type ClassNamed(string name)
	{
		return GameAssemblies.Append(typeof(Component).Assembly).Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(x => x != null);
	}

	// Level loads asked for by the game (Application.LoadLevelAsync) happen between frames.
	public static void Listen()
	{
		if (listening) return;
		listening = true;
		EngineLoop.LevelLoadRequested += n => pendingLevel = n;
	}

	// Runs frames for seconds of game time (or until cond holds), loading asked-for levels between frames. False if it stopped early on quit.
	public static bool Run(float seconds, Func<bool> cond = null)
	{
		Listen();
		for (int n = (int)Math.Ceiling(seconds / EngineLoop.DefaultFrame - 1e-3); n > 0; n--)
		{
			if (EngineLoop.QuitRequested) return false;
			if (cond != null && cond()) return true;
			EngineLoop.Frame();
			if (pendingLevel.HasValue) { int level = pendingLevel.Value; pendingLevel = null; Load(level); }
		}
		return cond == null || cond();
	}
}
