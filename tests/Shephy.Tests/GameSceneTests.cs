using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using Zalletix.Data;
using Zalletix.Game;

namespace Shephy.Tests {
	public class GameSceneTests {
		// a fresh player whose next game is in the given mode; tutorial done unless asked
		static void StartGame(long mode, bool tutorialDone = true) {
			Engine.Reset();
			GameController._navigationCount = 0;
			GameController._goNavigation = null;
			Host.Start();
			var save = SaveData.getDic();
			save[SaveData.FIRST_PLAY] = tutorialDone ? (long)SaveData.FIRST_PLAY_GAME : 0L;
			SaveData.setDic(save);
			var between = BetweenScenes.getDic();
			between[BetweenScenes.GAME_MODE] = mode;
			BetweenScenes.setDic(between);
			BreakData.Init();
			var brk = BreakData.getDic();
			brk[BreakData.IS_SAVE] = 0L;	// no game left by another test to resume
			BreakData.setDic(brk);
			Host.Command("load Game");
		}

		[Fact]
		public void BasicGameCardIsPlayedByFlickingItUp() {
			StartGame((long)Std.GameMode.BASIC);
			Deal(CardEvent.Type.MULTIPLY, CardSheep.Group.ONE);
			Assert.Contains("Hand0: <event02>", Host.Screen());
			Assert.DoesNotContain("Field1: <", Host.Screen());

			var screen = Host.Command("flick Hand0 up");

			Assert.Contains("Field1: <h3_", screen);
			Assert.Equal(1L, (long)BetweenScenes.getDic()[BetweenScenes.GAME_CARD_USE_COUNT]);
			Assert.Single(ManagerDeck.getTrashCardDraw());
			Assert.Equal(5, ManagerHandCard.getCopyHandCard().Count);
		}

		// the hand put back on the deck behind the given card, the field set to the given sheep, and the hand drawn again
		static void Deal(CardEvent.Type first, params CardSheep.Group[] field) {
			var cards = ManagerHandCard.getCopyHandCard().Concat(ManagerDeck.getCopyDeckCard()).OrderBy(c => c.type != first).ToList();
			foreach (var c in ManagerHandCard.getCopyHandCard()) ManagerHandCard.remove(c);
			ManagerDeck.setDeck(cards);
			foreach (var cs in ManagerField.getCopyFieldCard()) { ManagerField.removeFieldCard(cs); ManagerSheepMountain.setSheepCard(cs); }
			foreach (var g in field) {
				var cs = ManagerSheepMountain.getSheepDeckDraw()[(int)g];
				ManagerSheepMountain.removeSheepDeck(cs);
				ManagerField.setFieldCard(cs);
			}
			Controller.updateHandCard();
			Host.Command("show");
		}

		[Fact]
		public void DominionToAThousandClearsAndShowsTheRecords() {
			StartGame((long)Std.GameMode.BASIC);
			Deal(CardEvent.Type.DOMINION, CardSheep.Group.THREE_HUNDRED, CardSheep.Group.THREE_HUNDRED, CardSheep.Group.THREE_HUNDRED, CardSheep.Group.HUNDRED);
			foreach (var line in new[] { "tap Hand0", "tap Field0", "tap Field1", "tap Field2", "tap Field3" })
				Host.Command(line);

			var screen = Host.Command("flick Hand0 up");

			Assert.Contains("Field0: <h1000_", screen);
			Assert.Contains("Result_image: <result_win>", screen);
			Assert.Contains("Result_basic_CardCount: \"1\"", screen);
			Assert.Contains("Result_basic_LiveSheepCount: \"1000\"", screen);
			Assert.Equal(1L, (long)SaveData.getDic()[SaveData.BASIC_MODE_CLEAR]);
			Assert.Equal(0L, (long)BreakData.getDic()[BreakData.IS_SAVE]);
		}

		[Fact]
		public void TutorialIsPlayedThroughItsNavigationSteps() {
			StartGame((long)Std.GameMode.TUTORIAL, false);
			Assert.Contains("Nav2_image", Host.Screen());
			foreach (var line in new[] {
				"tap Nav_next", "tap Nav_next", "tap Nav_close", "hold Hand0 1.5", "tap HandCardInfo_close", "tap Nav_close",
				"tap Hand0", "tap Field1", "flick Hand0 up",	// Be Fruitful on a 3
				"tap Nav_next", "tap Nav_next", "tap Nav_close", "tap Hand0", "tap Field4", "tap Field5", "flick Hand0 up",	// Fill the Earth
				"tap Nav_close", "tap Hand0", "tap Field0", "tap Field1", "tap Field2", "tap Field3", "tap Field4", "tap Field5",
				"flick Hand0 down", "tap Button",	// Dominion picks the 10
				"tap Nav_next", "tap Nav_close", "tap Hand3", "flick Hand3 up",	// Multiply
				"tap Nav_close", "tap Hand2", "tap Field1", "flick Hand2 up" })	// Golden Hooves on the 3
				Assert.DoesNotContain("not active", Host.Command(line));

			Assert.Equal(new[] { CardSheep.Group.TEN, CardSheep.Group.TEN }, ManagerField.getCopyFieldCard().Select(c => c.group));
			Host.Command("tap Nav_end");
			Assert.Equal((long)SaveData.FIRST_PLAY_GAME, (long)SaveData.getDic()[SaveData.FIRST_PLAY] & SaveData.FIRST_PLAY_GAME);
		}

		[Fact]
		public void QuitGameIsResumedOnTheNextStart() {
			StartGame((long)Std.GameMode.BASIC);
			var hand = string.Join(",", ManagerHandCard.getCopyHandCard().Select(c => c.type));
			Assert.Equal(1L, (long)BreakData.getDic()[BreakData.IS_SAVE]);

			Engine.Reset();
			Host.Start();
			Host.Command("load Game");

			Assert.Equal(hand, string.Join(",", ManagerHandCard.getCopyHandCard().Select(c => c.type)));
		}
	}
}
