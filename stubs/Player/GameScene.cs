// Part of the player, the stand-in for the Unity player/host: the Game scene and the prefabs its scripts instantiate.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using aldaTix.Animation;
using aldaTix.UI;
using Shephy;
using Zalletix.Game;
using Zalletix.Setting;

namespace Player
{
	public static class GameScene
	{
		public static void Register()
		{
			Engine.RegisterScene("Game", BuildGame);
		}

		// An animation the scripts wait for: one clip of 1 s sending setStart at 0 and setEnd at its end to IntAnimeEvent/Minimum.
		static void Anime<T>(GameObject go) where T : MonoBehaviour
		{
			var animator = go.AddComponent<Animator>();
			animator.AddClip("play", 1f, Build.Ev(0f, "setStart"), Build.Ev(1f, "setEnd"));
			Build.Set(go.AddComponent<T>(), "_animator", animator);
		}

		// A BasicDialog whose texts and buttons are named after it (Dialog_one_text0, Dialog_one_ok); show() wires the buttons to the events.
		static BasicDialog Dialog(string name, Transform canvas, int texts, params string[] buttons) =>
			Build.Dialog(name, canvas, Enumerable.Range(0, texts).Select(i => name + "_text" + i).ToArray(), buttons.Select(b => name + "_" + b).ToArray());

		static SelectCard Card(string name, Transform parent, int index, bool hand, MakeISelector mi)
		{
			var go = Build.Object(name, parent);
			var sc = go.AddComponent<SelectCard>();
			sc._index = index;
			sc._makeISelector = mi;
			sc._image_card = go.AddComponent<Image>();
			Build.Set(sc, "isHandCard", hand);
			Build.Set(sc, "_go_canSelect", Build.Image(name + "_canSelect", go.transform, "can_select").gameObject);
			Build.Set(sc, "_go_canSelected", Build.Image(name + "_selected", go.transform, "selected").gameObject);
			Build.Set(sc, "_go_selected", Build.Image(name + "_chosen", go.transform, "chosen").gameObject);
			if (!hand) return sc;
			Build.Set(sc, "_go_yajirusi", Build.Image(name + "_slideUp", go.transform, "arrow_up", false).gameObject);
			Build.Set(sc, "_go_yajirusi_re", Build.Image(name + "_slideDown", go.transform, "arrow_down", false).gameObject);
			Build.Set(sc, "_go_allpurposesheepSelected", Build.Image(name + "_allPurpose", go.transform, "all_purpose_selected", false).gameObject);
			Build.Set(sc, "_go_select1", Build.Image(name + "_good", go.transform, "select_good", false).gameObject);
			Build.Set(sc, "_go_select2", Build.Image(name + "_bad", go.transform, "select_bad", false).gameObject);
			for (int i = 0; i < 2; i++) {
				var slide = Build.Object(name + (i == 0 ? "_slide" : "_slideRe"), go.transform, false);
				slide.AddComponent<Animator>().AddClip("slide", 0.5f, Build.Ev(0.5f, "EndAnimation"));
				Build.Set(slide.AddComponent<EventCardAnimation>(), "selectcard", sc);
				var img = Build.Image(name + (i == 0 ? "_slideCard" : "_slideReCard"), slide.transform);
				Build.Set(sc, i == 0 ? "_go_slide" : "_go_slide_re", slide);
				if (i == 0) sc._image_slide = img; else sc._image_slide_re = img;
			}
			return sc;
		}

