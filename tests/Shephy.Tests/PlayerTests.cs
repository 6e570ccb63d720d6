/*
 * Drives each player scene through text commands, then checks the printed screen and the values
 * the scene leaves in SaveData, PaymentData and BetweenScenes. Start gives every test a new save
 * file and boots the host. It then sets the first-play flag to FIRST_PLAY_GAME, applies an
 * optional edit to the save dictionary, writes it back and loads the scene. PaidMenu builds on
 * Start by buying the upgrade in the Upgrade scene before it opens Menu. Screens are matched by
 * their heading line or by a control's printed state.
 */
using System;
using Player;
using UnityEngine;
using Xunit;
using Zalletix.Data;

namespace Shephy.Tests {
	// each scene of the player (but Game) started through its builder, driven as a player types
	public class PlayerTests {
		/// <summary>
		/// The save callback runs after FIRST_PLAY is set and before setDic, so a test can override
		/// any key, FIRST_PLAY included, on the fresh dictionary.
		/// </summary>
		static string Start(string scene, Action<System.Collections.Generic.Dictionary<string, object>> save = null) {
			// FreshSave points saves at a new file before Host.Start, so nothing carries over from
			// an earlier test.
			TestSetup.FreshSave();
			Host.Start();
			var dic = SaveData.getDic();
			dic[SaveData.FIRST_PLAY] = (long)SaveData.FIRST_PLAY_GAME;
			save?.Invoke(dic);
			// Written back before Load so the scene reads the edited values.
			SaveData.setDic(dic);
			return Load(scene);
		}

		static string Load(string scene) => TestSetup.Load(scene);

		// the Menu after buying the upgrade: the test's own call makes the store stand-in report the purchase
		static string PaidMenu(Action<System.Collections.Generic.Dictionary<string, object>> save = null) {
			Start("Upgrade", save);
			// Registering the product id before the tap is what lets the purchase go through;
			// UpgradeFailsUnpaid shows the same tap without it reporting PurchasingUnavailable.
			UnityEngine.Purchasing.UnityPurchasing.TestPurchases.Add("plus_upgrade_001");
			Host.Command("tap Button_buy");
			// Checked here so a failed purchase stops in the helper rather than at a later Menu
			// assertion.
			Assert.Equal(1L, (long)PaymentData.getDic()[PaymentData.IS_PAY]);
			return Load("Menu");
		}

		/// <summary>
		/// Convert.ToInt64 takes whatever numeric type the value was stored as, where a direct
		/// (long) unboxing cast would throw on an int.
		/// </summary>
		static long Between(string key) => Convert.ToInt64(BetweenScenes.getDic()[key]);

		[Fact]
		public void LogoPassesToTitle() {
			TestSetup.FreshSave();
			Host.Start();
			Assert.StartsWith("== Title ==", Host.Screen());

			// a saved portrait direction lets the screen turn
			var dic = BetweenScenes.getDic();
			dic[BetweenScenes.DISPLAY_DIRECTION] = 0L;
			BetweenScenes.setDic(dic);
			// Host.Start runs again so the start reads the direction stored just above.
			Host.Start();
			Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		}

