// The scenes and prefabs of the game, written as short builders (the editor scenes are not here).
// Each builder creates the scene's root objects with the project's own components in the order their
// Awake/Start need; the slots a builder leaves empty are filled by the engine stand-in (an existing
// component of that type, else a new child named after the field). Art stays blank.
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
			animator.runtimeAnimatorController = new RuntimeAnimatorController(clips.Select(c => new AnimationClip { name = c.name, length = c.length }).ToArray());
			return animator;
		}

		private static Text Label(string name, Transform parent) => Add<Text>(name, parent);

		/// <summary>A cat as the room and the panels show it: Spine skeleton, animation, skin and walking.</summary>
		private static void CatParts(GameObject go)
		{
			go.AddComponent<SkeletonAnimation>();
			go.AddComponent<SpineCatSkin>();
			go.AddComponent<SpineCatMoveController>();
			go.AddComponent<SpineCatAnimationController>();
			go.AddComponent<SpineCat>();
		}

		private static void List<TList>(Transform parent, string name, string rowPrefab, Action<TList> setup = null) where TList : Component
		{
			var go = Go(name, parent);
			var content = Go("Content", go.transform);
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
			Prefab("CatMenu", go => { go.AddComponent<CatTouchedMenu>(); });
			Prefab("Cat", go =>
			{
				CatParts(go);
				go.AddComponent<Collider2D>().size = new Vector2(1.5f, 1.5f);
				go.AddComponent<CatTouched>().mPrefab_CatDetails = sPrefabs["CatMenu"];
				go.AddComponent<SortObject>().mObjectType = ObjectType.Mesh;
			});
			Prefab("DemandPopup", typeof(UICatDemandPopup));
			Prefab("TipGold", typeof(TipCoin));
			Prefab("TipDiamond", typeof(TipDiamond));
			Prefab("TipItem", typeof(TipItem));
			Prefab("TipMessage", go => { go.AddComponent<TMPro.TextMeshProUGUI>(); go.AddComponent<DMessage>(); });
			Prefab("UpgradeEffect", typeof(UICatItemUpgrade));
			Prefab("CoinTip", typeof(UIGoldTip));
			Prefab("Effect");
			Prefab("GiftItem", typeof(UIPanelAwardGetGift_ItemAni));
			Prefab("GiftPreview", typeof(UIPanelAwardGetGift_ItemPreview));
			Prefab("ItemIcon", typeof(UIPanelGetItemIcon));
			Prefab("ShopItem", typeof(UIShopItem));
			Prefab("TaskItem", typeof(UIPanelTaskItem));
			Prefab("CatRow", go => go.AddComponent<UICatItem>().mUpgradeEffect = sPrefabs["UpgradeEffect"]);
			Prefab("FurnitureRow", go => go.AddComponent<UIFurnitureItem>().mUpgradeEffect = sPrefabs["UpgradeEffect"]);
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
						new FurnitureObjectAttr { lv = 0, obj = Go("Lv0", go.transform) },
						new FurnitureObjectAttr { lv = 1, obj = Go("Lv1", go.transform) },
					};
					go.AddComponent<PolyNavObstacle>();
					go.AddComponent<SortObject>();
				});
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
			var nav = Add<PolyNav2D>("PolyNav2D", world.transform);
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
			Button<BtnFurniture>("BtnFurniture", canvas);
			Button<BtnCat>("BtnCat", canvas);
			Button<BtnBag>("BtnBag", canvas);
			Button<BtnShop>("BtnShop", canvas);
			main.mUIGold = Add<UIGold>("UIGold", canvas);
			main.mUIGold.coinObject = sPrefabs["CoinTip"];
			var diamond = Add<UIDiamond>("UIDiamond", canvas);
			main.mButtonDiamond = Button("BtnDiamond", diamond.transform);
			Add<UIComfort>("UIComfort", canvas);

			var fold = Add<MenuFoldRight>("MenuFoldRight", canvas);
			fold.mMenuTrans = Go("MenuTrans", fold.transform);
			fold.mMenuBtnFold = Button("BtnFold", fold.transform);
			fold.mMenuBtnDailySign = Button("BtnDailySign", fold.mMenuTrans.transform, "Menu_DailySign");
			fold.mMenuBtnSetting = Button("BtnSetting", fold.mMenuTrans.transform, "Menu_Setting");

			BottomMenu(main, canvas);
			Popups(main, canvas);

			var tips = Add<GetItemTipHelper>("GetItemTipHelper", canvas);
			tips.mTipGold = sPrefabs["TipGold"];
			tips.mTipDiamond = sPrefabs["TipDiamond"];
			tips.mTipItem = sPrefabs["TipItem"];
			Add<MessageTipHelper>("MessageTipHelper", canvas).mTipMessage = sPrefabs["TipMessage"];
			var guide = Add<GuideHelper>("GuideHelper", canvas);
			guide.gameObject.AddComponent<GuideLv1>();
			var tasks = Add<TaskHelper>("TaskHelper", canvas);
			tasks.mPTaskFloat = Add<PTaskFloat>("PTaskFloat", tasks.transform);
			tasks.mPTaskFloatBtn = Button<PTaskFloatBtn>("PTaskFloatBtn", tasks.transform);
			tasks.mUIPanelTask = Add<UIPanelTask>("UIPanelTask", canvas, false);
			var daily = Add<UIPanelTaskDaily>("UIPanelTaskDaily", tasks.mUIPanelTask.transform);
			daily.mTaskPrefab = sPrefabs["TaskItem"];
			var mainTasks = Add<UIPanelTaskMain>("UIPanelTaskMain", tasks.mUIPanelTask.transform);
			mainTasks.mTaskPrefab = sPrefabs["TaskItem"];
			Add<VideoAd>("VideoAd", canvas).mIFUIButton = Button<FreeVideoBtn>("FreeVideoBtn", canvas);
		}

		private static void BottomMenu(GMainGame main, Transform canvas)
		{
			var menu = Add<MenuButton>("MenuButton", canvas);
			main.mMenuButton = menu;
			menu.mMenuBottomAnimation = Add<MenuBottomAnimation>("MenuBottomAnimation", menu.transform);
			menu.mMenuBottomAnimation.mAnimator = Animated(menu.mMenuBottomAnimation.gameObject, ("Bottom_in", 0.3f), ("Bottom_out", 0.3f));
			menu.mBtnFurniture = Add<IFUISelectButton>("TabFurniture", menu.transform);
			menu.mBtnCat = Add<IFUISelectButton>("TabCat", menu.transform);
			menu.mBtnBag = Add<IFUISelectButton>("TabBag", menu.transform);
			menu.mBtnShop = Add<IFUISelectButton>("TabShop", menu.transform);
			menu.mUISkillBuff = Add<UISkillBuff>("UISkillBuff", canvas);
			menu.mUISkillBuff.mUISkillBuffItemList = new List<UISkillBuffItem>();
			for (int i = 0; i < 3; i++) menu.mUISkillBuff.mUISkillBuffItemList.Add(Add<UISkillBuffItem>("SkillBuff" + i, menu.mUISkillBuff.transform));

			menu.mUIPanelFurniture = Add<UIPanelFurniture>("UIPanelFurniture", menu.transform, false);
			List<UIFurnitureScrollList>(menu.mUIPanelFurniture.transform, "FurnitureList", "FurnitureRow", l => menu.mUIPanelFurniture.mScrollView = l);

			menu.mUIPanelCat = Add<UIPanelCat>("UIPanelCat", menu.transform, false);
			List<UICatScrollList>(menu.mUIPanelCat.transform, "CatList", "CatRow", l => menu.mUIPanelCat.mScrollView = l);
			menu.mUIPanelCat.mIFUISelectButton_Filter = Filters(menu.mUIPanelCat.transform, 6);

			var bag = menu.mUIPanelBag = Add<UIPanelBag>("UIPanelBag", menu.transform, false);
			bag.mIFUISelectButton_Filter = Filters(bag.transform, 3);
			bag.mUIPanelBagSkill = Add<UIPanelBagSkill>("UIPanelBagSkill", bag.transform);
			List<UIPanelBagSkillVList>(bag.mUIPanelBagSkill.transform, "SkillList", "BagSkillRow", l => bag.mUIPanelBagSkill.mUIPanelBagSkillVList = l);
			bag.mUIPanelBagGift = Add<UIPanelBagGift>("UIPanelBagGift", bag.transform);
			List<UIPanelBagGiftVList>(bag.mUIPanelBagGift.transform, "GiftList", "BagGiftRow", l => bag.mUIPanelBagGift.mUIPanelBagGiftVList = l);
			bag.mUIPanelBagItem = Add<UIPanelBagItem>("UIPanelBagItem", bag.transform);
			List<UIPanelBagItemVList>(bag.mUIPanelBagItem.transform, "ItemList", "BagItemRow", l => bag.mUIPanelBagItem.mUIPanelBagItemVList = l);

			var shop = menu.mUIPanelShop = Add<UIPanelShop>("UIPanelShop", menu.transform, false);
			shop.mIFUISelectButton_Filter = Filters(shop.transform, 2);
			shop.mUIPanelShopGift = Add<UIPanelShopGift>("UIPanelShopGift", shop.transform);
			List<UIPanelShopGiftVList>(shop.mUIPanelShopGift.transform, "ShopGiftList", "ShopGiftRow");
			var rows = JsonDataHelper<CD7ItemShop>.LoadJsonResources("data/CD7ItemShop").data;
			shop.mUIPanelShopDiamond = Add<UIPanelShopDiamond>("UIPanelShopDiamond", shop.transform);
			shop.mUIPanelShopDiamond.mDiamondItemList = DiamondItems(shop.mUIPanelShopDiamond.transform, rows.Where(r => r.r2 == 4));
			shop.mUIPanelShopDiamondVideo = Add<UIPanelShopDiamondVideo>("UIPanelShopDiamondVideo", shop.transform);
			shop.mUIPanelShopDiamondVideo.mDiamondItemList = DiamondItems(shop.mUIPanelShopDiamondVideo.transform, rows.Where(r => r.r2 == 4));
			foreach (var r in rows.Where(r => r.r7 > 0)) Add<UIPanelShopDiamondItemVideo>("DiamondVideo" + r.id, shop.mUIPanelShopDiamondVideo.transform).mShopItemId = r.id;
		}

		private static List<IFUISelectButton> Filters(Transform parent, int count)
			=> Enumerable.Range(0, count).Select(i => Add<IFUISelectButton>("Filter" + i, parent)).ToList();

		private static List<UIPanelShopDiamondItem> DiamondItems(Transform parent, IEnumerable<CD7ItemShop> rows)
			=> rows.Select(r => { var item = Add<UIPanelShopDiamondItem>("Diamond" + r.id, parent); item.mShopItemId = r.id; return item; }).ToList();

		private static void Popups(GMainGame main, Transform canvas)
		{
			main.mUIPanelDemand = Add<UIPanelDemand>("UIPanelDemand", canvas, false);
			CatParts(main.mUIPanelDemand.mCatTouchedGameObject = Go("DemandCat", main.mUIPanelDemand.transform));
			main.mUIPanelCatLike = Add<UIPanelCatLike>("UIPanelCatLike", canvas, false);
			CatParts(Go("LikeCat", main.mUIPanelCatLike.transform));
			main.mUIPanelCatLike.mUIPanelCatLike_Item = Enumerable.Range(0, 2).Select(i => Add<UIPanelCatLike_Item>("LikeItem" + i, main.mUIPanelCatLike.transform)).ToList();
			main.mUIPanelDailySign = Add<UIPanelDailySign>("UIPanelDailySign", canvas, false);
			main.mUIPanelDailySign.mSignItemList = Enumerable.Range(1, 7).Select(i => Add<UIPanelDailySignItem>("Day" + i, main.mUIPanelDailySign.transform)).ToList();
			main.mUIPanelOffLine = Add<UIPanelOffLine>("UIPanelOffLine", canvas, false);
			main.mUIPanelSetting = Add<UIPanelSetting>("UIPanelSetting", canvas, false);
			main.mUIPanelGetNewCat = Add<UIPanelGetNewCat>("UIPanelGetNewCat", canvas, false);
			CatParts(Go("NewCat", main.mUIPanelGetNewCat.transform));
			main.mUIPanelAwardGetGift = Add<UIPanelAwardGetGift>("UIPanelAwardGetGift", canvas, false);
			main.mUIPanelAwardGetGift.mPGiftItem = sPrefabs["GiftItem"];
			main.mUIPanelAwardGetGift.mPGiftPreviewItem = sPrefabs["GiftPreview"];
			main.mUIPanelAwardGet = Add<UIPanelAwardGet>("UIPanelAwardGet", canvas, false);
			main.mUIPanelAwardGet.mPGiftItem = sPrefabs["GiftItem"];
			main.mUIPanelAwardGet.mPGiftPreviewItem = sPrefabs["GiftPreview"];
			main.mUIPanelGetItem = Add<UIPanelGetItem>("UIPanelGetItem", canvas, false);
			main.mUIPanelGetItem.mItemIconPrefab = sPrefabs["ItemIcon"];
		}
	}
}