		static void BuildGame()
		{
			var camera = new GameObject("Main Camera").AddComponent<Camera>();
			var canvas = Build.Canvas();
			var c = canvas.transform;
			var noTap = Build.Image("Image_noTap", c, "no_tap");
			var cardSelectOn = Build.Object("CardSelectOn", c, false);
			Build.Image("Image", cardSelectOn.transform, "card_select_on");
			Build.Image("Image_realization", cardSelectOn.transform, "card_select_realization", false);
			var longTap = Build.Image("LongTap", c, "long_tap", false).gameObject;
			var backChallenge = Build.Image("Back_challenge", c, "back_challenge", false).gameObject;
			var backPostLoves = Build.Image("Back_postloves", c, "back_postloves", false).gameObject;
			var turnLabel = Build.Text("Turn_label", c, "Turn");
			var turn = Build.Text("Turn", c);

			var mi = Build.Object<MakeISelector>("SP_MakeISelector", c);
			var dm = Build.Object<DrawManager>("SP_DrawManager", c);
			var em = Build.Object<EffectManager>("SP_EffectManager", c);
			var voice = Build.Object<Voice>("SP_Voice", c);

			// field: 7 sheep slots; FieldCardController moves a sheep by long press, the Button selects it
			var fieldGo = Build.Object("FieldSheep", c);
			var fieldMove = Build.Object("FieldSheepMove", c, false);
			Build.Image("Image_card", fieldMove.transform);
			var field = new SelectCard[7];
			var fieldButtons = new Button[7];
			for (int i = 0; i < 7; i++) {
				var sc = field[i] = Card("Field" + i, fieldGo.transform, i, false, mi);
				fieldButtons[i] = sc.gameObject.AddComponent<Button>();
				fieldButtons[i].onClick.AddListener(sc.OnClick);
				var fc = sc.gameObject.AddComponent<FieldCardController>();
				Build.Set(fc, "_canvas", canvas);
				Build.Set(fc, "_camera", camera);
				Build.Set(fc, "_sp_selectcard", sc);
				Build.Set(fc, "_go_FieldSheepMove", fieldMove);
				Build.Set(fc, "_go_moveSelected", sc.transform.Find("Field" + i + "_selected").gameObject);	// the card's select mark: the drop resets it (cancelMoveSelectedByField)
				Build.Set(fc, "_go_theOne", Build.Image("Field" + i + "_theOne", sc.transform, "the_one", false).gameObject);
				sc.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 168);
			}
			Build.Set(fieldGo.AddComponent<FieldCardDrugChecker>(), "_array_button_card", fieldButtons);

			// hand: 5 cards; HandCardController selects on pointer down and plays on a flick
			var handGo = Build.Object("HandCard", c);
			var infoGo = Build.Object("DialogHandCardInfo", c, false);
			var hand = new SelectCard[5];
			var handButtons = new Button[5];
			for (int i = 0; i < 5; i++) {
				var sc = hand[i] = Card("Hand" + i, handGo.transform, i, true, mi);
				handButtons[i] = sc.gameObject.AddComponent<Button>();
				var hc = sc.gameObject.AddComponent<HandCardController>();
				Build.Set(hc, "_sp_selectcard", sc);
				Build.Set(hc, "_go_iDialogEventCard", infoGo);
			}
			Build.Set(handGo.AddComponent<HandCardChecker>(), "_array_button_card", handButtons);

			// Understanding: the hand as a scroll list of copies of one card
			var scrollGo = Build.Object("HandCardScrollView", c);
			var insert = Build.Object("HandScroll_content", scrollGo.transform);
			var baseCard = Card("HandScroll_card", scrollGo.transform, 0, true, mi);
			Build.Set(baseCard.gameObject.AddComponent<HandCardController>(), "_sp_selectcard", baseCard);
			var scroll = scrollGo.AddComponent<HandCardScrollView>();
			Build.Set(scroll, "_baseData", baseCard);
			Build.Set(scroll, "_trans_insert", insert.transform);