		[Fact]
		public void BackOnTitleAsksToQuit() {
			Start("Title");
			// Back on Title opens the exit dialog instead of leaving the scene; its OK button then
			// sets Engine.QuitRequested.
			Assert.Contains("ゲームを終了しますか？", Host.Command("back"));
			Host.Command("tap Dialog_exit/Button_ok");
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void StartMenuSendsToUpgradeWhenNoPlaysAreLeftToday() {
			// The zero play count is dated today, so Text_last is shown and the basic button leads
			// to Upgrade instead of a game.
			var screen = Start("StartMenu", s => { s[SaveData.ONEDAY_GAME_COUNT] = 0L; s[SaveData.ONEDAY_LAST_DATE] = DateTime.Now.Date.ToString(); });
			Assert.Contains("Text_last", screen);
			Assert.StartsWith("== Upgrade ==", Host.Command("tap Button_basic"));
		}

		[Fact]
		public void PracticeMenuStartsThe18TurnPractice() {
			Start("PracticeMenu");
			Assert.Contains("Text_content2", Host.Command("tap Button_practice2"));
			Assert.StartsWith("== Game ==", Host.Command("tap Dialog_practice/Button_ok"));
			// 10 is the game mode the second practice button leaves for the Game scene.
			Assert.Equal(10L, Between(BetweenScenes.GAME_MODE));
		}

		[Fact]
		public void MenuKeepsGalleryAndPlayDataBehindTheUpgrade() {
			Start("Menu");
			// An inactive button answers with a message and no scene change, which the ActiveScene
			// check confirms.
			Assert.Equal("Button_gallery is not active\n", Host.Command("tap Button_gallery"));
			Assert.Equal("Button_playData is not active\n", Host.Command("tap Button_playData"));
			Assert.Equal("Menu", Engine.ActiveScene);
		}

		[Fact]
		public void SettingSavesItsChoices() {
			Start("Setting");
			Host.Command("tap Toggle_LanguageEn");
			Host.Command("tap Toggle_OFFDeck");
			// One left flick lowers BGM to 90, which reads back as 0.9 on the slider after the
			// restart.
			Assert.Contains("Text_bgm: \"90\"", Host.Command("flick Slider_bgm left"));
			Assert.StartsWith("== Menu ==", Host.Command("tap Button_save"));
			Assert.Equal(1L, Between(BetweenScenes.LANGUAGE));
			Assert.Equal(0L, (long)BetweenScenes.getDic()[BetweenScenes.DECK_COUNT]);	// written as an int, read back as a long
			// Restarting before loading Setting shows that the choices come from the save, not
			// from the open scene.
			Host.Start();
			var screen = Load("Setting");
			Assert.Contains("Toggle_OFFDeck: [x]", screen);
			Assert.Contains("Slider_bgm: [slider 0.9]", screen);
		}

		[Fact]
		public void HowToPagesTurnByFlickAndClose() {
			Start("HowTo");
			Assert.Contains("Page1: <howto1>", Host.Command("flick Page0 left"));
			Assert.StartsWith("== Menu ==", Host.Command("tap Button_close"));
		}

		[Fact]
		public void RuleReturnsToTheMenuThatOpenedIt() {
			Start("Menu");
			Assert.StartsWith("== Rule ==", Host.Command("tap Button_rule"));
			// Rule and Credit each return to the Menu that opened them.
			Assert.StartsWith("== Menu ==", Host.Command("tap Button_return"));
			Assert.StartsWith("== Credit ==", Host.Command("tap Button_credit"));
			Assert.StartsWith("== Menu ==", Host.Command("tap Button_return"));
		}

		[Fact]
		public void PlayDataShowsThePlayTime() {
			PaidMenu(s => s[SaveData.BASIC_PLAY_TIME] = 125L);
			var screen = Host.Command("tap Button_playData");
			var lang = aldaTix.Std.CSVReader.getCSV("CSV/language");
			// 125 is expected as 2 and 5 joined by entries 8 and 9 of the language table, which
			// fits 125 = 2 × 60 + 5.
			Assert.Contains("Text_basicTime: \"2" + lang[8]["text"] + "5" + lang[9]["text"] + "\"", screen);
		}

		[Fact]
		public void GalleryShowsTheTappedCardBigAndTurnsPages() {
			PaidMenu();
			Assert.StartsWith("== Gallery ==", Host.Command("tap Button_gallery"));
			Assert.Contains("Image_bigCard: <event11>", Host.Command("tap Card3"));
			Assert.Contains("Text_now: \"2\"", Host.Command("tap Button_right"));
		}

		[Fact]
		public void UpgradeFailsUnpaid() {
			Start("Upgrade");
			Assert.Contains("PurchasingUnavailable", Host.Command("tap Button_buy"));
			Assert.Equal(0L, (long)PaymentData.getDic()[PaymentData.IS_PAY]);
		}

		[Fact]
		public void TransactionReturnsToPostLoves() {
			Start("PostLoves");
			Assert.StartsWith("== Transaction ==", Host.Command("tap Button_syoho"));
			Assert.StartsWith("== PostLoves ==", Host.Command("tap Button_return"));
		}

		[Fact]
		public void SelectEventCardBuildsAHellDeck() {
			Start("SelectEventCard");
			// Cards 4, 5 and 9 are tapped. Text_minusMaxCount then reads 1, and the deck finally
			// saved is 2_3_6_7.
			foreach (var n in new[] { 4, 5, 9 }) Host.Command("tap Card(Clone)#" + n);
			Assert.Contains("Text_minusMaxCount: \"1\"", Host.Command("tap Button_next"));
			Assert.Contains("Text_content1", Host.Command("tap Button_start"));
			Host.Command("tap Button_ok");
			Host.Command("tap Card(Clone)");
			Assert.StartsWith("== Game ==", Host.Command("tap Button_start"));
			Assert.Equal("2_3_6_7", BetweenScenes.getDic()[BetweenScenes.SELECT_EVENT_CARD]);
		}

		[Fact]
		public void PostLovesChapterRuleDialogStartsItsStory() {
			Start("PostLoves");
			Assert.Contains("Button_story", Host.Command("tap Story(Clone)#3"));
			Assert.StartsWith("== PostLoves2 ==", Host.Command("tap Button_story"));
			Assert.Equal(3L, Between(BetweenScenes.GAME_MODE));
			// The bit with value 4 in POST_LOVES_LOOKED must be set after the story opens.
			Assert.NotEqual(0L, (long)SaveData.getDic()[SaveData.POST_LOVES_LOOKED] & 4);
		}

		[Fact]
		public void StoryPagesShowSubtitlesAndSkip() {
			var lines = aldaTix.Std.CSVReader.getCSV("CSV/postloves5");
			// Expected subtitles come from the CSV itself, so the test follows the table's English
			// text.
			Assert.Contains("Subtitle0: \"" + lines[0]["text_en"] + "\"", Start("PostLoves5"));
			Assert.Contains("Subtitle1: \"" + lines[1]["text_en"] + "\"", Host.Command("tap Button_next"));
			Assert.StartsWith("== Game ==", Host.Command("tap Button_skip"));
		}
	}
}
