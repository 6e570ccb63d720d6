// Part of the player (stand-in for the Unity player/host that loads scenes): the library example scene "Example" and its DialogZero prefab.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using aldaTix.i;
using aldaTix.Animation;
using aldaTix.Deleter;
using aldaTix.File;
using aldaTix.Insert;
using aldaTix.Scene;
using aldaTix.input;
using aldaTix.Sound;
using aldaTix.Std;
using aldaTix.UI;
using aldaTix.WebPhoton;
using elteRo.AD.UnityADS;
using elteRo.AdvSystem;
using elteRo.Scene;

namespace Player
{
	public static class ExampleScene
	{
		// the player name a Photon login would fetch (no component of the tree gives one)
		public class PlayerName : MonoBehaviour, IGetYield<string>
		{
			public IEnumerator get(Action<string> callback)
			{
				yield return null;
				callback("Player");
			}
		}

		public static void Register()
		{
			Engine.RegisterPrefab("Scene/Common/DialogZero", DialogZero);
			Engine.RegisterScene("Example", Example);
		}

		static GameObject DialogZero() => Build.Dialog("DialogZero", null, new[] { "Text_title", "Text_content" }, new[] { "Button_ok" }).gameObject;

		static AnimationClip Clip(string name) => new AnimationClip { name = name };

		// an Animator whose clips send setStart/setEnd to the Minimum beside it; the first clip is an idle one
		static Minimum Anime(string name, Transform parent, params string[] clips)
		{
			var a = Build.Object<Animator>(name, parent);
			a.AddClip("idle", 0f);
			foreach (var c in clips)
				a.AddClip(c, 0.5f, Build.Ev(0f, "setStart"), Build.Ev(0.4f, "setEnd"));
			var m = a.gameObject.AddComponent<Minimum>();
			Build.Set(m, "_animator", a);
			Build.Set(m, "_animationClip", Clip(clips[0]));
			return m;
		}

		static AudioClip[] Sounds(params string[] paths) => Array.ConvertAll(paths, p => Resources.Load<AudioClip>(p));