			// the 7 sheep mountains (ranks 1..1000) with their top card and the backs under it
			var crumbleGo = Build.Object("SP_CrumbleDeck", c);
			var mountains = new DrawSheepMountain[7];
			var deckTop = new Image[7];
			for (int i = 0; i < 7; i++) {
				var m = Build.Object("Mountain" + i, crumbleGo.transform);
				var backs = new Image[6];
				for (int j = 0; j < 6; j++) backs[j] = Build.Image("Mountain" + i + "_back" + j, m.transform, null, false);
				deckTop[i] = Build.Image("Mountain" + i + "_card", m.transform, null, false);
				deckTop[i].rectTransform.sizeDelta = new Vector2(60, 84);
				m.AddComponent<GridLayoutGroup>().cellSize = new Vector2(60, 84);
				mountains[i] = m.AddComponent<DrawSheepMountain>();
				Build.Set(mountains[i], "_image_sheepCardBack", backs);
				Build.Set(mountains[i], "_group", (CardSheep.Group)i);
				Build.Set(mountains[i], "_image_sheepCard", deckTop[i]);
				Build.Set(mountains[i], "_gridLayoutGroup", m.GetComponent<GridLayoutGroup>());
			}
			var deckBack = new Image[5];
			for (int i = 0; i < 5; i++) deckBack[i] = Build.Image("Deck_back" + i, crumbleGo.transform);
			var deckCount = Build.Text("Deck", crumbleGo.transform);
			var enemy = Build.Image("EnemySheep", crumbleGo.transform, "enemy_sheep");
			var enemyTurn = Build.Image("EnemySheepTurn", crumbleGo.transform, "enemy_sheep_turn").gameObject;
			Anime<Minimum>(enemyTurn);
			var crumble = crumbleGo.AddComponent<CrumbleDeck>();
			Build.Set(crumble, "_image_back", deckBack);
			Build.Set(crumble, "_drawSheepMountain", mountains);
			Build.Set(crumble, "_image_enemySheepCard", enemy);
			Build.Set(crumble, "_text_deckCount", deckCount);
			Build.Set(crumble, "_go_enemySheepCard", enemyTurn);

			Build.Set(dm, "_sheepCardField", field);
			Build.Set(dm, "_eventCard", hand);
			Build.Set(dm, "_handCardScrollView", scroll);
			dm._sheepCardDeck = deckTop;

			// drawing a card: one animation prefab per hand slot
			var drawPos = Build.Object("DrawPosition", c);
			var handAnime = Build.Object<HandCardAnime>("SP_HandCardAnime", c);
			var animes = new GameObject[5];
			for (int i = 0; i < 5; i++) {
				string n = "HandCardAnime" + i;
				animes[i] = Engine.Prefab(() => {
					var go = Build.Object(n, null);
					var ei = go.AddComponent<EffectImage>();
					ei.image_card = Build.Image(n + "_card", go.transform);
					ei.image_card2 = Build.Image(n + "_card2", go.transform);
					Anime<IntAnimeEvent>(go);
					return go;
				});
			}
			Build.Set(handAnime, "_go_handCardAnime", animes);
			Build.Set(handAnime, "_trans_drawPosition", drawPos.transform);
			Build.Set(handAnime, "_drawManager", dm);

			// menu bar: trash and exclusion lists, field info switch, menu
			var trash = Build.Button("Trash", c, null);
			var exclusion = Build.Button("Exclusion", c, null);

			// effects: EffectManager indexes these slots (7 and 9 are unused)
			string[] effects = { "Effect_addSheep", "Effect_plague", "Effect_lightning", "Effect_fallingRock", "Effect_storm", "Effect_wolves", "Effect_meteor", null,
				"Effect_shephion", null, "Effect_inspiration", "Effect_sheepDog", "Effect_crowding", "Effect_fillTheEarth", "Effect_dominion", "Effect_goldenHooves" };
			var effectPrefabs = new GameObject[effects.Length];
			for (int i = 0; i < effects.Length; i++) {
				string n = effects[i];
				if (n != null) effectPrefabs[i] = Engine.Prefab(() => { var go = Build.Image(n, null, n).gameObject; Anime<Minimum>(go); return go; });
			}
			var sheepMove = new GameObject[7];
			for (int i = 0; i < 7; i++) {
				sheepMove[i] = Build.Image("SheepMove" + i, c).gameObject;
				sheepMove[i].GetComponent<Image>().enabled = false;
			}
			var eventMove = Build.Image("EventCardMove", c);
			eventMove.enabled = false;
			Build.Set(em, "_go_effect", effectPrefabs);
			Build.Set(em, "_trans_field", field.Select(f => f.transform).ToArray());
			Build.Set(em, "_trans_handCard", hand.Select(h => h.transform).ToArray());
			Build.Set(em, "_canvas", canvas);
			Build.Set(em, "_drawManager", dm);
			Build.Set(em, "_crumbleDeck", crumble);
			Build.Set(em, "_image_handCard", Build.Image("EffectHandCard", c));
			Build.Set(em, "_go_fieldSheepMove", sheepMove);
			Build.Set(em, "_go_eventCardMove", eventMove.gameObject);
			Build.Set(em, "_trans_exclusion", exclusion.transform);
			Build.Set(em, "_trans_dustbox", trash.transform);
			Build.Set(em, "_eventScale", 0.5f);

