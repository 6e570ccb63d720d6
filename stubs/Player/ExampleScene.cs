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

		static GameObject DialogZero()
		{
			var go = Build.Object("DialogZero");
			var sw = Build.Object("GO_switch", go.transform);
			var d = Build.Add<BasicDialog>(go);
			Build.Set(d, "_go_switch", sw);
			Build.Set(d, "_text", new[] { Build.Text("Text_title", sw.transform), Build.Text("Text_content", sw.transform) });
			Build.Set(d, "_button", new[] { Build.Button("Button_ok", sw.transform, null) });
			Build.Set(d, "_event", new[] { new UnityEvent() });
			return go;
		}

		static T Part<T>(string name, Transform parent) where T : Component => Build.Add<T>(Build.Object(name, parent));

		static AnimationClip Clip(string name) => new AnimationClip { name = name };

		// an Animator whose clips send setStart/setEnd to the Minimum beside it; the first clip is an idle one
		static Minimum Anime(string name, Transform parent, params string[] clips)
		{
			var a = Part<Animator>(name, parent);
			a.AddClip("idle", 0f);
			foreach (var c in clips)
				a.AddClip(c, 0.5f, new AnimationEvent { functionName = "setStart", time = 0f }, new AnimationEvent { functionName = "setEnd", time = 0.4f });
			var m = Build.Add<Minimum>(a.gameObject);
			Build.Set(m, "_animator", a);
			Build.Set(m, "_animationClip", Clip(clips[0]));
			return m;
		}

		static AudioClip[] Sounds(params string[] paths) => Array.ConvertAll(paths, p => Resources.Load<AudioClip>(p));

		static void Example()
		{
			var canvas = Build.Canvas();
			var c = canvas.transform;
			canvas.gameObject.SetActive(false);
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
			Part<MFInput>("MFInput", c);
			Part<MFDownInput>("MFDownInput", c);

			// the ADV story player
			var adv = Part<ADVMain>("ADV", c);
			var go = adv.gameObject;
			var text = Build.Text("Text_adv", c);
			var next = Build.Button("Button_advNext", c, null);
			var click = Build.Add<ClickChecker>(next.gameObject);
			next.onClick.AddListener(click.OnClick);
			var icon = Build.Text("Icon_click", c, "(tap Button_advNext)").gameObject;
			icon.SetActive(false);
			var img = Part<ADVImage>("Image_chara", c);
			Build.Set(img, "_image", Build.Add<Image>(img.gameObject));
			Build.Set(img, "_canvasGroup", Build.Add<CanvasGroup>(img.gameObject));
			adv.sceinario = Fixed.getScenario("Example");
			Build.Set(adv, "_text_main", text);
			Build.Add<CommandBGM>(go);
			var br = Build.Add<CommandBr>(go);
			Build.Set(br, "_text_main", text);
			Build.Set(br, "_clickChecker", click);
			Build.Set(br, "_clickICon", icon);
			var cl = Build.Add<CommandClick>(go);
			Build.Set(cl, "_clickChecker", click);
			Build.Set(cl, "_clickICon", icon);
			var ci = Build.Add<CommandImg>(go);
			Build.Set(ci, "_ADVImage", new[] { img });
			Build.Set(ci, "_imageNameS", new[] { "chara" });
			Build.Set(Build.Add<CommandJump>(go), "_adv", adv);
			Build.Set(Build.Add<CommandEnd>(go), "_dChangeScene", Build.Add<DirectChangeScene>(go));

			// animation: AlphaChange and TextAnime run on for ever, so they sit under a toggle
			var anime = Build.Object("Anime", c, false);
			Build.Toggle("Toggle_anime", c, anime.SetActive);
			var alpha = Part<AlphaChange>("AlphaChange", anime.transform);
			Build.Set(alpha, "_canvasGroup", Build.Add<CanvasGroup>(alpha.gameObject));
			var ta = Build.Add<TextAnime>(anime);
			Build.Set(ta, "_text", new[] { Build.Text("Text_anime", anime.transform) });
			Build.Set(ta, "_content", new[] { "Shephy" });
			Build.Set(ta, "_oneCharTime", new[] { 0.2f });
			Build.Set(ta, "_tate_mode", new[] { false });
			Build.Button("Button_textAnime", anime.transform, () => ta.TextAnime_start(0));
			var nr = Part<NotRotation>("NotRotation", c);
			Build.Set(nr, "_rect", Build.Add<RectTransform>(nr.gameObject));
			var same = Anime("SameAnimation", c, "change1", "change2");
			var sac = Build.Add<SameAnimationChange>(Build.Button("Button_sameAnimation", c, null).gameObject);
			sac.GetComponent<Button>().onClick.AddListener(sac.update);
			Build.Set(sac, "_animator", same.GetComponent<Animator>());
			Build.Set(sac, "animationClip1", Clip("change1"));
			Build.Set(sac, "animationClip2", Clip("change2"));
			var ep = Part<EventPlayer>("EventPlayer", c);
			var dd = Build.Add<DragAndDropFilePass>(ep.gameObject);
			dd.filePass = "Assets/Resources/Sound/se_event.wav";
			Build.Set(ep, "_DandDFilePass", dd);
			var smooth = Part<MSmoothStep>("SmoothStep", c);
			smooth.endPos = 1f;
			smooth.totalTime = 0.5f;
			var swipe = Anime("SwipeAnimation", c, "left1", "left2", "right1", "right2");
			var sa = Build.Add<SwipeAnimation>(swipe.gameObject);
			Build.Set(sa, "leftClip1", Clip("left1"));
			Build.Set(sa, "leftClip2", Clip("left2"));
			Build.Set(sa, "rightClip1", Clip("right1"));
			Build.Set(sa, "rightClip2", Clip("right2"));
			Build.Set(sa, "_animator", swipe.GetComponent<Animator>());
			Build.Set(sa, "_IReStart", smooth.gameObject);
			Build.Set(sa, "_IUpdate_end", ep.gameObject);
			var acc = Anime("Accordion", c, "open", "close");
			var ba = Build.Add<Button_Accordion>(Build.Button("Button_accordion", c, null).gameObject);
			ba.GetComponent<Button>().onClick.AddListener(ba.OnClick);
			Build.Set(ba, "_animator", acc.GetComponent<Animator>());
			Build.Set(ba, "_open", Clip("open"));
			Build.Set(ba, "_close", Clip("close"));

			// scene: Fade, ChangeScene (back to Example once the fade has ended), PhysicalKey (the back key)
			var fade = Build.Object("Fade", c);
			Build.Add<RawImage>(fade);
			Build.Add<CanvasRenderer>(fade);
			Build.Add<Fade>(fade);
			var cs = Build.Add<ChangeScene>(Build.Button("Button_changeScene", c, null).gameObject);
			cs.GetComponent<Button>().onClick.AddListener(cs.update);
			Build.Set(cs, "_iEndGO", fade);
			Build.Set(cs, "_sceneName", "Example");
			var pk = Part<PhysicalKey>("PhysicalKey", c);
			Build.Set(pk, "_go_iDialog", Resources.Load<GameObject>("Scene/Common/DialogZero"));
			Build.Set(pk, "_canvas", canvas);

			// inserts and deleters; the copies land beside their inserter or in Content_basic
			var item = Build.Text("Item", c, "item").gameObject;
			item.SetActive(false);
			var inserts = Build.Object("Inserts", c);
			Build.Set(Part<AutoInsert>("AutoInsert", inserts.transform), "_CopyTarget", item);
			var ti = Part<TimeInsert>("TimeInsert", inserts.transform);
			Build.Set(ti, "_CopyTarget", item);
			Build.Add<OwnEndDeleter>(ti.gameObject);
			var scroll = Part<ScrollRect>("BasicScrollView", c);
			var content = Build.Object("Content_basic", scroll.transform);
			var bs = Build.Add<BasicScrollView>(scroll.gameObject);
			Build.Set(bs, "_content", content);
			Build.Set(bs, "_scrollRect", scroll);
			Build.Button("Button_scrollClear", c, bs.clear);
			var ui = Part<UpdateInsert>("UpdateInsert", c);
			Build.Set(ui, "_CopyTarget", item);
			Build.Set(ui, "_CopyDest", content);
			var di = Part<DestroyInsert>("DestroyInsert", c);
			Build.Set(di, "_CopyTarget", item);
			Build.Set(di, "_CopyDest", inserts);
			var db = Build.Add<DragButton>(Build.Image("DragButton", c).gameObject);
			var ev = new UnityEvent();
			ev.AddListener(ui.update);
			Build.Set(db, "_event", ev);
			var tg = Build.Toggle("Toggle_drag", c);
			var dt = Build.Add<DragToggle>(Build.Image("DragToggle", c).gameObject);
			tg.onValueChanged.AddListener(on => dt.OnValuedChanged());
			ev = new UnityEvent();
			ev.AddListener(di.update);
			Build.Set(dt, "_toggle", tg);
			Build.Set(dt, "_event", ev);
			var cd = Build.Add<CallDeleter>(Build.Button("Button_callDeleter", c, null).gameObject);
			cd.GetComponent<Button>().onClick.AddListener(cd.OnClick);
			Build.Set(cd, "_target", Build.Text("Deleted_byCall", c, "deleted by Button_callDeleter").gameObject);
			var ad = Build.Add<AnimationEndDeleter>(Build.Button("Button_animationEndDeleter", c, null).gameObject);
			ad.GetComponent<Button>().onClick.AddListener(ad.update);
			Build.Set(ad, "_IAnimationEvent", Anime("DeleterAnime", c, "vanish").gameObject);
			Build.Set(ad, "_target", Build.Text("Deleted_afterAnimation", c, "deleted after DeleterAnime").gameObject);
			var ed = Build.Add<EndDeleter>(Build.Button("Button_endDeleter", c, null).gameObject);
			ed.GetComponent<Button>().onClick.AddListener(ed.update);
			Build.Set(ed, "_IEnd", fade);
			Build.Set(ed, "_target", Build.Text("Deleted_afterFade", c, "deleted once Fade has ended").gameObject);

			// sound
			var ap = Part<AutoStopNextPlayer>("AutoStopNextPlayer", c);
			Build.Set(ap, "_audioClip", Sounds("Sound/bgm_auto"));
			Build.Set(ap, "_isLoop", new[] { true });
			Build.Set(ap, "waitSecond", 0.5f);
			var op = Part<OncePlayer>("OncePlayer", c);
			Build.Set(op, "_audioClip", Resources.Load<AudioClip>("Sound/se_once"));
			Build.Set(op, "waitSecond", 1f);
			var sp = Build.Add<StopPlayer>(Build.Button("Button_stopPlayer", c, null).gameObject);
			sp.GetComponent<Button>().onClick.AddListener(sp.update);
			Build.Set(sp, "_event", new UnityEvent());
			Build.Set(sp, "_audioClip", Sounds("Sound/se_stop"));
			Build.Set(sp, "_isLoop", new[] { false });
			Build.Set(sp, "waitSecond", 0.5f);

			// std, file, ui
			Part<MFTime>("MFTime", c);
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
			var fs = Part<FixedScrollView>("FixedScrollView", c);
			fs.content = Build.Add<RectTransform>(Build.Object("Content_fixed", fs.transform));
			for (int i = 0; i < 5; i++) Build.Text("Page" + i, fs.content, "page " + i);
			fs.content.sizeDelta = new Vector2(480, 100);
			fs.horizontal = true;
			fs.vertical = false;
			var camera = Part<Camera>("Camera", c);
			var effect = Build.Text("TapEffect_effect", c, "*").gameObject;
			Build.Add<RectTransform>(effect);
			effect.SetActive(false);
			var te = Part<TapEffect>("TapEffect", c);
			Build.Set(te, "_go_effect", effect);
			Build.Set(te, "_camera", camera);
			Build.Set(te, "_canvas", canvas);

			// Photon callbacks a server would send, and the ads stand-in
			var pn = Part<PlayerName>("PlayerName", c);
			var linker = Part<Linker>("Linker", c);
			Build.Set(linker, "_IGetYield_playerName", pn.gameObject);
			var bl = Part<BreakLinker>("BreakLinker", c);
			Build.Set(bl, "_IUpdate", sp.gameObject);
			Build.Button("Button_roomList", c, () => linker.gameObject.SendMessage("OnReceivedRoomListUpdate"));
			Build.Button("Button_disconnect", c, () => bl.gameObject.SendMessage("OnDisconnectedFromPhoton"));
			var ads = Build.Add<MFUnityADS>(Build.Button("Button_ads", c, null).gameObject);
			ads.GetComponent<Button>().onClick.AddListener(ads.OnClick);
			Build.Set(ads, "_button", ads.GetComponent<Button>());
			Build.Set(ads, "_iUpdate", ep.gameObject);

			canvas.gameObject.SetActive(true);
		}
	}
}
