/*
 * Exercises the shared library components, most of them inside the Example scene loaded through
 * the player host. Most tests start a fresh host and load Example. They then either send host
 * commands and read the returned screen text, or step the engine by frames and simulated seconds
 * with Engine.Frame and Engine.Run, finding objects by name. The stopwatch test builds its watches
 * in code without any scene. The network test runs a loopback listener that accepts connections
 * and never answers, so the time-out path is reached.
 */
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using aldaTix.File;
using aldaTix.i;
using aldaTix.input;
using aldaTix.Std;
using aldaTix.UI;
using aldaTix.Web;
using elteRo.AdvSystem;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Shephy.Tests {
	// the library parts through the player's Example scene
	public class LibraryTests {
		/// <summary>
		/// Returns the first screen after Example loads, which several tests check directly.
		/// </summary>
		static string LoadExample() {
			Host.Start();
			return Host.Command("load Example");
		}

		[Fact]
		public void AdvPlaysTheScenarioOfEveryCommand() {
			var screen = LoadExample();
			Assert.Contains("Text_adv: \"Shephy: the story begins.\"", screen);
			Assert.Contains("Icon_click:", screen);
			Assert.NotNull(GameObject.Find("Image_chara").GetComponent<Image>().sprite);
			// The first line shows with its click icon, the character image has a sprite, and the
			// example BGM plays on one of the ADV sound object's sources.
			Assert.Contains(GameObject.Find("elteRo.AdvSystem.ADVSound").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "bgm_example");

			screen = Host.Command("tap Button_advNext");
			// Advancing jumps to another scenario whose text is added after a line break.
			Assert.Contains("Text_adv: \"Shephy: the story begins.\\nThe jumped-to scenario goes on.\"", screen);

			// an image line whose target or file is not there ends at once
			var maker = (ICommandMaker)GameObject.Find("ADV").GetComponent<CommandImg>();
			// No object is named nobody, so the image command has no target.
			var command = maker.getCommand("@img name=nobody image=Image/example_chara", GameObject.Find("ADV"));
			command.doCommand();
			// One frame is enough for the command to report its end.
			Engine.Frame();
			Assert.True(command.isEnd());

			screen = Host.Command("tap Button_advNext");
			// The last advance ends the scenario and goes back to Title.
			Assert.Equal("Title", Engine.ActiveScene);
			Assert.DoesNotContain("bgm_example", screen);	// the scenario stops its BGM before it ends
		}

		[Fact]
		public void StopPlayerStopsTheLoopingSound() {
			// Example starts bgm_auto looping, and the host lists it as "(playing bgm_auto)" while
			// it sounds.
			Assert.Contains("(playing bgm_auto)", LoadExample());
			Assert.DoesNotContain("(playing bgm_auto)", Host.Command("tap Button_stopPlayer"));
		}

		[Fact]
		public void AnimationThatRunsOnIsShownAsItStands() {
			LoadExample();
			Host.Command("tap Toggle_anime");	// AlphaChange animates for as long as it is on
			var screen = Host.Command("tap Button_textAnime");
			Assert.Contains("Text_anime: \"Shephy: ", screen);
			// Right after the tap only the start of the text shows; after 10 seconds the text has
			// reached "a thousand".
			Assert.DoesNotContain("a thousand", screen);
			Assert.Contains("a thousand", Host.Command("wait 10"));
		}

		/// <summary>
		/// Counts only the direct children of Inserts named Item(Clone) and ignores the others.
		/// </summary>
		static int Items() => GameObject.Find("Inserts").transform.Cast<Transform>().Count(t => t.name == "Item(Clone)");

		[Fact]
		public void TimeInsertCopiesAfterItsTimeAndOwnEndDeleterRemovesIt() {
			LoadExample();
			// Example starts with one item.
			Assert.Equal(1, Items());
			Engine.Run(1.5f);
			Assert.Equal(1, Items());
			Engine.Run(1f);
			// Nothing new appears by 1.5 s, a second item appears by 2.5 s, and the TimeInsert
			// object itself is gone by 3.5 s.
			Assert.Equal(2, Items());
			Assert.NotNull(GameObject.Find("TimeInsert"));
			Engine.Run(1f);
			Assert.Null(GameObject.Find("TimeInsert"));
		}

		[Fact]
		public void FrameStopWatchDropsAGapLongerThanItsThreshold() {
			// The 200 ms sleep is one gap longer than the threshold given to the constructor, so
			// it is not counted and the 100 ms target stays unreached.
			var watch = new FrameStopWatch(50);
			watch.setTargetMilliSec(100);
			watch.reStart();
			Thread.Sleep(200);
			watch.update();
			Assert.False(watch.isTargetMilliSec());

			// A plain StopWatch counts the same 200 ms gap, so it passes its 100 ms target.
			var plain = new StopWatch();
			plain.setTargetMilliSec(100);
			plain.reStart();
			Thread.Sleep(200);
			plain.update();
			Assert.True(plain.isTargetMilliSec());

			// the time paused does not count once it plays again
			plain.reStart();
			plain.pause();
			Thread.Sleep(200);
			plain.play();
			plain.update();
			Assert.False(plain.isTargetMilliSec());
		}

		[Fact]
		public void DestroyInsertCopiesOnceUpdateInsertEveryTime() {
			LoadExample();
			Host.Command("wait 3");
			// After 3 seconds TimeInsert has made its copy, so there are two items.
			Assert.Equal(2, Items());
			Host.Command("tap DragToggle");
			Host.Command("tap DragToggle");
			Host.Command("tap DragButton");
			Host.Command("tap DragButton");
			// The four taps add only one item under Inserts but two children to Content_basic,
			// which shows copy-once against copy-every-time.
			Assert.Equal(3, Items());
			Assert.Equal(2, GameObject.Find("Content_basic").transform.childCount);

			Host.Command("tap Button_scrollClear");
			// The clear button empties Content_basic.
			Assert.Equal(0, GameObject.Find("Content_basic").transform.childCount);
		}

		[Fact]
		public void DeletersWaitForTheirEnd() {
			Host.Start();
			// The scene is loaded and run for one frame so the buttons exist before their onClick
			// handlers are invoked directly.
			Engine.LoadScene("Example");
			Engine.Frame();
			GameObject.Find("Button_endDeleter").GetComponent<Button>().onClick.Invoke();
			GameObject.Find("Button_animationEndDeleter").GetComponent<Button>().onClick.Invoke();
			Engine.Run(0.2f);
			// At 0.2 s both objects are still there while their fade and animation run.
			Assert.NotNull(GameObject.Find("Deleted_afterFade"));
			Assert.NotNull(GameObject.Find("Deleted_afterAnimation"));
			Engine.Run(0.5f);
			// By 0.7 s both are gone.
			Assert.Null(GameObject.Find("Deleted_afterFade"));
			Assert.Null(GameObject.Find("Deleted_afterAnimation"));

			Host.Command("tap Button_callDeleter");
			// Deleting by call removes the object in the same command, with no wait.
			Assert.Null(GameObject.Find("Deleted_byCall"));
		}

		[Fact]
		public void FixedScrollViewTurnsAPageAFlickAndStopsAtTheLast() {
			Assert.Contains("FixedScrollView: [scroll 0,0]", LoadExample());
			// Pages are 500 wide, so one left flick moves the content from 0 to -500.
			Assert.Contains("FixedScrollView: [scroll -500,0]", Host.Command("flick FixedScrollView left"));
			for (int i = 0; i < 4; i++) Host.Command("flick FixedScrollView left");
			var view = GameObject.Find("FixedScrollView").GetComponent<FixedScrollView>();
			// Five flicks in all would pass the end, but the view stops at the last page, index 4
			// at -2000.
			Assert.Equal(-2000f, view.content.anchoredPosition.x, 3);
			Assert.Equal(4, view.getContentIndex());

			// a part-way position snaps to the nearest page, but not while the view still moves fast
			view.content.anchoredPosition = new Vector2(-1300, 0);
			Engine.Frame();
			// -1300 is 200 from page -1500 and 300 from -1000, so one frame snaps it to -1500.
			Assert.Equal(-1500f, view.content.anchoredPosition.x, 3);
			view.velocity = new Vector2(300, 0);
			view.content.anchoredPosition = new Vector2(-130, 0);
			Engine.Frame();
			// With a velocity of 300 set, -130 is left as it is for that frame.
			Assert.Equal(-130f, view.content.anchoredPosition.x, 3);

			// a vertical view snaps to the page its content stands at
			view.velocity = Vector2.zero;
			view.horizontal = false;
			view.vertical = true;
			view.content.sizeDelta = new Vector2(100, 5 * 500 - 20);
			view.content.anchoredPosition = new Vector2(0, 1000);
			Engine.Run(0.1f);
			// At 1000 the content already stands on a page, so it stays there.
			Assert.Equal(1000f, view.content.anchoredPosition.y, 3);

			// with no page shown it stays where it is
			foreach (Transform page in view.content) page.gameObject.SetActive(false);
			// After the pages are hidden, contentUpdate makes the view read its pages again.
			view.contentUpdate();
			Engine.Frame();
			Assert.Equal(1000f, view.content.anchoredPosition.y, 3);
		}

		[Fact]
		public void NotRotationHoldsTheRotationItStartsWith() {
			LoadExample();
			var original = GameObject.Find("NotRotation");
			original.transform.eulerAngles = new Vector3(0, 0, 30);
			var copy = Object.Instantiate(original);
			copy.transform.eulerAngles = new Vector3(0, 0, 90);
			Engine.Frame();
			// The original turned to 30 before the copy was made, so the copy goes back to 30 one
			// frame after being set to 90.
			Assert.Equal(30f, copy.transform.eulerAngles.z, 3);
		}

		[Fact]
		public void CheckTextureReadsTheSavedFileAndGivesNoneForAMissingOne() {
			LoadExample();
			Assert.Contains("Image_file: <example.png>", Host.Command("tap Button_checkTexture"));
			var getter = new GetterITexture();
			getter.set("/missing.png");
			// A path with no file gives null from the getter instead of a texture.
			Assert.Null(getter.getter().get());
		}

		/// <summary>
		/// Keeps the WWW handed to accessed, so the test can see that the callback ran.
		/// </summary>
		class Receiver : IAccessReceive {
			public WWW www;
			public void accessBefore() { }
			public bool accessing() => true;
			public IEnumerator accessed(WWW www) { this.www = www; yield break; }
			public bool accessBreak() => true;
		}

		[Fact]
		public void MinimumAccessGivesUpAtItsTimeOut() {
			LoadExample();
			// Port 0 lets the OS pick a free port, which is read back from LocalEndpoint for the
			// URL.
			var server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();	// takes the connection and never answers
			try {
				var access = MinimumAccess.GetInstance();
				var receiver = new Receiver();
				access.setReceive(receiver);
				access.setTimeOut(100);
				access.StartCoroutine(access.access("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/"));
				// A 100 time-out against a listener that never replies; one simulated second is
				// enough for it to expire.
				Engine.Run(1f);
				Assert.True(access.isTimeOut());
				// The receiver still got a WWW, so accessed is called on the time-out path too.
				Assert.NotNull(receiver.www);
			} finally {
				// The listener is stopped in finally, so its port is released even when an
				// assertion fails.
				server.Stop();
			}
		}

		/// <summary>
		/// Presses at from for one frame and releases at from + by on the next, so the whole move
		/// takes one frame.
		/// </summary>
		static void Move(Vector3 from, Vector3 by) {
			Engine.SetMouse(from, true);
			Engine.Frame();
			Engine.SetMouse(from + by, false);
			Engine.Frame();
		}

		[Fact]
		public void MFInputTellsSwipeFromFlickAndItsDirection() {
			LoadExample();
			// a slow drag to the right is a swipe: SwipeAnimation plays its right clips through to EventPlayer's sound
			Host.Command("drag SwipeAnimation SwipeAnimation");
			Assert.Equal(MFInput.DirectionType.Right, MFInput.nowDirection);
			Assert.Contains(GameObject.Find("aldaTix.Sound.Sound").GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "se_event");

			var p = new Vector3(640, 200, 0);
			// 500 units in a single frame is fast enough to count as a flick.
			Move(p, new Vector3(-500, 0, 0));
			Assert.Equal(MFInput.InputType.Flick, MFInput.nowType);
			Assert.Equal(MFInput.DirectionType.Left, MFInput.nowDirection);

			// 130 degrees is up; left begins past 135
			Move(p, new Vector3(-64.3f, 76.6f, 0));
			Assert.Equal(MFInput.InputType.Swipe, MFInput.nowType);
			Assert.Equal(MFInput.DirectionType.Up, MFInput.nowDirection);

			// the button let go far from where it went down: MFDownInput reports no swipe while nothing is held
			Engine.Frame();
			Assert.Equal(MFDownInput.InputType.Non, MFDownInput.nowType);
		}
	}
}