			// dialogs the card selection shows
			var cardSelect = Dialog("Dialog_cardSelect", c, 1);
			var allPurpose = Dialog("Dialog_allPurpose", c, 1);
			var one = Dialog("Dialog_one", c, 2, "ok");
			var confirm = Dialog("Dialog_confirm", c, 2, "yes", "no");
			var evCancel = Build.Image("EvCancel", c, "ev_cancel", false).gameObject;

			// the deck / trash / sheep picker (DialogDeckScroll is itself a BasicDialog)
			var cardInfo = Dialog("Dialog_cardInfo", c, 2, "ok", "close");
			var cardInfoImage = Build.Image("CardInfo_card", cardInfo.transform.Find("GO_switch"));
			var cardInfoIcon = Build.Image("CardInfo_icon", cardInfo.transform.Find("GO_switch"));
			var deckDialog = Dialog("DialogDeckScroll", c, 2, "ok", "no");
			var dsw = deckDialog.transform.Find("GO_switch");
			var deckScroll = deckDialog.gameObject.AddComponent<DialogDeckScroll>();
			var scrollRect = Build.Object<ScrollRect>("DeckScroll_view", dsw);
			var content = Build.Object("DeckScroll_content", scrollRect.transform);
			scrollRect.content = content.GetComponent<RectTransform>();
			var item = Build.Object("DeckItem", dsw);
			var itemScroll = item.AddComponent<ItemDeckScroll>();
			itemScroll.image_card = item.AddComponent<Image>();
			Build.Set(itemScroll, "_ddScroll", deckScroll);
			Build.Button("Button", item.transform, itemScroll.OnClick);
			Build.Set(deckScroll, "_trans_insert", content.transform);
			Build.Set(deckScroll, "_go_swtich", dsw.gameObject);
			Build.Set(deckScroll, "_go_handCardDialog", cardInfo.gameObject);
			Build.Set(deckScroll, "_itemDeckScroll", itemScroll);
			Build.Set(deckScroll, "_image_handCardDialog", cardInfoImage);
			Build.Set(deckScroll, "_image_title_deco", Build.Image("DeckScroll_deco", dsw, "title_deco"));
			Build.Set(deckScroll, "_image_cardIcon", cardInfoIcon);
			Build.Set(deckScroll, "_button_dialogOK", dsw.Find("DialogDeckScroll_ok").GetComponent<Button>());
			dsw.Find("DialogDeckScroll_ok").gameObject.SetActive(false);	// the scripts only press it from code, when an item is picked
			Build.Set(deckScroll, "_button_dialogNO", dsw.Find("DialogDeckScroll_no").GetComponent<Button>());
			Build.Set(deckScroll, "_rt_content", content.GetComponent<RectTransform>());
			Build.Set(deckScroll, "_sprite_iconPlus", Resources.Load<Sprite>("icon_plus"));
			Build.Set(deckScroll, "_sprite_iconMinus", Resources.Load<Sprite>("icon_minus"));
			Build.Set(deckScroll, "_image_left", Build.Image("DeckScroll_left", dsw));
			Build.Set(deckScroll, "_image_right", Build.Image("DeckScroll_right", dsw));
			Build.Set(deckScroll, "_scrollRect", scrollRect);

			// long press on a hand card: the card's details
			var info = infoGo.AddComponent<DialogHandCardInfo>();
			var infoCard = Build.Image("HandCardInfo_card", infoGo.transform);
			var infoIcon = Build.Image("HandCardInfo_icon", infoGo.transform);
			var infoText = Build.Text("HandCardInfo_text", infoGo.transform);
			Build.Text("Text_content2", infoGo.transform);
			Build.Button("HandCardInfo_close", infoGo.transform, info.OnClick_close);
			Build.Set(info, "_makeISelector", mi);

