// The scenes and prefabs of the game, written as short builders (the editor scenes are not here).
// Each builder creates the scene's root objects with the project's own components in the order their
// Awake/Start need; the slots a builder leaves empty are filled by the engine stand-in (a component
// of that type the builder made below the slot's owner, or the scene's singleton, else a new child
// named after the field). Art stays blank.
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoRel.IFSprite;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	public static class Scenes
	{
		public static void Register()
		{
			// Runtime-only references that the editor scene leaves empty.
			EngineLoop.EmptySlots.UnionWith(new[] {
				"SCameraController.target", "IFUIButton.IFBaseBtnOperComponent", "IFUIButton.mClickedEffectObject", "IFUIButton.mClickedEffectObjectParent",
				"IFUIButton.ButtonObj", "IFUIButton.ButtonText", "SpineCatAnimationController.mSpineCatMoveController",
			});
			Prefabs();
			SceneManager.Register(Game.BootScene, BootScene);
			SceneManager.Register("GuideStarting", GuideStarting);
			SceneManager.Register("main_ui", MainUi);
		}

		// ---- building blocks ----

		public static GameObject Go(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
			=> Go(name, parent, active).AddComponent<T>();

		private static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// Unity loads prefabs from asset files. Here each one is built at start inside the asset
		/// scope and kept by name in the dictionary, and the builders below take it from there.
		/// </summary>
		private static GameObject Prefab(string name, Action<GameObject> build)
		{
			using (EngineLoop.AssetScope())
			{
				var go = new GameObject(name);
				build(go);
				sPrefabs[name] = go;
				return go;
			}
		}

		private static GameObject Prefab(string name, params Type[] components) => Prefab(name, go => { foreach (var t in components) go.AddComponent(t); });

		private static T Button<T>(string name, Transform parent, string op = null) where T : IFUIButton
		{
			var b = Add<T>(name, parent);
			if (op != null) b.ComponentParams = new List<BrinoRel.UI.Component.D.IFBtnParam> { new BrinoRel.UI.Component.D.IFBtnParam().PutValue("op", op) };
			return b;
		}

		private static IFUIButton Button(string name, Transform parent, string op = null) => Button<IFUIButton>(name, parent, op);

		/// <summary>An Animator with blank placeholder clips of the given lengths, where the code cannot run without one.</summary>
		private static Animator Animated(GameObject go, params (string name, float length)[] clips)
		{
			var animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
			// Unity's controllers come from editor assets. This one is made at runtime from blank
			// clips, so its clips carry only the names and lengths given here.
			animator.runtimeAnimatorController = new RuntimeAnimatorController(clips.Select(c => new AnimationClip { name = c.name, length = c.length }).ToArray());
			return animator;
		}

		private static Text Label(string name, Transform parent) => Add<Text>(name, parent);

		/// <summary>A cat as the room and the panels show it: Spine skeleton, animation, skin and walking.</summary>
		private static SpineCat CatParts(GameObject go)
		{
			go.AddComponent<SkeletonAnimation>();
			go.AddComponent<SpineCatSkin>();
			go.AddComponent<SpineCatMoveController>();
			var animation = go.AddComponent<SpineCatAnimationController>();
			// The Spine animation names the editor picks (AniIdle1 -> "Idle1"…); the blank skeleton plays any name.
			foreach (var f in typeof(SpineCatAnimationController).GetFields().Where(f => f.Name.StartsWith("Ani"))) f.SetValue(animation, f.Name.Substring(3));
			return go.AddComponent<SpineCat>();
		}

		private static void List<TList>(Transform parent, string name, string rowPrefab, Action<TList> setup = null) where TList : Component
		{
			var go = Go(name, parent);
			var content = Go("Content", go.transform);
			((RectTransform)content.transform).pivot = new Vector2(0.5f, 1f); // top-anchored: scrolled to the top, the lists show their first rows
			go.AddComponent<ScrollRect>().content = (RectTransform)content.transform;
			go.AddComponent<GameObjectPool>().mGameObject = sPrefabs[rowPrefab];
			var list = go.AddComponent<TList>();
			typeof(TList).GetField("mScrollContent")?.SetValue(list, content);
			setup?.Invoke(list);
		}

		// ---- prefabs the code instantiates ----

		private static void Prefabs()
		{
			sPrefabs.Clear();
			Prefab("CatMenu", go =>
			{
				var menu = go.AddComponent<CatTouchedMenu>();
				menu.mButtonLike = Button("BtnCatDetails", go.transform, "catdetails");
				menu.mButtonUpgrade = Button("BtnCatUpgrade", go.transform, "catupgrade");
			});
			Prefab("Cat", go =>
			{
				CatParts(go);
				go.AddComponent<Renderer>(); // the skeleton's mesh renderer: SortObject sets its sortingOrder
				go.AddComponent<Collider2D>().size = new Vector2(1.5f, 1.5f);
				go.AddComponent<CatTouched>().mPrefab_CatDetails = sPrefabs["CatMenu"];
				go.AddComponent<SortObject>().mObjectType = ObjectType.Mesh;
			});
			Prefab("DemandPopup", go => go.AddComponent<UICatDemandPopup>().mButton = Button("BtnCatDemand", go.transform, "catdemand"));
			Prefab("TipGold", typeof(TipCoin));
			Prefab("TipDiamond", typeof(TipDiamond));
			Prefab("TipItem", typeof(TipItem));
			Prefab("TipMessage", go =>
			{
				go.AddComponent<TMPro.TextMeshProUGUI>();
				// IFAnimatorPlayer's controller: ClipState 1/2/3 plays the ClipIn/ClipStandby/ClipOut slots, 0 stops.
				Animated(go, ("ClipIn", 0f), ("ClipStandby", 0f), ("ClipOut", 0f)).runtimeAnimatorController.OnInt("ClipState", null, "ClipIn", "ClipStandby", "ClipOut");
				var tip = go.AddComponent<DMessage>();
				tip.AniClip_In = new AnimationClip { name = "tip_in", length = 0.5f };
				tip.AniClip_Out = new AnimationClip { name = "tip_out", length = 1f };
			});
			Prefab("UpgradeEffect", typeof(UICatItemUpgrade));
			Prefab("CoinTip", go => { Animated(go, ("coin_ani1", 1f)).runtimeAnimatorController.EntryState = "coin_ani1"; go.AddComponent<UIGoldTip>(); });
			Prefab("Effect");
			Prefab("GiftItem", go => { Animated(go, ("award_get_icon_in", 0.3f)); go.AddComponent<UIPanelAwardGetGift_ItemAni>(); });
			Prefab("GiftPreview", typeof(UIPanelAwardGetGift_ItemPreview));
			Prefab("ItemIcon", typeof(UIPanelGetItemIcon));
			Prefab("ShopItem", typeof(UIShopItem));
			Prefab("TaskItem", typeof(UIPanelTaskItem));
			// A row's buttons and texts for one state sit under that state's object, so a row shows only its state's.
			Prefab("CatRow", go =>
			{
				var row = go.AddComponent<UICatItem>();
				row.mUpgradeEffect = sPrefabs["UpgradeEffect"];
				row.mGetObj = Go("mGetObj", go.transform);
				row.mBtnGet = Button("mBtnGet", row.mGetObj.transform);
				row.mStateObj = Go("mStateObj", go.transform);
				row.mBtnUpgrade = Button("mBtnUpgrade", row.mStateObj.transform);
				row.mUpgradeText = Label("mUpgradeText", row.mStateObj.transform);
			});
			Prefab("FurnitureRow", go =>
			{
				var row = go.AddComponent<UIFurnitureItem>();
				row.mUpgradeEffect = sPrefabs["UpgradeEffect"];
				row.mUnLockObj = Go("mUnLockObj", go.transform);
				row.mUnLockObjOptionDetail = Label("mUnLockObjOptionDetail", row.mUnLockObj.transform);
				row.mUnBuyObj = Go("mUnBuyObj", go.transform);
				row.mBuyButton = Button("mBuyButton", row.mUnBuyObj.transform);
				row.mUnBuyObjOptionPrice = Label("mUnBuyObjOptionPrice", row.mUnBuyObj.transform);
				row.mUnBuyObjOptionR2 = Label("mUnBuyObjOptionR2", row.mUnBuyObj.transform);
				row.mBuyObj = Go("mBuyObj", go.transform);
				row.mUpgradeButton = Button("mUpgradeButton", row.mBuyObj.transform);
				row.mBuyObjOptionUpgradePrice = Label("mBuyObjOptionUpgradePrice", row.mBuyObj.transform);
				row.mBuyObjOptionR2 = Label("mBuyObjOptionR2", row.mBuyObj.transform);
			});
			Prefab("BagItemRow", typeof(UIPanelBagItemItem));
			Prefab("BagSkillRow", typeof(UIPanelBagSkillItem));
			Prefab("BagGiftRow", typeof(UIPanelBagGiftItem));
			Prefab("ShopGiftRow", typeof(UIPanelShopGiftItem));
			foreach (var id in JsonDataHelper<CD3Furniture>.LoadJsonResources("data/CD3Furniture").data.Select(f => f.id).Distinct())
			{
				var furniture = Prefab("Furniture" + id, go =>
				{
					var fo = go.AddComponent<FurnitureObject>();
					fo.id = id;
					fo.mLevelRes = new List<FurnitureObjectAttr>
					{
						new FurnitureObjectAttr { lv = 0, obj = Add<SpriteRenderer>("Lv0", go.transform).gameObject },
						new FurnitureObjectAttr { lv = 1, obj = Add<SpriteRenderer>("Lv1", go.transform).gameObject },
					};
					go.AddComponent<PolyNavObstacle>();
					go.AddComponent<SortObject>();
				});
				// Unity's Resources.Load finds assets in a project Resources folder. These prefabs
				// are registered instead under the path the code loads them by.
				Resources.Register("PFurniture/Furniture" + id, furniture);
			}
		}

		// ---- the boot scene: loading screen with a tip, then the story or the main scene ----

		private static void BootScene()
		{
			Add<Camera>("Main Camera").tag = "MainCamera";
			var screen = Add<ScreenUtil>("ScreenUtil");
			screen.mLoadingGameObject = Go("LoadingCover", screen.transform, false);
			Add<SDKManager>("SDKManager");
			var sound = Add<IFSoundManager>("IFSoundManager");
			sound.mClickedSound = new AudioClip { name = "click" };
			sound.mSoundsList = new[] { "bt_pop", "bt_close", "click", "new_furniture", "new_cat", "upgrade", "get_reward", "open_box", "done", "bt_shop_buy" }
				.Select(n => new AudioClip { name = n }).ToList();
			sound.mAudioSourceMusic = Add<AudioSource>("Music", sound.transform);
			var canvas = Go("Canvas");
			var load = canvas.AddComponent<MainLoad>();
			load.mCanvasObject = canvas;
			load.mImageBg = Go("Background", canvas.transform);
			load.mTipsText = Label("TipsText", canvas.transform);
		}

		// ---- GuideStarting: the story intro with captions and the skip button ----

		private static void GuideStarting()
		{
			Add<Camera>("Main Camera").tag = "MainCamera";
			var story = Go("Story");
			var spine = story.AddComponent<SkeletonAnimation>();
			var guide = story.AddComponent<FirstGuide>();
			guide.AniCam_1 = "AniCam_1";
			guide.AniCam_2 = "AniCam_2";
			// Placeholder clip lengths that let the six captions (3 s … 25 s) play through.
			spine.skeletonDataAsset.GetSkeletonData(true).FindAnimation("AniCam_1").Duration = 13f;
			spine.skeletonDataAsset.GetSkeletonData(true).FindAnimation("AniCam_2").Duration = 13f;
			var canvas = Go("Canvas");
			guide.mText = Label("StoryText", canvas.transform);
			guide.mStorySkipBtn = Button<StorySkipBtn>("StorySkipBtn", canvas.transform);
			guide.mStorySkipBtn.mFirstGuide = guide;
			guide.mSkipBtnGameobject = guide.mStorySkipBtn.gameObject;
			guide.mLoadingRotate = Go("LoadingRotate", canvas.transform, false);
		}

		// ---- main_ui: the room (GameScene) and the main screen (GMainGame) ----

		private static void MainUi()
		{
			var cam = Go("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<Camera>().orthographicSize = 6;
			cam.AddComponent<InputController>();
			cam.AddComponent<SCameraController>();

			var world = Go("World");
			var scene = world.AddComponent<GameScene>();
			Add<PolyNav2D>("PolyNav2D", world.transform);
			var points = Add<CatMovePoint>("CatMovePoint", world.transform);
			points.mCatMovePoint = new List<Transform>();
			for (int i = 0; i < 6; i++)
			{
				var p = Go("Point" + i, points.transform).transform;
				p.position = new Vector3(-8 + i * 3.2f, -4 + (i % 3) * 1.8f, 0);
				points.mCatMovePoint.Add(p);
			}
			scene.mCatParentNode = Go("Cats", world.transform).transform;
			scene.mCatRespownNode = Go("CatRespawn", world.transform).transform;
			scene.mCatRespownNode.position = new Vector3(0, -2, 0);
			scene.mCameraColliderLv1 = Add<SpriteRenderer>("AreaLv1", world.transform);
			scene.mCameraColliderLv1.size = new Vector2(24, 14);
			scene.mCameraColliderLv2 = Add<SpriteRenderer>("AreaLv2", world.transform);
			scene.mCameraColliderLv2.size = new Vector2(48, 14);
			scene.mCameraColliderLv2.transform.position = new Vector3(12, 0, 0);
			Add<Area2UnlockedCheck>("Area2Blocker", world.transform); // goes when window 300004 reaches level 10
			scene.mCatPrefab = sPrefabs["Cat"];

			Go("DPlayerComponent").AddComponent<DPlayerComponent>();

			var canvas = Go("Canvas").transform;
			var main = canvas.gameObject.AddComponent<GMainGame>();
			main.mUIDemandPopupPrefab = sPrefabs["DemandPopup"];
			scene.mUIObject = Go("RoomUI", canvas);
			scene.mUIPopObject = Go("RoomPopUI", canvas);

			var paw = Button<BtnTouchGold>("BtnTouchGold", canvas, "touch_gold");
			paw.mEffect = sPrefabs["Effect"];
			paw.mIFProgressBar = Add<IFProgressBar>("Energy", paw.transform);
			var btnFurniture = Button<BtnFurniture>("BtnFurniture", canvas);
			var btnCat = Button<BtnCat>("BtnCat", canvas);
			var btnBag = Button<BtnBag>("BtnBag", canvas);
			var btnShop = Button<BtnShop>("BtnShop", canvas);
			main.mDotBtnShop = Go("mDotBtnShop", btnShop.transform, false); // nothing in the game turns it on
			main.mUIGold = Add<UIGold>("UIGold", canvas);
			main.mUIGold.coinObject = sPrefabs["CoinTip"];
			var diamond = Add<UIDiamond>("UIDiamond", canvas);
			main.mButtonDiamond = Button("BtnDiamond", diamond.transform);
			var comfort = Add<UIComfort>("UIComfort", canvas);
			comfort.mButtonComfort = Button("BtnComfort", comfort.transform);
			comfort.mComfortProgressBar = Add<IFProgressBar>("ComfortProgress", comfort.transform);

			var fold = Add<MenuFoldRight>("MenuFoldRight", canvas);
			fold.mMenuTrans = Go("MenuTrans", fold.transform);
			fold.mMenuBtnFold = Button("BtnFold", fold.transform);
			fold.mMenuFoldedY = 600;
			fold.mMenuBtnDailySign = Button("BtnDailySign", fold.mMenuTrans.transform, "Menu_DailySign");
			fold.mMenuBtnSetting = Button("BtnSetting", fold.mMenuTrans.transform, "Menu_Setting");

			BottomMenu(main, canvas);
			Popups(main, canvas);

			var tips = Add<GetItemTipHelper>("GetItemTipHelper", canvas);
			tips.mTipGold = sPrefabs["TipGold"];
			tips.mTipDiamond = sPrefabs["TipDiamond"];
			tips.mTipItem = sPrefabs["TipItem"];
			// The tips fly to the counters and the bag button.
			tips.mTipGoldPoint = main.mUIGold.transform;
			tips.mTipDiamondPoint = diamond.transform;
			tips.mTipBagPoint = btnBag.transform;
			Add<MessageTipHelper>("MessageTipHelper", canvas).mTipMessage = sPrefabs["TipMessage"];
			var guide = Add<GuideHelper>("GuideHelper", canvas);
			// The guide's hand, text and click layer stay hidden until a step shows them.
			guide.mGuideHand = Go("GuideHand", guide.transform, false);
			guide.mGuideTextObject = Go("GuideTextObject", guide.transform, false);
			guide.mGuideText = Label("GuideText", guide.mGuideTextObject.transform);
			guide.mGuideClickPanel = Button("GuideClickPanel", guide.transform);
			guide.mGuideClickPanel.gameObject.SetActive(false);
			var lv1 = Add<GuideLv1>("GuideLv1", canvas);
			lv1.mLv1_0_TouchedButton = paw;
			lv1.mLv1_1_MenuButton = lv1.mLv1_2_MenuButton = main.mMenuButton;
			lv1.mLv1_1_FurnitureButton = btnFurniture;
			lv1.mLv1_1_UIPanelFurniture = main.mMenuButton.mUIPanelFurniture;
			lv1.mLv1_2_CatButton = btnCat;
			lv1.mLv1_2_UIPanelCat = main.mMenuButton.mUIPanelCat;
			lv1.mLv1_3_UIPanelGetNewCat = main.mUIPanelGetNewCat;
			var tasks = Add<TaskHelper>("TaskHelper", canvas);
			tasks.mPTaskFloat = Add<PTaskFloat>("PTaskFloat", tasks.transform);
			Animated(tasks.mPTaskFloat.gameObject, ("btn_task_in", 0.3f), ("btn_task_standby", 1f), ("btn_task_out", 0.3f));
			tasks.mPTaskFloatBtn = Button<PTaskFloatBtn>("PTaskFloatBtn", tasks.transform);
			tasks.mUIPanelTask = Add<UIPanelTask>("UIPanelTask", canvas, false);
			var daily = Add<UIPanelTaskDaily>("UIPanelTaskDaily", tasks.mUIPanelTask.transform);
			daily.mTaskPrefab = sPrefabs["TaskItem"];
			var mainTasks = Add<UIPanelTaskMain>("UIPanelTaskMain", tasks.mUIPanelTask.transform);
			mainTasks.mTaskPrefab = sPrefabs["TaskItem"];
			tasks.mUIPanelTask.mUIPanelTaskSelButton_DailyTask = Button<UIPanelTaskSelButton>("TabDailyTask", tasks.mUIPanelTask.transform);
			tasks.mUIPanelTask.mUIPanelTaskSelButton_MainTask = Button<UIPanelTaskSelButton>("TabMainTask", tasks.mUIPanelTask.transform);
			Add<VideoAd>("VideoAd", canvas).mIFUIButton = Button<FreeVideoBtn>("FreeVideoBtn", canvas);
		}

		private static void BottomMenu(GMainGame main, Transform canvas)
		{
			var menu = Add<MenuButton>("MenuButton", canvas);
			main.mMenuButton = menu;
			menu.mMenuBottomAnimation = Add<MenuBottomAnimation>("MenuBottomAnimation", menu.transform);
			menu.mMenuBottomAnimation.mAnimator = Animated(menu.mMenuBottomAnimation.gameObject, ("Bottom_in", 0.3f), ("Bottom_out", 0.3f));
			menu.mBtnFurniture = Button<IFUISelectButton>("TabFurniture", menu.transform, "btngroup_furniture");
			menu.mBtnCat = Button<IFUISelectButton>("TabCat", menu.transform, "btngroup_cat");
			menu.mBtnBag = Button<IFUISelectButton>("TabBag", menu.transform, "btngroup_bag");
			menu.mBtnShop = Button<IFUISelectButton>("TabShop", menu.transform, "btngroup_shop");
			Button("BtnHide", menu.transform, "hide");
			menu.mUISkillBuff = Add<UISkillBuff>("UISkillBuff", canvas);
			menu.mUISkillBuff.mUISkillBuffItemList = new List<UISkillBuffItem>();
			for (int i = 0; i < 3; i++) menu.mUISkillBuff.mUISkillBuffItemList.Add(Add<UISkillBuffItem>("SkillBuff" + i, menu.mUISkillBuff.transform));

			menu.mUIPanelFurniture = Add<UIPanelFurniture>("UIPanelFurniture", menu.transform, false);
			List<UIFurnitureScrollList>(menu.mUIPanelFurniture.transform, "FurnitureList", "FurnitureRow", l => menu.mUIPanelFurniture.mScrollView = l);

			menu.mUIPanelCat = Add<UIPanelCat>("UIPanelCat", menu.transform, false);
			List<UICatScrollList>(menu.mUIPanelCat.transform, "CatList", "CatRow", l => menu.mUIPanelCat.mScrollView = l);
			menu.mUIPanelCat.mIFUISelectButton_Filter = Filters(menu.mUIPanelCat.transform, 0, 1, 2, 3, 4, 5);

			var bag = menu.mUIPanelBag = Add<UIPanelBag>("UIPanelBag", menu.transform, false);
			bag.mIFUISelectButton_Filter = Filters(bag.transform, UIPanelBag.FILTER_SKILL, UIPanelBag.FILTER_GIFT, UIPanelBag.FILTER_ITEM);
			bag.mUIPanelBagSkill = Add<UIPanelBagSkill>("UIPanelBagSkill", bag.transform);
			List<UIPanelBagSkillVList>(bag.mUIPanelBagSkill.transform, "SkillList", "BagSkillRow", l => bag.mUIPanelBagSkill.mUIPanelBagSkillVList = l);
			bag.mUIPanelBagGift = Add<UIPanelBagGift>("UIPanelBagGift", bag.transform);
			List<UIPanelBagGiftVList>(bag.mUIPanelBagGift.transform, "GiftList", "BagGiftRow", l => bag.mUIPanelBagGift.mUIPanelBagGiftVList = l);
			bag.mUIPanelBagItem = Add<UIPanelBagItem>("UIPanelBagItem", bag.transform);
			List<UIPanelBagItemVList>(bag.mUIPanelBagItem.transform, "ItemList", "BagItemRow", l => bag.mUIPanelBagItem.mUIPanelBagItemVList = l);
			bag.mUIPanelBagItem.mUIBagItemTipLeft = Add<UIBagItemTip>("BagItemTipLeft", bag.mUIPanelBagItem.transform);
			bag.mUIPanelBagItem.mUIBagItemTipMiddle = Add<UIBagItemTip>("BagItemTipMiddle", bag.mUIPanelBagItem.transform);
			bag.mUIPanelBagItem.mUIBagItemTipRight = Add<UIBagItemTip>("BagItemTipRight", bag.mUIPanelBagItem.transform);

			var shop = menu.mUIPanelShop = Add<UIPanelShop>("UIPanelShop", menu.transform, false);
			shop.mIFUISelectButton_Filter = Filters(shop.transform, UIPanelShop.FILTER_GIFT, UIPanelShop.FILTER_DIAMOND);
			shop.mUIPanelShopGift = Add<UIPanelShopGift>("UIPanelShopGift", shop.transform);
			List<UIPanelShopGiftVList>(shop.mUIPanelShopGift.transform, "ShopGiftList", "ShopGiftRow");
			var rows = JsonDataHelper<CD7ItemShop>.LoadJsonResources("data/CD7ItemShop").data;
			shop.mUIPanelShopDiamond = Add<UIPanelShopDiamond>("UIPanelShopDiamond", shop.transform);
			shop.mUIPanelShopDiamond.mDiamondItemList = DiamondItems(shop.mUIPanelShopDiamond.transform, rows.Where(r => r.r2 == 4));
			shop.mUIPanelShopDiamond.mButtonDiamondWatchVideo = Button("BtnDiamondWatchVideo", shop.mUIPanelShopDiamond.transform);
			shop.mUIPanelShopDiamondVideo = Add<UIPanelShopDiamondVideo>("UIPanelShopDiamondVideo", shop.transform);
			shop.mUIPanelShopDiamondVideo.mDiamondItemList = DiamondItems(shop.mUIPanelShopDiamondVideo.transform, rows.Where(r => r.r2 == 4));
			foreach (var r in rows.Where(r => r.r7 > 0))
			{
				var video = Add<UIPanelShopDiamondItemVideo>("DiamondVideo" + r.id, shop.mUIPanelShopDiamondVideo.transform);
				video.mShopItemId = r.id;
				video.mButtonWatch = Button("Watch" + r.id, video.transform);
				video.mButtonGet = Button("Get" + r.id, video.transform);
				video.mVideoProgressBar = Add<IFProgressBar>("VideoProgress", video.transform);
			}
			// The four panels fill the menu's area, the width they slide by when tabs switch.
			((RectTransform)menu.transform).sizeDelta = new Vector2(1080, 900);
			foreach (var panel in new PanelBottom[] { menu.mUIPanelFurniture, menu.mUIPanelCat, bag, shop })
			{
				var rt = (RectTransform)panel.transform;
				rt.anchorMin = Vector2.zero;
				rt.anchorMax = Vector2.one;
				rt.sizeDelta = Vector2.zero;
			}
		}

		/// <summary>A panel's filter tabs in its own tab order: tab i sends the panel `op filter` with `ft` filters[i].</summary>
		private static List<IFUISelectButton> Filters(Transform parent, params object[] filters)
			=> filters.Select((ft, i) => (IFUISelectButton)Add<IFUISelectButton>("Filter" + i, parent).UpdateParam("op", "filter").UpdateParam("ft", ft)).ToList();

		private static List<UIPanelShopDiamondItem> DiamondItems(Transform parent, IEnumerable<CD7ItemShop> rows)
			=> rows.Select(r => { var item = Add<UIPanelShopDiamondItem>("Diamond" + r.id, parent); item.mShopItemId = r.id; item.mButtonBuy = Button("Buy" + r.id, item.transform); return item; }).ToList();

		private static void Popups(GMainGame main, Transform canvas)
		{
			main.mUIPanelDemand = Add<UIPanelDemand>("UIPanelDemand", canvas, false);
			CatParts(Go("DemandCat", main.mUIPanelDemand.transform));
			main.mUIPanelDemand.mCatTouchedGameObject = Go("PettingHand", main.mUIPanelDemand.transform);
			main.mUIPanelCatLike = Add<UIPanelCatLike>("UIPanelCatLike", canvas, false);
			main.mUIPanelCatLike.mSpineCat = CatParts(Go("LikeCat", main.mUIPanelCatLike.transform));
			main.mUIPanelCatLike.mSpineCat.SaveCatPosition = false; // a preview: the room cat keeps its saved place
			main.mUIPanelCatLike.mUIPanelCatLike_Item = Enumerable.Range(0, 2).Select(i => Add<UIPanelCatLike_Item>("LikeItem" + i, main.mUIPanelCatLike.transform)).ToList();
			main.mUIPanelCatLike.mCatR1Sprites = Enumerable.Range(0, 6).Select(i => new Sprite { name = "r1_" + i }).ToList();
			main.mUIPanelCatLike.mIFProgressBar_Like = Add<IFProgressBar>("LikeProgress", main.mUIPanelCatLike.transform);
			main.mUIPanelCatLike.mIFUIButton_Upgrade = Button("BtnLikeUp", main.mUIPanelCatLike.transform);
			main.mUIPanelCatLike.mIFUIButton_PreCat = Button("BtnPreCat", main.mUIPanelCatLike.transform);
			main.mUIPanelCatLike.mIFUIButton_NextCat = Button("BtnNextCat", main.mUIPanelCatLike.transform);
			main.mUIPanelCatLike.mIFUIButton_NextAnimation = Button("BtnNextAni", main.mUIPanelCatLike.transform);
			main.mUIPanelCatLike.mIFUIButton_NextSlot = Button("BtnNextSlot", main.mUIPanelCatLike.transform);
			main.mUIPanelDailySign = Add<UIPanelDailySign>("UIPanelDailySign", canvas, false);
			main.mUIPanelDailySign.mSignItemList = Enumerable.Range(1, 7).Select(i => Add<UIPanelDailySignItem>("Day" + i, main.mUIPanelDailySign.transform)).ToList();
			main.mUIPanelDailySign.mButtonGetSignAward = Button("BtnGetSignAward", main.mUIPanelDailySign.transform);
			main.mUIPanelDailySign.mButtonGetSignAwardx2 = Button("BtnGetSignAwardx2", main.mUIPanelDailySign.transform);
			main.mUIPanelOffLine = Add<UIPanelOffLine>("UIPanelOffLine", canvas, false);
			main.mUIPanelOffLine.mButton_Get = Button("BtnGet", main.mUIPanelOffLine.transform);
			main.mUIPanelOffLine.mButton_Getx2 = Button("BtnGetx2", main.mUIPanelOffLine.transform);
			main.mUIPanelSetting = Add<UIPanelSetting>("UIPanelSetting", canvas, false);
			main.mUIPanelSetting.mBtnMusic = Button<IFUISelectButton>("BtnMusic", main.mUIPanelSetting.transform);
			main.mUIPanelSetting.mBtnSound = Button<IFUISelectButton>("BtnSound", main.mUIPanelSetting.transform);
			main.mUIPanelSetting.mBtnExchange = Button("BtnExchange", main.mUIPanelSetting.transform);
			main.mUIPanelGetNewCat = Add<UIPanelGetNewCat>("UIPanelGetNewCat", canvas, false);
			CatParts(Go("NewCat", main.mUIPanelGetNewCat.transform));
			main.mUIPanelGetNewCat.mCatLvSpriteList = Enumerable.Range(1, 5).Select(i => new Sprite { name = "r1_" + i }).ToList();
			main.mUIPanelAwardGetGift = Add<UIPanelAwardGetGift>("UIPanelAwardGetGift", canvas, false);
			main.mUIPanelAwardGetGift.mPGiftItem = sPrefabs["GiftItem"];
			main.mUIPanelAwardGetGift.mPGiftPreviewItem = sPrefabs["GiftPreview"];
			main.mUIPanelAwardGetGift.mButtonGetGiftItems = Button("BtnGetGiftItems", main.mUIPanelAwardGetGift.transform);
			Animated(main.mUIPanelAwardGetGift.gameObject, ("award_get_gift_in", 0.3f), ("award_get_gift_out", 0.3f), ("award_get_gift_out2", 0.3f), ("award_get_gift_standby", 1f), ("award_get_gift_standby2", 1f));
			main.mUIPanelAwardGet = Add<UIPanelAwardGet>("UIPanelAwardGet", canvas, false);
			main.mUIPanelAwardGet.mPGiftItem = sPrefabs["GiftItem"];
			main.mUIPanelAwardGet.mPGiftPreviewItem = sPrefabs["GiftPreview"];
			main.mUIPanelAwardGet.mButtonGetGiftItems = Button("BtnGetAwardItems", main.mUIPanelAwardGet.transform);
			Animated(main.mUIPanelAwardGet.gameObject, ("award_get_in", 0.3f), ("award_get_out", 0.3f), ("award_get_out2", 0.3f), ("award_get_standby", 1f), ("award_get_standby2", 1f));
			main.mUIPanelGetItem = Add<UIPanelGetItem>("UIPanelGetItem", canvas, false);
			main.mUIPanelGetItem.mItemIconPrefab = sPrefabs["ItemIcon"];
			main.mUIPanelGetItem.mUIButtonClose = Button("BtnGetItemClose", main.mUIPanelGetItem.transform);
			main.mUIPanelGetItem.mUIButtonGet2X = Button("BtnGetItemx2", main.mUIPanelGetItem.transform);
		}
	}
}