		static void Example()
		{
			var canvas = Build.Canvas();
			var c = canvas.transform;
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
			Build.Object<MFInput>("MFInput", c);
			Build.Object<MFDownInput>("MFDownInput", c);

			// the ADV story player
			var adv = Build.Object<ADVMain>("ADV", c);
			var go = adv.gameObject;
			var text = Build.Text("Text_adv", c);
			var next = Build.Button("Button_advNext", c, null);
			var click = next.gameObject.AddComponent<ClickChecker>();
			next.onClick.AddListener(click.OnClick);
			var icon = Build.Text("Icon_click", c, "(tap Button_advNext)").gameObject;
			icon.SetActive(false);
			var img = Build.Object<ADVImage>("Image_chara", c);
			Build.Set(img, "_image", img.gameObject.AddComponent<Image>());
			Build.Set(img, "_canvasGroup", img.gameObject.AddComponent<CanvasGroup>());
			adv.sceinario = Fixed.getScenario("Example");
			Build.Set(adv, "_text_main", text);
			go.AddComponent<CommandBGM>();
			var br = go.AddComponent<CommandBr>();
			Build.Set(br, "_text_main", text);
			Build.Set(br, "_clickChecker", click);
			Build.Set(br, "_clickICon", icon);
			var cl = go.AddComponent<CommandClick>();
			Build.Set(cl, "_clickChecker", click);
			Build.Set(cl, "_clickICon", icon);
			var ci = go.AddComponent<CommandImg>();
			Build.Set(ci, "_ADVImage", new[] { img });
			Build.Set(ci, "_imageNameS", new[] { "chara" });
			Build.Set(go.AddComponent<CommandJump>(), "_adv", adv);
			Build.Set(go.AddComponent<CommandEnd>(), "_dChangeScene", go.AddComponent<DirectChangeScene>());

			// animation: AlphaChange and TextAnime run on for ever, so they sit under a toggle
			var anime = Build.Object("Anime", c, false);
			Build.Toggle("Toggle_anime", c, anime.SetActive);
			var alpha = Build.Object<AlphaChange>("AlphaChange", anime.transform);
			Build.Set(alpha, "_canvasGroup", alpha.gameObject.AddComponent<CanvasGroup>());
			var ta = anime.AddComponent<TextAnime>();
			Build.Set(ta, "_text", new[] { Build.Text("Text_anime", anime.transform) });
			Build.Set(ta, "_content", new[] { "Shephy: breed your sheep up to a thousand" });
			Build.Set(ta, "_oneCharTime", new[] { 0.5f });
			Build.Set(ta, "_tate_mode", new[] { false });
			Build.Button("Button_textAnime", anime.transform, () => ta.TextAnime_start(0));
			var nr = Build.Object<NotRotation>("NotRotation", c);
			Build.Set(nr, "_rect", nr.GetComponent<RectTransform>());
			var same = Anime("SameAnimation", c, "change1", "change2");
			var sac = Build.Button("Button_sameAnimation", c, null).gameObject.AddComponent<SameAnimationChange>();
			sac.GetComponent<Button>().onClick.AddListener(sac.update);
			Build.Set(sac, "_animator", same.GetComponent<Animator>());
			Build.Set(sac, "animationClip1", Clip("change1"));
			Build.Set(sac, "animationClip2", Clip("change2"));
			var ep = Build.Object<EventPlayer>("EventPlayer", c);
			var dd = ep.gameObject.AddComponent<DragAndDropFilePass>();
			dd.filePass = "Assets/Resources/Sound/se_event.wav";
			Build.Set(ep, "_DandDFilePass", dd);
			var smooth = Build.Object<MSmoothStep>("SmoothStep", c);
			smooth.endPos = 1f;
			smooth.totalTime = 0.5f;
			var swipe = Anime("SwipeAnimation", c, "left1", "left2", "right1", "right2");
			var sa = swipe.gameObject.AddComponent<SwipeAnimation>();
			Build.Set(sa, "leftClip1", Clip("left1"));
			Build.Set(sa, "leftClip2", Clip("left2"));
			Build.Set(sa, "rightClip1", Clip("right1"));
			Build.Set(sa, "rightClip2", Clip("right2"));
			Build.Set(sa, "_animator", swipe.GetComponent<Animator>());
			Build.Set(sa, "_IReStart", smooth.gameObject);
			Build.Set(sa, "_IUpdate_end", ep.gameObject);
			var acc = Anime("Accordion", c, "open", "close");
			var ba = Build.Button("Button_accordion", c, null).gameObject.AddComponent<Button_Accordion>();
			ba.GetComponent<Button>().onClick.AddListener(ba.OnClick);
			Build.Set(ba, "_animator", acc.GetComponent<Animator>());
			Build.Set(ba, "_open", Clip("open"));
			Build.Set(ba, "_close", Clip("close"));

			// scene: Fade, ChangeScene (back to Example once the fade has ended), PhysicalKey (the back key)
			var fade = Build.Object("Fade", c);
			fade.AddComponent<RawImage>();
			fade.AddComponent<Fade>();
			var cs = Build.Button("Button_changeScene", c, null).gameObject.AddComponent<ChangeScene>();
			cs.GetComponent<Button>().onClick.AddListener(cs.update);
			Build.Set(cs, "_iEndGO", fade);
			Build.Set(cs, "_sceneName", "Example");
			var pk = Build.Object<PhysicalKey>("PhysicalKey", c);
			Build.Set(pk, "_go_iDialog", Resources.Load<GameObject>("Scene/Common/DialogZero"));
			Build.Set(pk, "_canvas", canvas);

			// inserts and deleters; the copies land beside their inserter or in Content_basic
			var item = Build.Text("Item", c, "item").gameObject;
			item.SetActive(false);
			var inserts = Build.Object("Inserts", c);
			Build.Set(Build.Object<AutoInsert>("AutoInsert", inserts.transform), "_CopyTarget", item);
			var ti = Build.Object<TimeInsert>("TimeInsert", inserts.transform);
			Build.Set(ti, "_CopyTarget", item);
			ti.gameObject.AddComponent<OwnEndDeleter>();
			var scroll = Build.Object<ScrollRect>("BasicScrollView", c);
			var content = Build.Object("Content_basic", scroll.transform);
			var bs = scroll.gameObject.AddComponent<BasicScrollView>();
			Build.Set(bs, "_content", content);
			Build.Set(bs, "_scrollRect", scroll);
			Build.Button("Button_scrollClear", c, bs.clear);
			var ui = Build.Object<UpdateInsert>("UpdateInsert", c);
			Build.Set(ui, "_CopyTarget", item);
			Build.Set(ui, "_CopyDest", content);
			var di = Build.Object<DestroyInsert>("DestroyInsert", c);
			Build.Set(di, "_CopyTarget", item);
			Build.Set(di, "_CopyDest", inserts);
			var db = Build.Image("DragButton", c).gameObject.AddComponent<DragButton>();
			var ev = new UnityEvent();
			ev.AddListener(ui.update);
			Build.Set(db, "_event", ev);
			var tg = Build.Toggle("Toggle_drag", c);
			var dt = Build.Image("DragToggle", c).gameObject.AddComponent<DragToggle>();
			tg.onValueChanged.AddListener(on => dt.OnValuedChanged());
			ev = new UnityEvent();
			ev.AddListener(di.update);
			Build.Set(dt, "_toggle", tg);
			Build.Set(dt, "_event", ev);
			var cd = Build.Button("Button_callDeleter", c, null).gameObject.AddComponent<CallDeleter>();
			cd.GetComponent<Button>().onClick.AddListener(cd.OnClick);
			Build.Set(cd, "_target", Build.Text("Deleted_byCall", c, "deleted by Button_callDeleter").gameObject);
			var ad = Build.Button("Button_animationEndDeleter", c, null).gameObject.AddComponent<AnimationEndDeleter>();
			ad.GetComponent<Button>().onClick.AddListener(ad.update);
			Build.Set(ad, "_IAnimationEvent", Anime("DeleterAnime", c, "vanish").gameObject);
			Build.Set(ad, "_target", Build.Text("Deleted_afterAnimation", c, "deleted after DeleterAnime").gameObject);
			var ed = Build.Button("Button_endDeleter", c, null).gameObject.AddComponent<EndDeleter>();
			ed.GetComponent<Button>().onClick.AddListener(ed.update);
			Build.Set(ed, "_IEnd", fade);
			Build.Set(ed, "_target", Build.Text("Deleted_afterFade", c, "deleted once Fade has ended").gameObject);

			// sound
			var ap = Build.Object<AutoStopNextPlayer>("AutoStopNextPlayer", c);
			Build.Set(ap, "_audioClip", Sounds("Sound/bgm_auto"));
			Build.Set(ap, "_isLoop", new[] { true });
			Build.Set(ap, "waitSecond", 0.5f);
			var op = Build.Object<OncePlayer>("OncePlayer", c);
			Build.Set(op, "_audioClip", Resources.Load<AudioClip>("Sound/se_once"));
			Build.Set(op, "waitSecond", 1f);
			var sp = Build.Button("Button_stopPlayer", c, null).gameObject.AddComponent<StopPlayer>();
			sp.GetComponent<Button>().onClick.AddListener(sp.update);
			Build.Set(sp, "_event", new UnityEvent());
			Build.Set(sp, "_audioClip", Sounds("Sound/se_stop"));
			Build.Set(sp, "_isLoop", new[] { false });
			Build.Set(sp, "waitSecond", 0.5f);

			// std, file, ui
			Build.Object<MFTime>("MFTime", c);
			var tex = Build.Image("Image_file", c);
			Build.Button("Button_checkTexture", c, () => {
				// a PNG of 1x1 in the save folder, read back through GetterITexture/CheckTexture/FileGlobal
				System.IO.File.WriteAllBytes(FileGlobal.getRootPass() + "/example.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
				var g = new GetterITexture();
				g.set("/example.png");
				var t = g.getter().get();
				tex.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.zero);
				tex.sprite.name = "example.png";
			});
			var fs = Build.Object<FixedScrollView>("FixedScrollView", c);
			fs.content = Build.Object("Content_fixed", fs.transform).GetComponent<RectTransform>();
			for (int i = 0; i < 5; i++) Build.Text("Page" + i, fs.content, "page " + i);
			fs.content.sizeDelta = new Vector2(5 * 500 - 20, 100);	// pages of 480 with 20 between them: a flick of 500 turns one
			fs.horizontal = true;
			fs.vertical = false;
			fs.spacingUnit = 0;	// the first page at the start
			var camera = Build.Object<Camera>("Camera", c);
			var effect = Build.Text("TapEffect_effect", c, "*").gameObject;
			effect.SetActive(false);
			var te = Build.Object<TapEffect>("TapEffect", c);
			Build.Set(te, "_go_effect", effect);
			Build.Set(te, "_camera", camera);
			Build.Set(te, "_canvas", canvas);

			// Photon callbacks a server would send, and the ads stand-in
			var pn = Build.Object<PlayerName>("PlayerName", c);
			var linker = Build.Object<Linker>("Linker", c);
			Build.Set(linker, "_IGetYield_playerName", pn.gameObject);
			var bl = Build.Object<BreakLinker>("BreakLinker", c);
			Build.Set(bl, "_IUpdate", sp.gameObject);
			Build.Button("Button_roomList", c, () => linker.gameObject.SendMessage("OnReceivedRoomListUpdate"));
			Build.Button("Button_disconnect", c, () => bl.gameObject.SendMessage("OnDisconnectedFromPhoton"));
			var ads = Build.Button("Button_ads", c, null).gameObject.AddComponent<MFUnityADS>();
			ads.GetComponent<Button>().onClick.AddListener(ads.OnClick);
			Build.Set(ads, "_button", ads.GetComponent<Button>());
			Build.Set(ads, "_iUpdate", ep.gameObject);

			canvas.gameObject.SetActive(true);
		}
	}
}