			Build.Set(mi, "_drawManager", dm);
			Build.Set(mi, "_dialogDeckScroll", deckScroll);
			Build.Set(mi, "_go_iDialogEventCard", infoGo);
			Build.Set(mi, "_go_iDialogCardSelect", cardSelect.gameObject);
			Build.Set(mi, "_go_iDialogTest", allPurpose.gameObject);
			Build.Set(mi, "_go_iDialogOne", one.gameObject);
			Build.Set(mi, "_go_iDialog", confirm.gameObject);
			Build.Set(mi, "_image_eventCard", infoCard);
			Build.Set(mi, "_image_cardIcon", infoIcon);
			Build.Set(mi, "_text_eventText", infoText);
			Build.Set(mi, "_sprite_iconPlus", Resources.Load<Sprite>("icon_plus"));
			Build.Set(mi, "_sprite_iconMinus", Resources.Load<Sprite>("icon_minus"));
			Build.Set(mi, "_effectManager", em);
			Build.Set(mi, "_voice", voice);
			Build.Set(mi, "_go_noTap", noTap.gameObject);
			Build.Set(mi, "_col_field", new Color(0.6f, 0.9f, 0.6f, 1f));
			Build.Set(mi, "_col_handcard", new Color(0.6f, 0.7f, 1f, 1f));
			Build.Set(mi, "_col_allpurposesheep", new Color(1f, 0.9f, 0.5f, 1f));
			Build.Set(mi, "_card_select_on", cardSelectOn);
			mi._go_evcancel = evCancel;

			// field info switch (shows the deck count)
			var fieldInfo = Build.Object<FieldInfo>("SP_FieldInfo", c);
			var fieldInfoButton = Build.Button("FieldInfo", c, fieldInfo.OnClick);
			Build.Set(fieldInfo, "_go_switch", Build.Image("FieldInfo_switch", c, "field_info_switch").gameObject);
			Build.Set(fieldInfo, "_go_smallWindow", Build.Image("FieldInfo_window", c, "field_info_window").gameObject);
			Build.Set(fieldInfo, "_go_deckcount", deckCount.gameObject);
			Build.Set(fieldInfo, "_button", fieldInfoButton.GetComponent<Image>());

			// in-game menu
			var setting = Engine.Prefab(SettingOverlay);
			var howTo = Engine.Prefab(HowToOverlay);
			var rule = Dialog("Dialog_rule", c, 3, "close");
			var menuGo = Build.Object("DialogMenu", c);
			var menu = menuGo.AddComponent<DialogMenu>();
			var retryUpgrade = Build.Button("Menu_retryUpgrade", menuGo.transform, menu.click_upgrade).gameObject;
			retryUpgrade.SetActive(false);	// shown by OnClick_reStart only
			var lang = menuGo.AddComponent<ChangeLanguage>();
			LanguageImages(lang, "Menu_title", menuGo.transform);
			Build.Button("Menu_close", menuGo.transform, menu.OnClick_close);
			Build.Button("Menu_setting", menuGo.transform, menu.OnClick_setting);
			Build.Button("Menu_howTo", menuGo.transform, menu.OnClick_howTo);
			Build.Button("Menu_gameEnd", menuGo.transform, menu.OnClick_gameEnd);
			var ruleButton = Build.Button("Menu_rule", menuGo.transform, menu.OnClick_rule);
			var restart = Build.Button("Menu_restart", menuGo.transform, menu.OnClick_reStart);
			var change = menuGo.AddComponent<elteRo.Scene.DirectChangeScene>();
			Build.Set(menu, "_canvas", canvas);
			Build.Set(menu, "_iDialog", confirm.gameObject);
			Build.Set(menu, "_go_setting", setting);
			Build.Set(menu, "_go_howTo", howTo);
			Build.Set(menu, "_go_dialogRule", rule.gameObject);
			Build.Set(menu, "_go_retryUpgrade", retryUpgrade);
			Build.Set(menu, "_directChangeScene", change);
			Build.Set(menu, "_go_iSetting", new[] { mi.gameObject, em.gameObject, crumbleGo });
			Build.Set(menu, "_button_rule", ruleButton);
			Build.Set(menu, "_button_restart", restart);
			Build.Set(menu, "changelanguage", lang);
			Build.Set(menu, "_makeISelector", mi);

