// Part of the player (stand-in for the Unity player/host that loads scenes): the menu, data, shop and story scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BindingFlags = System.Reflection.BindingFlags;
using Zalletix.PostLoves;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each scene is built in code: a canvas is made, the scene's component is added under it,
		/// and its private fields are filled by name through Build.Set with new sliders, toggles,
		/// texts, images, scroll views and dialogs. Buttons are then wired to the component's
		/// handlers, and Show displays the canvas. Bind makes its delegates from the private static
		/// methods of Scenes, with the panel object as the bound first argument. Story(n) picks its
		/// next scene from n: 0 and 8 go to PostLoves, 2 goes to SelectEventCard, and any other
		/// value goes to Game.
		/// </summary>
		static void Setting()
		{
			var c = Build.Canvas().transform;
			var s = SettingPanel(c);
			Build.Set(s, "_canvas", c.GetComponent<Canvas>());
			Build.Set(s, "_mChangeScene", To(c, "Menu"));
			Build.Set(s, "_go_deleteTarget", c.gameObject);
			Show(c);
		}

		// the Setting scene's panel, also the Game scene's overlay: sliders, toggle groups, labels, language, scroll and buttons under the Setting
		internal static Zalletix.Setting.Setting SettingPanel(Transform parent)
		{
			var s = Build.Object<Zalletix.Setting.Setting>("Setting", parent);
			var t = s.transform;
			Build.Set(s, "_slider_bgm", Slider("Slider_bgm", s, nameof(Bgm)));
			Build.Set(s, "_slider_se", Slider("Slider_se", s, nameof(Se)));
			Build.Set(s, "_text_bgm", Build.Text("Text_bgm", t));
			Build.Set(s, "_text_se", Build.Text("Text_se", t));
			foreach (var g in new[] { "deck/Deck", "effect/Effect", "subTitle/SubTitle", "Landscape/Landscape" }) {
				var f = g.Split('/');
				var group = Build.Object<ToggleGroup>("Group_" + f[1], t);
				Build.Set(s, "_toggle_" + f[0] + "ON", Toggle("Toggle_ON" + f[1], group));
				Build.Set(s, "_toggle_" + f[0] + "OFF", Toggle("Toggle_OFF" + f[1], group));
			}
			var voice = Build.Object<ToggleGroup>("Group_Voice", t);
			foreach (var v in new[] { "JP", "EN", "OFF" }) Build.Set(s, "_toggle_voice" + v, Toggle("Toggle_Voice" + v, voice));
			var lang = Build.Object<ToggleGroup>("Group_Language", t);
			foreach (var l in new[] { "JP", "EN", "KR", "CN" }) Build.Set(s, "_toggle_language" + l, Toggle("Toggle_Language" + l[0] + char.ToLower(l[1]), lang));
			Build.Set(s, "_image_toggleLabel", Build.Image("Image_toggleLabel", t));
			Build.Set(s, "_image_toggleLabel_voiceOFF", Build.Image("Image_toggleLabel_voiceOFF", t));
			Build.Set(s, "changelanguage", Lang(t));
			Build.Set(s, "_scrollRect", Scroll(t));
			Build.Set(s, "_image_up", Build.Image("Image_up", t));
			Build.Set(s, "_image_down", Build.Image("Image_down", t));
			Build.Button("Button_save", t, s.OnClick_save);
			Build.Button("Button_close", t, s.OnClick_close);
			return s;
		}

		static Slider Slider(string name, Zalletix.Setting.Setting s, string onChange)
		{
			var slider = Build.Object<Slider>(name, s.transform);
			slider.onValueChanged.AddListener(Bind<UnityAction<float>>(s, onChange));
			return slider;
		}

		static Toggle Toggle(string name, ToggleGroup group)
		{
			var t = Build.Toggle(name, group.transform);
			t.onValueChanged.AddListener(Bind<UnityAction<bool>>(t, nameof(Toggled)));
			t.group = group;
			return t;
		}

		static void HowTo()
		{
			var c = Build.Canvas().transform;
			var h = HowToPanel(c);
			Build.Set(h, "_go_deleteTarget", c.gameObject);
			Build.Set(h, "_mChangeScene", To(c, "Menu"));
			Build.Set(h, "_canvas", c.GetComponent<Canvas>());
			Show(c);
		}

		// the HowTo scene's pages, also the Game scene's overlay: the pages and their buttons under the HowTo
		internal static Zalletix.HowTo.HowTo HowToPanel(Transform parent)
		{
			var go = Build.Object("HowTo", parent);
			go.AddComponent<aldaTix.input.MFInput>();
			var h = go.AddComponent<Zalletix.HowTo.HowTo>();
			Build.Set(h, "_go_content", Enumerable.Range(0, 4).Select(i => Build.Image("Page" + i, go.transform, "HowTo/howto" + i).gameObject).ToArray());
			Build.Set(h, "_go_scrollViewCover", new GameObject[0]);
			Build.Button("Button_left", go.transform, Bind<UnityAction>(h, nameof(Left)));
			Build.Button("Button_right", go.transform, Bind<UnityAction>(h, nameof(Right)));
			Build.Button("Button_close", go.transform, h.OnClick_close);
			return h;
		}

		// a listener bound to an object of the panel, so that Instantiate points it at the clone's object (as Unity's persistent calls)
		static D Bind<D>(Object target, string method) where D : System.Delegate
		{
			return (D)System.Delegate.CreateDelegate(typeof(D), target, typeof(Scenes).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static));
		}
		static void Left(Zalletix.HowTo.HowTo h) { h.OnClick_left(true); }
		static void Right(Zalletix.HowTo.HowTo h) { h.OnClick_right(true); }
		static void Bgm(Zalletix.Setting.Setting s, float value) { s.OnValueChanged_bgm(); }
		static void Se(Zalletix.Setting.Setting s, float value) { s.OnValueChanged_se(); }
		static void Toggled(Toggle t, bool on) { t.transform.parent.parent.GetComponent<Zalletix.Setting.Setting>().OnClick_toggle(t); }

		static void Rule() { TextPage<Zalletix.Rule.Rule>(r => r.OnClick); }

		// Rule and Transaction: a scrolled text page with its up/down marks and a return button
		static void TextPage<T>(System.Func<T, UnityAction> onReturn) where T : Component
		{
			var c = Build.Canvas().transform;
			var t = Build.Object<T>(typeof(T).Name, c);
			Build.Set(t, "_directChangeScene", Direct(c));
			Build.Set(t, "_scrollRect", Scroll(c));
			Build.Set(t, "_image_up", Build.Image("Image_up", c));
			Build.Set(t, "_image_down", Build.Image("Image_down", c));
			Build.Button("Button_return", c, onReturn(t));
			Show(c);
		}

		static void PlayData()
		{
			var c = Build.Canvas().transform;
			var d = Build.Object<Zalletix.Game.PlayData>("PlayData", c);
			foreach (var f in new[] { "sheepCount", "deadSheepCount", "basicClear", "basicTime", "basicUserCardCount", "challengeClear", "challengeScore", "challengeTime" }
				.Concat(Enumerable.Range(1, 7).Select(i => "postloves" + i + "Time")))
				Build.Set(d, "_text_" + f, Build.Text("Text_" + f, c));
			Build.Set(d, "_directChangeScene", Direct(c));
			Build.Set(d, "_image_up", Build.Image("Image_up", c));
			Build.Set(d, "_image_down", Build.Image("Image_down", c));
			Build.Set(d, "_go_shortcut_scroll", Scroll(c).gameObject);
			Build.Button("Button_return", c, d.OnClick_return);
			Show(c);
		}

		static void Gallery()
		{
			var c = Build.Canvas().transform;
			c.gameObject.AddComponent<aldaTix.input.MFInput>();
			var g = Build.Object<Zalletix.Gallery.Gallery>("Gallery", c);
			var items = Enumerable.Range(0, 12).Select(i => {
				var b = Build.Button("Card" + i, c, null);
				var item = b.gameObject.AddComponent<Zalletix.Gallery.ItemGallery>();
				item._image_card = b.GetComponent<Image>();
				Build.Set(item, "_gallery", g);
				b.onClick.AddListener(item.OnClick);
				return item;
			}).ToArray();
			var dialog = Build.Object("Dialog_card", c);
			Build.Button("Button_close", dialog.transform, g.OnClick_close);
			Build.Set(g, "_array", items);
			Build.Set(g, "_text_max", Build.Text("Text_max", c));
			Build.Set(g, "_text_now", Build.Text("Text_now", c));
			Build.Set(g, "_go_dialog", dialog);
			Build.Set(g, "_image_bigCard", Build.Image("Image_bigCard", dialog.transform));
			Build.Set(g, "_sprite_backCard", Resources.Load<Sprite>("Card/back"));
			Build.Set(g, "_directChangeScene", Direct(c));
			Build.Button("Button_left", c, () => g.OnClick_left(true));
			Build.Button("Button_right", c, () => g.OnClick_right(true));
			Build.Button("Button_return", c, g.OnClick_return);
			Show(c);
		}

		static void Upgrade()
		{
			var c = Build.Canvas().transform;
			var u = Build.Object<Zalletix.Upgrade.Upgrade>("Upgrade", c);
			var iap = Build.Object<Zalletix.Upgrade.BasicIAP>("IAP", c);
			Build.Set(u, "_directChangeScene", Direct(c));
			Build.Set(iap, "_data", new elteRo.InAppPurchase.MFUnityIAPData());
			Build.Set(iap, "_iDialog", Dialog(c, "Dialog", 2, 1));
			Build.Set(iap, "_button", Build.Button("Button_buy", c, iap.OnClickPlusUpgrade));
			Build.Button("Button_recover", c, iap.OnClick_Recovery);
			Build.Button("Button_syoho", c, u.OnClick_Syoho);
			Build.Button("Button_back", c, u.OnClickBack);
			var syoho = Build.Object("Dialog_syoho", c, false);
			var ds = syoho.AddComponent<Zalletix.Upgrade.DialogSyoho>();
			Build.Set(ds, "_text_content", Build.Text("Text_content", syoho.transform));
			Build.Button("Button_close", syoho.transform, ds.OnClick_close);
			Build.Button("Button_syohoDialog", c, () => syoho.SetActive(true));
			Show(c);
		}

		static void Transaction() { TextPage<Zalletix.Transaction.Transaction>(t => t.OnClick); }

		static void SelectEventCard()
		{
			var c = Build.Canvas().transform;
			var v = Build.Object<Zalletix.SelectEventCard.EventCardScrollView>("EventCardScrollView", c);
			var plus = Build.Object("Plus", c);
			var minus = Build.Object("Minus", c);
			Build.Button("Button_next", plus.transform, v.savePlusEventCard);
			Build.Button("Button_backPlus", minus.transform, v.OnClick_backPlus);
			Build.Button("Button_start", minus.transform, v.OnClick_nextScene);
			var card = Build.Toggle("Card", c, on => v.changeCounter());
			var te = card.gameObject.AddComponent<Zalletix.SelectEventCard.ToggleEventCard>();
			te._toggle_selected = card;
			te._image_card = card.gameObject.AddComponent<Image>();
			Build.Set(v, "_plusDraw", plus);
			Build.Set(v, "_minusDraw", minus);
			Build.Set(v, "_iDialog", Dialog(c, "Dialog", 2, 1));
			var scroll = Scroll(c);
			Build.Set(v, "_transform_insertData", Build.Object("Cards", scroll.transform).transform);
			Build.Set(v, "_toggleEventCard", te);
			Build.Set(v, "_mChangeScene", To(c, "Game"));
			Build.Set(v, "_directChangeScene", Direct(c));
			Build.Set(v, "_text_plusCount", Build.Text("Text_plusCount", plus.transform));
			Build.Set(v, "_text_minusNowCount", Build.Text("Text_minusNowCount", minus.transform));
			Build.Set(v, "_text_minusMaxCount", Build.Text("Text_minusMaxCount", c));
			Build.Set(v, "_go_imgplus", Build.Image("Image_plus", c, "img_plus").gameObject);
			Build.Set(v, "_go_imgminus", Build.Image("Image_minus", c, "img_minus").gameObject);
			Build.Set(v, "_image_left", Build.Image("Image_left", c));
			Build.Set(v, "_image_right", Build.Image("Image_right", c));
			Build.Set(v, "_scrollRect", scroll);
			Build.Button("Button_back", c, v.backScene);
			Show(c);
		}

		static void PostLoves()
		{
			var c = Build.Canvas().transform;
			var v = Build.Object<PostLovesScrollView>("PostLovesScrollView", c);
			var scroll = Scroll(c);
			var insert = Build.Object("Stories", scroll.transform).transform;
			var b = Build.Button("Story", insert, null);
			var item = b.gameObject.AddComponent<ItemStory>();
			b.onClick.AddListener(item.OnClick);
			item.text_title = Build.Text("Text_title", b.transform);
			item.text_level = Build.Text("Text_level", b.transform);
			item.image_thumbnail = b.GetComponent<Image>();
			item.image_lock = Build.Image("Image_lock", b.transform, "PostLoves/postloves_lock");
			item.image_clear = Build.Image("Image_clear", b.transform, "PostLoves/clear");
			item._go_trial = Build.Object("Trial", b.transform, false);
			Build.Set(item, "_plScrollView", v);
			var rule = Build.Object("Dialog_rule", c, false);
			var dr = rule.AddComponent<DialogRule>();
			Build.Set(dr, "_text_title", Build.Text("Text_title", rule.transform));
			Build.Set(dr, "_text_level", Build.Text("Text_level", rule.transform));
			Build.Set(dr, "_text_content", Build.Text("Text_content", rule.transform));
			Build.Set(dr, "button_skip", Build.Button("Button_skip", rule.transform, dr.OnClick_skip));
			Build.Button("Button_story", rule.transform, dr.OnClick_story);
			Build.Button("Button_close", rule.transform, dr.OnClick_close);
			var direct = Direct(c);
			Build.Set(dr, "_directChangeScene", direct);
			Build.Set(v, "_trans_insert", insert);
			Build.Set(v, "_itemStory", item);
			Build.Set(v, "_dialogRule", dr);
			Build.Set(v, "_go_iDialog", Dialog(c));
			Build.Set(v, "_go_buttonPay", Build.Button("Button_syoho", c, v.syohoOnClick).gameObject);
			Build.Set(v, "_go_buttonLeft", Build.Object("Arrow_left", c, false));
			Build.Set(v, "_go_buttonRight", Build.Object("Arrow_right", c, false));
			Build.Set(v, "_directChangeScene", direct);
			Build.Set(v, "_image_left", Build.Image("Image_left", c));
			Build.Set(v, "_image_right", Build.Image("Image_right", c));
			Build.Set(v, "_scrollRect", scroll);
			Build.Button("Button_return", c, v.OnClick_return);
			Show(c);
		}

		// PostLoves0..8: three story pages (each an Animator clip), one subtitle per page (CSV/postlovesN ids 0..2)
		static void Story(int n)
		{
			var c = Build.Canvas().transform;
			var s = Build.Object<StoryController>("StoryController", c);
			Build.Button("Button_next", c, s.OnClick_next);
			var pages = Enumerable.Range(0, 3).Select(i => {
				var img = Build.Image("Page" + i, c, "PostLoves/story" + n + "_" + i, false);
				img.gameObject.AddComponent<Animator>().AddClip("Show", 1f);
				return img.gameObject;
			}).ToArray();
			var subs = Build.Object("Subtitles", c).transform;
			Build.Set(s, "_go_subTitleCheckList", Enumerable.Range(0, 3).Select(i => new StoryController.SubTitleBase(new List<GameObject> { Build.Image("SubCheck" + i, subs).gameObject })).ToList());
			Build.Set(s, "_go_subTitleDispList", Enumerable.Range(0, 3).Select(i => {
				var t = Build.Text("Subtitle" + i, subs, i.ToString());
				t.gameObject.SetActive(false);
				return new StoryController.SubTitleBase(new List<GameObject> { t.gameObject });
			}).ToList());
			Build.Set(s, "_array", pages);
			Build.Set(s, "nextScene", n == 0 || n == 8 ? "PostLoves" : n == 2 ? "SelectEventCard" : "Game");
			Build.Set(s, "_directChangeScene", Direct(c));
			Build.Set(s, "_poIndex", n);
			Build.Set(s, "_str_csv_filename", "CSV/postloves" + n);
			var tap = Build.Text("Image_tap", c, "TAP");
			tap.gameObject.SetActive(false);
			Build.Set(s, "_go_ImageTap", tap.gameObject);
			Build.Set(s, "_go_EngTitle", Build.Object("Title_en", c, false));
			Build.Set(s, "_go_NextTitle", Build.Object("Title_next", c, false));
			Build.Button("Button_skip", c, s.OnClick_skip);
			Show(c);
		}
	}
}
