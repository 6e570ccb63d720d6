/*
 * Drives the Game scene end to end through the player host. Each test resets the save and starts
 * from the Title. It then sends text commands such as tap, flick, drag and hold. It checks the
 * screen text each command returns, along with the BetweenScenes, SaveData and BreakData stores
 * and the card managers. StartGame and Deal are the shared setup, and Deal must run after
 * StartGame because it works on the hand and deck of the running game. Deal reorders those cards
 * so a chosen card is drawn first and the field holds known sheep.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using Zalletix.Data;
using Zalletix.Game;

namespace Shephy.Tests {
	public class GameSceneTests {
		// a fresh player that starts its game from the Title as a player would: the tutorial on the first start, else Basic from the StartMenu
		static void StartGame(bool tutorialDone = true) {
			TestSetup.FreshSave();
			// GameController's navigation counter and pending navigation are static, so they are
			// cleared here; otherwise one test's tutorial progress would carry into the next.
			GameController._navigationCount = 0;
			GameController._goNavigation = null;
			Host.Start();
			if (tutorialDone) {
				var save = SaveData.getDic();
				// The value is stored as a long because the tests read it back with (long) casts,
				// and unboxing a boxed int as long throws.
				save[SaveData.FIRST_PLAY] = (long)SaveData.FIRST_PLAY_GAME;
				SaveData.setDic(save);
			}
			Host.Command("tap Button_start");
			if (tutorialDone) {
				Host.Command("tap Button_basic");
				Host.Command("tap Button_ok");
			}
			// Every caller needs to be in the Game scene, so a wrong path through the menus fails
			// here rather than at a later command.
			Assert.Equal("Game", Engine.ActiveScene);
		}

		[Fact]
		public void BasicGameCardIsPlayedByFlickingItUp() {
			StartGame();
			Deal(CardEvent.Type.MULTIPLY, CardSheep.Group.ONE);
			// Deal put Multiply first, so it is drawn into hand slot 0 and shown as event02, and
			// only field slot 0 holds a sheep.
			Assert.Contains("Hand0: <event02>", Host.Screen());
			Assert.DoesNotContain("Field1: <", Host.Screen());

			var screen = Host.Command("flick Hand0 up");

			// Multiply puts a 3 in the next field slot, the use count becomes 1, the card lands in
			// the discard and the hand is back at five cards.
			Assert.Contains("Field1: <h3_", screen);
			Assert.Equal(1L, (long)BetweenScenes.getDic()[BetweenScenes.GAME_CARD_USE_COUNT]);
			Assert.Single(ManagerDeck.getTrashCardDraw());
			Assert.Equal(5, ManagerHandCard.getCopyHandCard().Count);
		}

		// the hand put back on the deck behind the given card, the field set to the given sheep, and the hand drawn again
		static void Deal(CardEvent.Type first, params CardSheep.Group[] field) {
			// The key c.type != first is false for the wanted type, and OrderBy is stable with
			// false before true. That moves every card of that type to the front and keeps the
			// rest in their old order.
			var cards = ManagerHandCard.getCopyHandCard().Concat(ManagerDeck.getCopyDeckCard()).OrderBy(c => c.type != first).ToList();
			// The hand is emptied before the deck is set, so updateHandCard draws all of its cards
			// from the reordered deck top.
			foreach (var c in ManagerHandCard.getCopyHandCard()) ManagerHandCard.remove(c);
			ManagerDeck.setDeck(cards);
			TestSetup.SetField(field);
			Controller.updateHandCard();
			// The show command makes the host's screen reflect the new hand and field before the
			// test reads it.
			Host.Command("show");
		}

		[Fact]
		public void SheepAreSwappedByDragAndNoMarkStays() {
			StartGame();
			Deal(CardEvent.Type.MULTIPLY, CardSheep.Group.ONE, CardSheep.Group.TEN);

			// Dragging field slot 0 onto slot 1 swaps the 1 and the 10.
			var screen = Host.Command("drag Field0 Field1");

			Assert.Contains("Field0: <h10_", screen);
			Assert.Contains("Field1: <h1_", screen);
			Assert.DoesNotContain("Field1_", screen);	// no mark on the card dropped on
		}

		[Fact]
		public void DominionToAThousandClearsAndShowsTheRecords() {
			StartGame();
			// Three 300s and a 100 sum to 1000, so Dominion over all four merges them into one
			// thousand-sheep card, which wins a Basic game.
			Deal(CardEvent.Type.DOMINION, CardSheep.Group.THREE_HUNDRED, CardSheep.Group.THREE_HUNDRED, CardSheep.Group.THREE_HUNDRED, CardSheep.Group.HUNDRED);
			// The card is selected first and then each of the four sheep, before the flick plays
			// it.
			foreach (var line in new[] { "tap Hand0", "tap Field0", "tap Field1", "tap Field2", "tap Field3" })
				Host.Command(line);

			var screen = Host.Command("flick Hand0 up");

			Assert.Contains("Field0: <h1000_", screen);
			Assert.Contains("Result_image: <result_win>", screen);
			Assert.Contains("Result_basic_CardCount: \"1\"", screen);
			Assert.Contains("Result_basic_LiveSheepCount: \"1000\"", screen);
			Assert.Equal(1L, (long)SaveData.getDic()[SaveData.BASIC_MODE_CLEAR]);
			// Clearing records the Basic clear in SaveData and leaves BreakData's IS_SAVE at 0,
			// where a running game has it at 1.
			Assert.Equal(0L, (long)BreakData.getDic()[BreakData.IS_SAVE]);
		}

		[Fact]
		public void TutorialIsPlayedThroughItsNavigationSteps() {
			// Passing false skips writing FIRST_PLAY, so the start button leads into the tutorial
			// mode.
			StartGame(false);
			Assert.Equal((long)Std.GameMode.TUTORIAL, (long)BetweenScenes.getDic()[BetweenScenes.GAME_MODE]);
			Assert.Contains("Nav2_image", Host.Screen());
			// The loop fails at the first reply that contains "not active", so each step checks
			// that the guide left the next control usable.
			foreach (var line in new[] {
				"tap Nav_next", "tap Nav_next", "tap Nav_close", "hold Hand0 1.5", "tap HandCardInfo_close", "tap Nav_close",
				"tap Hand0", "tap Field1", "flick Hand0 up",	// Be Fruitful on a 3
				"tap Nav_next", "tap Nav_next", "tap Nav_close", "tap Hand0", "tap Field4", "tap Field5", "flick Hand0 up",	// Fill the Earth
				"tap Nav_close", "tap Hand0", "tap Field0", "tap Field1", "tap Field2", "tap Field3", "tap Field4", "tap Field5",
				"flick Hand0 down", "tap Button",	// Dominion picks the 10
				"tap Nav_next", "tap Nav_close", "tap Hand3", "flick Hand3 up",	// Multiply
				"tap Nav_close", "tap Hand2", "tap Field1", "flick Hand2 up" })	// Golden Hooves on the 3
				Assert.DoesNotContain("not active", Host.Command(line));

			// After the scripted plays, the field holds exactly two 10s.
			Assert.Equal(new[] { CardSheep.Group.TEN, CardSheep.Group.TEN }, ManagerField.getCopyFieldCard().Select(c => c.group));
			Host.Command("tap Nav_end");
			// FIRST_PLAY is read as bit flags: the AND checks only that Nav_end set the game bit,
			// and other bits may be set too.
			Assert.Equal((long)SaveData.FIRST_PLAY_GAME, (long)SaveData.getDic()[SaveData.FIRST_PLAY] & SaveData.FIRST_PLAY_GAME);

			// the guide is over: the next card brings no page back, and the game's Menu opens
			Host.Command("tap Hand4");
			Host.Command("tap Field0");
			// No Nav object appears in the reply after a card played past the end of the guide.
			Assert.DoesNotContain("Nav", Host.Command("flick Hand4 up"));
			Assert.Equal(3, ManagerField.getCopyFieldCard().Count);
			Assert.Contains("Menu_close", Host.Command("tap Menu"));
		}

		[Fact]
		public void TutorialStartsAfreshBesideASuspendedGame() {
			StartGame();
			Deal(CardEvent.Type.MULTIPLY, CardSheep.Group.ONE);
			Host.Command("flick Hand0 up");
			// One card played in a Basic game is counted in BreakData for the suspended game.
			Assert.Equal(1L, (long)BreakData.getDic()[BreakData.GAME_CARD_USE_COUNT]);
			TestSetup.Load("PracticeMenu");
			Host.Command("tap Button_tutorial");
			Assert.StartsWith("== Game ==", Host.Command("tap Button_ok"));
			// The tutorial starts its own count at 0 in BetweenScenes instead of taking the
			// suspended game's 1.
			Assert.Equal(0L, (long)BetweenScenes.getDic()[BetweenScenes.GAME_CARD_USE_COUNT]);
		}

		[Fact]
		public void UnderstandingPlaysCardAfterCardFromTheWholeDeckInHand() {
			StartGame();
			// A Basic game's menu has no Menu_retryUpgrade entry.
			Assert.DoesNotContain("Menu_retryUpgrade", Host.Command("tap Menu"));
			Host.Command("tap Menu_gameEnd");
			Host.Command("tap Dialog_confirm_yes");
			// From the Title, this path goes through the story screens to the sixth Story entry
			// and skips its story, which starts the Understanding mode.
			foreach (var line in new[] { "tap Button_start", "tap Button_postLoves", "tap Story(Clone)#6", "tap Button_story", "tap Button_skip" })
				Host.Command(line);
			Assert.Equal((long)Std.GameMode.UNDERSTANDING, (long)BetweenScenes.getDic()[BetweenScenes.GAME_MODE]);
			// In this mode the whole 22-card deck is held in hand.
			Assert.Equal(22, ManagerHandCard.getCopyHandCard().Count);
			string Card(CardEvent.Type t) {	// as the screen names the n-th card
				int i = ManagerHandCard.getCopyHandCard().FindIndex(c => c.type == t);
				// Clones after the first carry a #n suffix counted from 1: index 0 has no suffix,
				// and index 2 is "#3".
				return "HandScroll_card(Clone)" + (i == 0 ? "" : "#" + (i + 1));
			}

			Host.Command("flick " + Card(CardEvent.Type.MULTIPLY) + " up");
			var fruitful = Card(CardEvent.Type.BE_FRUITFUL);	// the hand is drawn anew after each card
			foreach (var line in new[] { "tap " + fruitful, "tap Field1", "flick " + fruitful + " up" })
				Host.Command(line);

			// Multiply added a 3 in slot 1, and Be Fruitful on slot 1 copied it, giving 1, 3, 3.
			Assert.Equal(new[] { CardSheep.Group.ONE, CardSheep.Group.THREE, CardSheep.Group.THREE }, ManagerField.getCopyFieldCard().Select(c => c.group));
			// The two played cards leave 20 in hand, so played cards are not replaced in this
			// mode.
			Assert.Equal(20, ManagerHandCard.getCopyHandCard().Count);

			// the last card of the turn: the discards come back as the new hand, which takes taps at once
			foreach (var c in ManagerHandCard.getCopyHandCard().Where(c => c.type != CardEvent.Type.FILL_THE_EARTH)) { ManagerHandCard.remove(c); ManagerDeck.setTrashCard(c); }
			Controller.updateHandCard();
			Host.Command("flick " + Card(CardEvent.Type.FILL_THE_EARTH) + " up");
			Host.Command("tap Dialog_confirm_yes");	// with no slot chosen
			// The last card ends the turn, so Turn becomes 1.
			Assert.Equal(1, Controller.Turn);
			var sheepDog = Card(CardEvent.Type.SHEEP_DOG);
			// The tapped Sheep Dog must show as chosen at once; the check looks for the chosen
			// marker on the line under its entry.
			Assert.Contains(sheepDog + ": <event16>\n  HandScroll_card_chosen", Host.Command("tap " + sheepDog));
		}

		[Fact]
		public void QuitGameIsResumedOnTheNextStart() {
			StartGame();
			// The hand is recorded by card type only, in order, to compare after the resume.
			var hand = string.Join(",", ManagerHandCard.getCopyHandCard().Select(c => c.type));
			// A running game is already stored as suspended (IS_SAVE 1) right after it starts.
			Assert.Equal(1L, (long)BreakData.getDic()[BreakData.IS_SAVE]);

			// The host restarts without FreshSave, so the suspended game is still in the save.
			Host.Start();
			var lang = aldaTix.Std.CSVReader.getCSV("CSV/language");
			// The start tap shows the text from row 2 of the language table, and OK then resumes
			// into the Game scene.
			Assert.Contains(lang[2]["text"], Host.Command("tap Button_start"));
			Assert.StartsWith("== Game ==", Host.Command("tap Button_ok"));

			// The resumed hand matches the one before the restart, type for type and in order.
			Assert.Equal(hand, string.Join(",", ManagerHandCard.getCopyHandCard().Select(c => c.type)));
		}
	}
}