			var gameMenu = Build.Object<GameMenu>("SP_GameMenu", c);
			trash.onClick.AddListener(gameMenu.OnClick_Trash);
			exclusion.onClick.AddListener(gameMenu.OnClick_Exclusion);
			Build.Button("Menu", c, gameMenu.OnClick_dialogMenu);
			Build.Set(gameMenu, "_dialogDeckScroll", deckScroll);
			Build.Set(gameMenu, "_go_dialogMenu", menuGo);
			Build.Set(gameMenu, "_go_checkActive_mi", evCancel);
			Build.Set(gameMenu, "_sp_mi", mi);

			// result
			var result = ResultDialog(c);

			var gc = Build.Object<GameController>("SP_GameController", c);
			Build.Set(gc, "_go_handCard", handGo);
			Build.Set(gc, "_go_fieldSheep", fieldGo);
			Build.Set(gc, "_text_turn", turn);
			Build.Set(gc, "_text_turnLabel", turnLabel);
			Build.Set(gc, "_crumbleDeck", crumble);
			Build.Set(gc, "_handCardScrollView", scroll);
			Build.Set(gc, "_handCardAnime", handAnime);
			Build.Set(gc, "_drawManager", dm);
			Build.Set(gc, "_dialogResult", result);
			Build.Set(gc, "_image_noTap", noTap);
			Build.Set(gc, "_prefabNavigation", Engine.Prefab(() => NavigationPrefab(howTo)));
			Build.Set(gc, "_canvas", canvas);
			Build.Set(gc, "_go_paper", Engine.Prefab(() => Build.Image("Paper", null, "paper").gameObject));
			Build.Set(gc, "_back_challenge_image", backChallenge);
			Build.Set(gc, "_back_postloves_image", backPostLoves);
			Build.Set(gc, "_card_select_on", cardSelectOn);
			Build.Set(gc, "_long_Tap", longTap);
			Build.Set(menu, "_gamecontroller", gc);

			// tap outside: cancels a chosen card, closes the card details, skips the draw animation
			var outside = Build.Object<OutDisplay>("Outside", c);
			Build.Button("Button_outside", outside.transform, outside.OnClick);
			Build.Set(outside, "_go_checkActive_mi", evCancel);
			Build.Set(outside, "_go_checkActive_gc", noTap.gameObject);
			Build.Set(outside, "_go_checkActive_hi", infoGo);
			Build.Set(outside, "_sp_mi", mi);
			Build.Set(outside, "_sp_gc", gc);
			Build.Set(outside, "_sp_hi", info);
			Build.Set(outside, "_sp_em", em);
			canvas.gameObject.SetActive(true);
		}

		static void LanguageImages(ChangeLanguage lang, string name, Transform parent)
		{
			string[] keys = { "Jp", "En", "Kr", "Cn" };
			foreach (var k in keys) Build.Set(lang, k, new[] { Build.Image(name + "_" + k.ToLower(), parent, name.ToLower() + "_" + k.ToLower()).gameObject });
		}

