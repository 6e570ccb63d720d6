// Part of the player (stand-in for the Unity player/host that loads scenes): registration, shared parts and the title scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using elteRo.Scene;

namespace Player
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene("Logo", Logo);
			Engine.RegisterScene("Title", Title);
			Engine.RegisterScene("StartMenu", StartMenu);
			Engine.RegisterScene("PracticeMenu", PracticeMenu);
			Engine.RegisterScene("Menu", Menu);
			Engine.RegisterScene("Setting", Setting);
			Engine.RegisterScene("HowTo", HowTo);
			Engine.RegisterScene("Rule", Rule);
			Engine.RegisterScene("PlayData", PlayData);
			Engine.RegisterScene("Gallery", Gallery);
			Engine.RegisterScene("Upgrade", Upgrade);
			Engine.RegisterScene("Transaction", Transaction);
			Engine.RegisterScene("SelectEventCard", SelectEventCard);
			Engine.RegisterScene("PostLoves", PostLoves);
			for (int i = 0; i <= 8; i++) { int n = i; Engine.RegisterScene("PostLoves" + n, () => Story(n)); }
			Engine.RegisterScene("Credit", ReturnToMenu);
			Engine.RegisterScene("Achievement", ReturnToMenu);
			Engine.RegisterPrefab("Scene/Common/Popup_Achievement", Popup);
			GameScene.Register();
			ExampleScene.Register();
		}

		static void Show(Transform canvas) { canvas.gameObject.SetActive(true); }

		static DirectChangeScene Direct(Transform p) => Build.Object<DirectChangeScene>("SceneChanger", p);

		static MChangeScene To(Transform p, string scene)
		{
			var m = Build.Object<MChangeScene>("SceneChanger_" + scene, p);
			Build.Set(m, "_sceneName", scene);
			return m;
		}

		static ScrollRect Scroll(Transform p) => Build.Object<ScrollRect>("ScrollView", p);

		// a BasicDialog with the texts Text_content0.. and the buttons Button_ok, Button_cancel
		static GameObject Dialog(Transform p, string name = "Dialog", int texts = 2, int buttons = 2) =>
			Build.Dialog(name, p, Enumerable.Range(0, texts).Select(i => "Text_content" + i).ToArray(), new[] { "Button_ok", "Button_cancel" }.Take(buttons).ToArray()).gameObject;

		// Zalletix.Setting.ChangeLanguage over a language label plus the given objects, four per group in the order jp, en, kr, cn
		static Zalletix.Setting.ChangeLanguage Lang(Transform p, params GameObject[] more)
		{
			var go = Build.Object("Language", p);
			var labels = new[] { "日本語", "English", "한국어", "中文" }.Select((s, i) => Build.Text("Label_" + "jp,en,kr,cn".Split(',')[i], go.transform, s).gameObject);
			var all = labels.Concat(more).ToArray();
			var c = go.AddComponent<Zalletix.Setting.ChangeLanguage>();
			Build.Set(c, "Jp", all.Where((g, i) => i % 4 == 0).ToArray());
			Build.Set(c, "En", all.Where((g, i) => i % 4 == 1).ToArray());
			Build.Set(c, "Kr", all.Where((g, i) => i % 4 == 2).ToArray());
			Build.Set(c, "Cn", all.Where((g, i) => i % 4 == 3).ToArray());
			return c;
		}

		// the achievement toast that AchievementData instantiates on a first unlock
		static GameObject Popup()
		{
			var go = Build.Object("Popup_Achievement");
			var p = go.AddComponent<Zalletix.PopupWindow.Popup_Achievement>();
			Build.Set(p, "_text_achievement", Build.Text("Text_achievement", go.transform));
			Build.Set(p, "_image_icon", Build.Image("Image_icon", go.transform));
			return go;
		}

		// Credit and Achievement hold no project script: only their way back to the Menu
		static void ReturnToMenu()
		{
			var c = Build.Canvas().transform;
			Build.Button("Button_return", c, To(c, "Menu").OnClick);
			Show(c);
		}

		static void Logo()
		{
			var c = Build.Canvas().transform;
			var logo = Build.Object<Zalletix.Logo.Logo>("Logo", c);
			Build.Set(logo, "_mChangeScene", To(c, "Title"));
			Build.Set(logo, "_goArcLogo", Build.Image("Logo_arc", c, "Logo/arc", false).gameObject);
			Build.Set(logo, "_goLansalinLogo", Build.Image("Logo_lansalin", c, "Logo/lansalin", false).gameObject);
			Build.Set(logo, "_waitSecond", 2f);
			Show(c);
		}

		static void Title()
		{
			var c = Build.Canvas().transform;
			var t = Build.Object<Zalletix.Title.Title>("Title", c);
			var iap = Build.Object<Zalletix.Upgrade.BasicIAP>("IAP", c);
			var menu = Build.Object("Menu_title", c);
			var plus = Build.Object("Menu_titleplus", c, false);
			foreach (var m in new[] { menu.transform, plus.transform }) {
				Build.Button("Button_start", m, t.OnClick);
				Build.Button("Button_rule", m, t.RuleOnClick);
				Build.Button("Button_language", m, t.LanguageOnClick);
				Build.Button("Button_mail", m, t.SendMailOnClick);
			}
			var recover = Build.Button("Button_recover", menu.transform, iap.OnClick_Recovery);
			Build.Set(t, "_directChangeScene", Direct(c));
			Build.Set(t, "_go_iDialog", Dialog(c));
			Build.Set(t, "_menu_title", menu);
			Build.Set(t, "_menu_titleplus", plus);
			Build.Set(t, "_bt_plus", Build.Button("Button_plus", menu.transform, t.OnClick_Upgrade).gameObject);
			Build.Set(t, "_bt_recover", recover.gameObject);
			Build.Set(t, "_changeLanguage", Lang(c));
			var banner = Build.Button("Button_banner", c, t.OnClick_banner);
			var down = Build.Object<Zalletix.Title.BannerDownloader>("Banner", c);
			Build.Set(down, "_accessFile", down.gameObject.AddComponent<elteRo.Web.AccessFile>());
			Build.Set(down, "_image_banner", banner.GetComponent<Image>());
			Build.Set(t, "_bannerDownloader", down);
			Build.Set(t, "_button_banner", banner);
			Build.Set(t, "_basicIAP", iap);
			Build.Set(iap, "_data", new elteRo.InAppPurchase.MFUnityIAPData());
			Build.Set(iap, "_iDialog", Dialog(c, "Dialog_info", 2, 1));
			Build.Set(iap, "_button", recover);
			var exit = Build.Object<Zalletix.GameExit.GameExit>("GameExit", c);
			Build.Set(exit, "_go_iDialog", Dialog(c, "Dialog_exit"));
			Build.Set(exit, "_canvas", c.GetComponent<Canvas>());
			Show(c);
		}

		static void StartMenu()
		{
			var c = Build.Canvas().transform;
			c.gameObject.AddComponent<Zalletix.StartMenu.CheckDate>();
			var s = Build.Object<Zalletix.StartMenu.StartMenu>("StartMenu", c);
			var menu = Build.Object("Menu_title", c);
			var plus = Build.Object("Menu_titleplus", c, false);
			foreach (var m in new[] { menu.transform, plus.transform }) {
				Build.Button("Button_basic", m, s.OnClick_basic);
				Build.Button("Button_challenge", m, s.OnClick_challenge);
				Build.Button("Button_practice", m, s.OnClick_PracticeMenu);
				Build.Button("Button_postLoves", m, s.OnClick_PostLoves);
				Build.Button("Button_menu", m, s.OnClick_Menu);
				Build.Button("Button_title", m, s.OnClick_Title);
				Build.Button("Button_language", m, s.LanguageOnClick);
				Build.Button("Button_banner", m, s.OnClick_banner);
			}
			Build.Button("Button_upgrade", menu.transform, s.OnClick_Upgrade);
			var counts = new[] { "jp", "en", "kr", "cn" }.Select(l => {
				var g = Build.Object("Count_" + l, menu.transform);
				Build.Text("Text_mes", g.transform, l == "jp" ? "本日の残りプレイ回数" : l == "en" ? "Plays left today" : l == "kr" ? "오늘 남은 플레이 횟수" : "今日剩余游戏次数");
				Build.Text("Text_count", g.transform);
				Build.Text("Text_last", g.transform, l == "jp" ? "本日のプレイは終了しました" : l == "en" ? "No plays left today" : l == "kr" ? "오늘의 플레이는 끝났습니다" : "今天的游戏次数已用完");
				return g;
			}).ToArray();
			Build.Set(s, "_iDialog", Dialog(c));
			Build.Set(s, "_go_dialogStory", Build.Object("Dialog_story", c));
			Build.Set(s, "_menu_title", menu);
			Build.Set(s, "_menu_titleplus", plus);
			Build.Set(s, "_directChangeScene", Direct(c));
			Build.Set(s, "_go_text", counts[0]);
			Build.Set(s, "_go_text_en", counts[1]);
			Build.Set(s, "_go_text_kr", counts[2]);
			Build.Set(s, "_go_text_cn", counts[3]);
			Build.Set(s, "_changeLanguage", Lang(c, counts));
			Show(c);
		}

		static void PracticeMenu()
		{
			var c = Build.Canvas().transform;
			var p = Build.Object<Zalletix.StartMenu.PracticeMenu>("PracticeMenu", c);
			Build.Button("Button_practice1", c, p.OnClick_practice1);
			Build.Button("Button_practice2", c, p.OnClick_practice2);
			Build.Button("Button_tutorial", c, p.OnClick_tutorial);
			Build.Button("Button_language", c, p.LanguageOnClick);
			Build.Button("Button_return", c, p.OnClick_return);
			Build.Set(p, "_iDialog", Dialog(c));
			Build.Set(p, "_iDialogPractice", Dialog(c, "Dialog_practice", 3));
			Build.Set(p, "_directChangeScene", Direct(c));
			Build.Set(p, "_changeLanguage", Lang(c));
			Show(c);
		}

		static void Menu()
		{
			var c = Build.Canvas().transform;
			var m = Build.Object<Zalletix.Menu.Menu>("Menu", c);
			Build.Button("Button_howTo", c, m.OnClick_howTo);
			Build.Button("Button_setting", c, m.OnClick_setting);
			Build.Button("Button_rule", c, m.OnClick_rule);
			Build.Button("Button_credit", c, m.OnClick_Credit);
			Build.Button("Button_achievement", c, m.OnClick_Achievement);
			Build.Button("Button_return", c, m.OnClick_return);
			var data = Build.Button("Button_playData", c, m.OnClick_playData).gameObject;
			var gallery = Build.Button("Button_gallery", c, m.OnClick_Gallery).gameObject;
			data.SetActive(false);
			gallery.SetActive(false);
			Build.Set(m, "_go_playdata", data);
			Build.Set(m, "_go_galley", gallery);
			Build.Set(m, "_directChangeScene", Direct(c));
			Show(c);
		}
	}
}