		static DialogResult ResultDialog(Transform c)
		{
			var root = Build.Object("DialogResult", c);
			var r = root.AddComponent<DialogResult>();
			var t = root.transform;
			GameObject Group(string n) => Build.Object(n, t);
			var basic = Group("Result_basic");
			var challenge = Group("Result_challenge");
			var lose = Group("Result_lose");
			var postLoves = Group("Result_postLoves");
			var practice = Group("Result_practice");
			Build.Set(r, "_go_basic", basic);
			Build.Set(r, "_go_challenge", challenge);
			Build.Set(r, "_go_lose", lose);
			Build.Set(r, "_go_postLoves", postLoves);
			Build.Set(r, "_go_practice", practice);
			Build.Set(r, "_go_resultEffect", Build.Image("Result_effect", t, "result_effect").gameObject);
			void Texts(GameObject g, string prefix, params string[] fields)
			{
				foreach (var f in fields) Build.Set(r, "_text_" + prefix + f, Build.Text(g.name + "_" + f, g.transform, f == "BestRecord" ? "New record!" : ""));
			}
			Texts(basic, "basic", "Time", "CardCount", "BestRecord", "LiveSheepCount", "DeadSheepCount");
			Texts(challenge, "challenge", "Time", "Score", "BestRecord", "LiveSheepCount", "DeadSheepCount");
			Texts(lose, "lose", "Comment", "DeadSheepCount");
			Texts(postLoves, "postLoves", "Title", "Time", "LiveSheepCount", "DeadSheepCount", "Lose", "BestRecord");
			Texts(practice, "practice", "Time", "CardCount", "LiveSheepCount", "DeadSheepCount");
			Build.Set(r, "_image_postLovesThumbnail", Build.Image("Result_postLoves_thumbnail", postLoves.transform));
			Build.Set(r, "_image_result", Build.Image("Result_image", t, "result_win"));
			Build.Set(r, "_image_postLovesCheck", Build.Image("Result_postLoves_check", postLoves.transform, "check"));
			Build.Set(r, "_go_postLovesLoseNoDispText", new[] { postLoves.transform.Find("Result_postLoves_Time").gameObject });
			Build.Set(r, "_button_postLoves", Build.Button("Result_postLovesButton", t, r.OnClick_postLoves));
			Build.Set(r, "_directChangeScene", root.AddComponent<elteRo.Scene.DirectChangeScene>());
			Build.Set(r, "_sprite_lose", Resources.Load<Sprite>("result_lose"));
			Build.Set(r, "_button_yes", Build.Button("Result_retry", t, r.OnClick_retry));
			Build.Button("Result_stop", t, r.OnClick_stop);
			Build.Set(r, "_go_color_win", Build.Image("Result_colorWin", t).gameObject);
			Build.Set(r, "_go_color_lose", Build.Image("Result_colorLose", t).gameObject);
			Build.Set(r, "_go_line", Build.Image("Result_line", t, "line").gameObject);
			Build.Set(r, "_go_upgrade", Build.Button("Result_upgrade", t, r.OnClick_upgrade).gameObject);
			Build.Set(r, "_go_twitter", Build.Button("Result_twitter", t, r.OnClick_twitter).gameObject);
			return r;
		}

		// tutorial navigation: pages 2..13; Next/Close/End as the tutorial steps need (GameController._navigationCount)
		static GameObject NavigationPrefab(GameObject howTo)
		{
			var root = Build.Object("Navigation", null);
			var nav = root.AddComponent<Navigation>();
			var pages = new GameObject[14];
			for (int i = 0; i < pages.Length; i++) {
				var p = pages[i] = Build.Object("Nav" + i, root.transform, i == 2);
				Build.Image("Nav" + i + "_image", p.transform, "navigation_" + i);
				if (i == 13) Build.Button("Nav_end", p.transform, nav.OnClick_end);
				else if (i == 4 || i == 5 || i == 8 || i == 9 || i == 11 || i == 12) Build.Button("Nav_close", p.transform, nav.OnClick_close);
				else Build.Button("Nav_next", p.transform, nav.OnClick_next);
			}
			Build.Button("Nav_howTo", root.transform, nav.OnClick_howTo);
			Build.Set(nav, "_go_howTo", howTo);
			Build.Set(nav, "_go_enemy", Build.Image("Nav_enemy", root.transform, "navigation_enemy", false).gameObject);
			Build.Set(nav, "_go_content", pages);
			return root;
		}

		// the in-game HowTo overlay (no canvas set: close destroys it)
		static GameObject HowToOverlay()
		{
			var h = Scenes.HowToPanel(null);
			Build.Set(h, "_go_deleteTarget", h.gameObject);
			return h.gameObject;
		}

		// the in-game Setting overlay (no canvas set: close/save destroy it)
		static GameObject SettingOverlay()
		{
			var s = Scenes.SettingPanel(null);
			Build.Set(s, "_go_deleteTarget", s.gameObject);
			return s.gameObject;
		}
	}
}
