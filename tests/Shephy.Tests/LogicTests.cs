/*
 * Tests the card rules without any scene. Each test starts a new game by writing the mode to
 * BetweenScenes and resetting Controller through a mode checker. It then places sheep on the field
 * and cards in hand directly. Cards run through getCard, canUpdate, update and endProcess, and the
 * test checks the field ranks, the hand, the discard and exclusion piles, and the checker's clear
 * and game-over answers. The managers are used as static types, so all state is shared. The
 * constructor starts a Basic game before each test, and a test for another mode calls Start again
 * with that mode's checker.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zalletix.Data;
using T = Shephy.CardEvent.Type;
using G = Shephy.CardSheep.Group;
using S = Shephy.canUpdateState;
using GameMode = Shephy.Std.GameMode;

namespace Shephy.Tests {
	public class LogicTests {
		// A new game of the mode, as GameController starts it (without the hand refill).
		static IChecker Start(GameMode mode, IChecker ck = null) {
			// The mode and a zero use count go into BetweenScenes first; the practice modes' clear
			// depends on that count.
			var dic = BetweenScenes.getDic();
			dic[BetweenScenes.GAME_MODE] = (long)mode;
			dic[BetweenScenes.GAME_CARD_USE_COUNT] = 0L;
			BetweenScenes.setDic(dic);
			ck = ck ?? new CheckBasic();
			// The hand limit goes back to five in case a test lifted it.
			ManagerHandCard.limitBreak(false);
			// Controller.reset goes through funcReset here, which is how each checker builds its
			// own deck and field (Dark Ages has 23 cards, Hell only the chosen ones).
			Controller.funcReset = ck.reset;
			// The hand refill is replaced by a no-op, so the hand holds only what Hand and Again
			// put there.
			Controller.funcUpdateHandCard = () => { };
			Controller.reset();
			return ck;
		}

		static void Field(params G[] groups) => TestSetup.SetField(groups);

		/// <summary>
		/// The field ranks in slot order.
		/// </summary>
		static List<G> Groups() => ManagerField.getCopyFieldCard().Select(cs => cs.group).ToList();

		static CardEvent Hand(T type) {
			// First throws if the deck holds no card of the type left, so a card already played
			// must come back through Again.
			var ce = ManagerDeck.getCopyDeckCard().First(c => c.type == type);
			ManagerDeck.RemoveDeckCard(ce);
			ManagerHandCard.setHandCard(ce);
			return ce;
		}

		// MakeISelector's basic flow: getCard -> canUpdate -> update -> endProcess.
		static S Play(CardEvent ce, params int[] sel) {
			// sel holds the chosen slots or cards in the order they were picked.
			var ice = Std.getCard(sel.ToList(), ce);
			var st = ice.canUpdate();
			// A NO answer leaves the card unplayed in hand. Any other answer, NO_EFFECT and
			// PART_EFFECT included, plays it, and endProcess(true) takes it out of the hand
			// (AllPurposeSheepCopies shows false keeps it).
			if (st != S.NO) { ice.update(); ice.endProcess(true); }
			return st;
		}

		static S Play(T type, params int[] sel) => Play(Hand(type), sel);

		// The deck holds one of most cards: take a used one back from the discard.
		static CardEvent Again(CardEvent ce) {
			// The card must already be in the discard from an earlier Play.
			ManagerDeck.removeTrashCard(ce);
			ManagerHandCard.setHandCard(ce);
			return ce;
		}

		/// <summary>
		/// xUnit makes a new instance for each test, so every test begins from a fresh Basic game.
		/// </summary>
		public LogicTests() { Start(GameMode.BASIC); }

		[Fact]
		public void NewGame() {
			Assert.Equal(new[] { G.ONE }, Groups());
			var deck = ManagerDeck.getCopyDeckCard();
			Assert.Equal(22, deck.Count);
			// The three Be Fruitful cards are told apart by design numbers 0 to 2.
			Assert.Equal(new[] { 0, 1, 2 }, deck.Where(c => c.type == T.BE_FRUITFUL).Select(c => c.designNo).OrderBy(d => d));
			Assert.Equal(2, deck.Count(c => c.type == T.DOMINION));
			// Mutton joins the deck only in Dark Ages.
			Assert.DoesNotContain(deck, c => c.type == T.MUTTON);
			// With one 1 on the field, 6 ones remain in the pile.
			Assert.Equal(6, ManagerSheepMountain.getRemainingSheepCard(G.ONE));
			Assert.Equal(0, Controller.Turn);
		}

		[Fact]
		public void BeFruitful() {
			Field(G.ONE, G.TEN);
			Assert.Equal(S.NO, Play(T.BE_FRUITFUL));
			// With no sheep chosen, the card is refused and stays in hand, so getCard(0) replays
			// the same card on the 10.
			Assert.Equal(S.YES, Play(ManagerHandCard.getCard(0), 1));
			Assert.Equal(new[] { G.ONE, G.TEN, G.TEN }, Groups());
			Assert.Contains(ManagerDeck.getTrashCardDraw(), c => c.type == T.BE_FRUITFUL);
			Assert.Empty(ManagerHandCard.getCopyHandCard());
			Field(G.ONE, G.ONE, G.ONE, G.ONE, G.ONE, G.ONE, G.ONE);
			// A field of seven has no room for a copy, so the answer is NO_EFFECT, the card is
			// still played, and the field stays at 7.
			Assert.Equal(S.NO_EFFECT, Play(T.BE_FRUITFUL));
			Assert.Equal(7, Groups().Count);
		}

		[Fact]
		public void MultiplyFromEmptyPile() {
			var ce = Hand(T.MULTIPLY);
			Assert.Equal(S.YES, Play(ce));
			Assert.Equal(new[] { G.ONE, G.THREE }, Groups());
			Field(G.THREE, G.THREE, G.THREE, G.THREE, G.THREE, G.THREE, G.THREE);
			ManagerField.removeFieldCard(ManagerField.getFieldCard(0));
			// With one of seven 3s removed there is room for a sixth sheep again, yet Multiply
			// answers NO_EFFECT and the field keeps six.
			Assert.Equal(S.NO_EFFECT, Play(Again(ce)));
			Assert.Equal(6, Groups().Count);
		}

		[Fact]
		public void FillTheEarth() {
			var ce = Hand(T.FILL_THE_EARTH);
			var ice = Std.getCard(new List<int>(), ce);
			var d = ice.checkSelectCard(0);
			// An occupied slot reports Field 0, while choosing an empty slot turns Yes on.
			Assert.Equal(0, d["Field"]);
			d = ice.checkSelectCard(3);
			Assert.Equal(1, d["Yes"]);
			Assert.Equal(S.NO_EFFECT, Std.getCard(new List<int>(), ce).canUpdate());
			// Empty slots 1 and 2 gain a 1 each.
			Assert.Equal(S.YES, Play(ce, 1, 2));
			Assert.Equal(new[] { G.ONE, G.ONE, G.ONE }, Groups());
			Field(G.ONE, G.ONE, G.ONE, G.ONE, G.ONE, G.ONE);
			ManagerField.removeFieldCard(ManagerField.getFieldCard(0));
			// Of the two slots chosen, only one sheep is placed, so the answer is PART_EFFECT and
			// the field holds six.
			Assert.Equal(S.PART_EFFECT, Play(Again(ce), 5, 6));
			Assert.Equal(6, Groups().Count);
		}

		[Fact]
		public void DominionTotal() {
			Field(G.THREE, G.THREE, G.THREE, G.ONE, G.ONE);
			var ce = Hand(T.DOMINION);
			var ice = Std.getCard(new List<int>(), ce);
			Assert.Equal(0, ice.checkSelectCard(-1)["Yes"]);
			// The first check leaves Yes off, and picking slot 4 turns it on.
			Assert.Equal(1, ice.checkSelectCard(4)["Yes"]);
			// Slots 0 and 3 hold 3+1=4 sheep, so the merge loses sheep; all four hold 3+3+3+1=10,
			// which merges exactly into a 10.
			Assert.Equal(S.LOSE_SHEEP, Std.getCard(new List<int> { 0, 3 }, ce).canUpdate());
			var dom = Std.getCard(new List<int> { 0, 1, 2, 3 }, ce);
			Assert.Equal(S.YES, dom.canUpdate());
			dom.update();
			// update only marks the four as Dead in the reserve; the field keeps all five until
			// endProcess.
			Assert.Equal(new[] { 0, 1, 2, 3 }, ManagerField.getCopyReserve()[ManagerField.reserveNumber.Dead]);
			Assert.Equal(5, Groups().Count);
			dom.endProcess(true);
			Assert.Equal(10, dom.deadSheepCount());
			// The four merged sheep count as 10 dead, and the 1 in slot 4 stays beside the new 10.
			Assert.Equal(new[] { G.ONE, G.TEN }, Groups());
			// flicked down: the chosen sheep (group - 100) instead of the highest
			Assert.Equal(S.LOSE_SHEEP, Play(T.DOMINION, (int)G.THREE - 100, 0, 1));
			// Slots 0 and 1 hold 1+10=11 sheep, merged into the chosen 3 with sheep lost.
			Assert.Equal(new[] { G.THREE }, Groups());
		}

		[Fact]
		public void Flourish() {
			Field(G.ONE, G.TEN);
			var ce = Hand(T.FLOURISH);
			var d = Std.getCard(new List<int>(), ce).checkSelectCard(-1);
			Assert.Equal(0, d["0"]);
			// The 1 in slot 0 cannot be chosen, but the 10 in slot 1 can.
			Assert.Equal(1, d["1"]);
			Assert.Equal(S.YES, Play(ce, 1));
			// Flourish on the 10 adds three 3s.
			Assert.Equal(new[] { G.ONE, G.TEN, G.THREE, G.THREE, G.THREE }, Groups());
			Assert.Equal(S.PART_EFFECT, Play(Again(ce), 1));
			// Five sheep leave room for only two of the three, so the answer is PART_EFFECT and
			// the field reaches 7.
			Assert.Equal(7, Groups().Count);
		}

		[Fact]
		public void GoldenHoovesSkipsTopRank() {
			Field(G.ONE, G.THREE, G.TEN, G.TEN);
			var ce = Hand(T.GOLDEN_HOOVES);
			var d = Std.getCard(new List<int>(), ce).checkSelectCard(-1);
			// Only sheep below the highest rank on the field can be picked: the 1 and the 3, but
			// neither 10.
			Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { d["0"], d["1"], d["2"], d["3"] });
			Assert.Equal(S.NO, Std.getCard(new List<int> { 2 }, ce).canUpdate());
			Assert.Equal(S.YES, Play(ce, 0, 1));
			// Each chosen sheep goes up one rank, 1 to 3 and 3 to 10.
			Assert.Equal(new[] { G.THREE, G.TEN, G.TEN, G.TEN }, Groups());
		}

		[Theory]
		[InlineData(T.FALLING_RACK, new[] { 1 }, new[] { G.ONE, G.TEN, G.TEN, G.THIRTY })]
		[InlineData(T.LIGHTNING, new[] { 4 }, new[] { G.ONE, G.THREE, G.TEN, G.TEN })]
		[InlineData(T.STORM, new[] { 0, 4 }, new[] { G.THREE, G.TEN, G.TEN })]
		[InlineData(T.METEOR, new[] { 0, 1, 2 }, new[] { G.TEN, G.THIRTY })]
		[InlineData(T.SHEPHION, new int[0], new G[0])]
		[InlineData(T.PLAGUE, new[] { 2 }, new[] { G.ONE, G.THREE, G.THIRTY })]
		[InlineData(T.CROWDING, new[] { 0, 1, 2 }, new[] { G.TEN, G.THIRTY })]
		[InlineData(T.SLUMP, new[] { 0, 1 }, new[] { G.TEN, G.TEN, G.THIRTY })]
		public void Disasters(T type, int[] sel, G[] left) {
			// Every row plays one disaster on the same field of 1, 3, 10, 10, 30; for example
			// Storm on slots 0 and 4 removes the 1 and the 30.
			Field(G.ONE, G.THREE, G.TEN, G.TEN, G.THIRTY);
			Assert.Equal(S.YES, Play(type, sel));
			Assert.Equal(left, Groups());
			// Meteor goes to the exclusion pile, and each other disaster goes to the discard.
			Assert.Contains(type == T.METEOR ? ManagerDeck.getExclusionDraw() : ManagerDeck.getTrashCardDraw(), c => c.type == type);
		}

		[Fact]
		public void DisasterChoiceMustBeComplete() {
			Field(G.ONE, G.THREE, G.TEN, G.TEN, G.THIRTY);
			var storm = Hand(T.STORM);
			var ice = Std.getCard(new List<int>(), storm);
			ice.checkSelectCard(-1);
			ice.checkSelectCard(0);
			Assert.Equal(1, ice.checkSelectCard(1)["Yes"]);
			// After slots 0 and 1, Yes is on, and a third pick at slot 2 is refused.
			Assert.Equal(0, ice.checkSelectCard(2)["Field"]);
			// Storm with one slot, Lightning on slot 2 instead of the 30 in slot 4, and Slump with
			// three slots are all refused.
			Assert.Equal(S.NO, Play(storm, 0));
			Assert.Equal(S.NO, Play(T.LIGHTNING, 2));
			Assert.Equal(S.NO, Play(T.SLUMP, 0, 1, 2));
			Field(G.ONE, G.TEN);
			// Crowding leaves two sheep, so on a field of two it plays with no choice and removes
			// nothing.
			Assert.Equal(S.YES, Play(T.CROWDING));
			Assert.Equal(2, Groups().Count);
		}

		[Fact]
		public void Wolves() {
			Field(G.ONE, G.TEN);
			var wolves = Hand(T.WOLVES);
			Assert.Equal(S.YES, Play(wolves, 1));
			// Wolves drops the chosen 10 one rank, to 3.
			Assert.Equal(new[] { G.ONE, G.THREE }, Groups());
			Field(G.ONE);
			Assert.Equal(S.YES, Play(Again(wolves), 0));
			// A lone 1 has no lower rank, so Wolves removes it and the field is empty.
			Assert.Empty(Groups());
		}

		[Fact]
		public void HandCards() {
			var dog = Hand(T.SHEEP_DOG);
			var plan = Hand(T.PLANNING_SHEEP);
			var storm = Hand(T.STORM);
			var d = Std.getCard(new List<int>(), dog).checkSelectCard(-1);
			// The hand is dog, plan, storm: the dog's own slot cannot be picked, the other two
			// can, and Yes starts off.
			Assert.Equal(new[] { 0, 1, 1, 0 }, new[] { d["0"], d["1"], d["2"], d["Yes"] });
			Assert.Equal(S.NO, Play(dog, 0));
			Assert.Equal(S.YES, Play(dog, 0, 2));
			// Storm goes to the discard before the dog.
			Assert.Equal(new[] { T.STORM, T.SHEEP_DOG }, ManagerDeck.getTrashCardDraw().Select(c => c.type));
			var bf = Hand(T.BE_FRUITFUL);
			Assert.Equal(S.YES, Play(plan, 0, 1));
			// The hand is then plan and Be Fruitful, and Planning Sheep sends the Be Fruitful to
			// the exclusion pile.
			Assert.Equal(new[] { bf }, ManagerDeck.getExclusionDraw());
			// The dog alone has nothing to discard, so the answer is NO_EFFECT, yet it still
			// leaves the hand.
			Assert.Equal(S.NO_EFFECT, Play(Again(dog), 0));
			Assert.Empty(ManagerHandCard.getCopyHandCard());
		}

		[Fact]
		public void InspirationIntoFullHand() {
			// Adding i to the enum takes Be Fruitful and the three types after it, so Inspiration
			// becomes the fifth card and the hand is full.
			for (int i = 0; i < 4; i++) Hand(T.BE_FRUITFUL + i);
			var insp = Hand(T.INSPIRATION);
			var pick = ManagerDeck.getDeckCard(3);
			Assert.Equal(S.NO, Play(insp));
			// With no deck card chosen the card is refused; once played, Inspiration leaves the
			// hand, so the picked card fits.
			Assert.Equal(S.YES, Play(insp, 3));
			Assert.Contains(pick, ManagerHandCard.getCopyHandCard());
			Assert.DoesNotContain(pick, ManagerDeck.getCopyDeckCard());
			Assert.Equal(new[] { insp }, ManagerDeck.getTrashCardDraw());
			ManagerDeck.setDeck(new List<CardEvent>());
			// An empty deck leaves nothing to take, so the answer is NO_EFFECT.
			Assert.Equal(S.NO_EFFECT, Std.getCard(new List<int>(), insp).canUpdate());
		}

		[Fact]
		public void AllPurposeSheepCopies() {
			Field(G.TEN);
			var dog = Hand(T.SHEEP_DOG);
			var aps = Hand(T.ALL_PURPOSE_SHEEP);
			var bf = Hand(T.BE_FRUITFUL);
			Assert.Equal(1, Std.getCard(new List<int>(), aps).checkSelectCard(-2)["0"]);
			// The hand is dog, All-Purpose Sheep, Be Fruitful; only canUpdate is checked, and the
			// copy is then run as the Be Fruitful itself.
			Assert.Equal(S.YES, Std.getCard(new List<int> { 1, 2 }, aps).canUpdate());
			// the copied Be Fruitful works and stays in the hand
			var ice = Std.getCard(new List<int> { 0 }, bf);
			ice.update();
			ice.endProcess(false);
			Assert.Equal(new[] { G.TEN, G.TEN }, Groups());
			Assert.Contains(bf, ManagerHandCard.getCopyHandCard());
			// copying Sheep Dog (-255): the dog itself may be the discarded card
			var dogCopy = Std.getCard(new List<int>(), dog);
			var d = dogCopy.checkSelectCard(-255);
			Assert.Equal(new[] { 1, 0, 1 }, new[] { d["0"], d["1"], d["2"] });
			Assert.Equal(1, dogCopy.checkSelectCard(0)["Yes"]);
			ice = Std.getCard(new List<int> { 0, 1 }, dog);
			ice.update();
			ice.endProcess(false);
			Assert.Equal(new[] { aps, bf }, ManagerHandCard.getCopyHandCard());
			// With slots 0 and 1 the dog discards itself, leaving the other two in hand.
			Assert.Equal(new[] { dog }, ManagerDeck.getTrashCardDraw());
		}

		[Fact]
		public void DeckRunOutAndTurn() {
			var ck = new CheckBasic();
			ManagerDeck.setDeck(new List<CardEvent>());
			ManagerDeck.setTrashCard(new CardEvent { type = T.STORM });
			// TrashToDeck moves the discard into the empty deck and empties the discard.
			ManagerDeck.TrashToDeck();
			Assert.Single(ManagerDeck.getCopyDeckCard());
			Assert.Empty(ManagerDeck.getTrashCardDraw());
			Controller.Turn = 2;
			Assert.False(ck.isGameOver());
			Controller.Turn = 3;
			// Turn 2 still plays; reaching Turn 3 is game over in Basic.
			Assert.True(ck.isGameOver());
			Field();
			Controller.Turn = 0;
			// An empty field is game over at any turn.
			Assert.True(ck.isGameOver());
			Field(G.THOUSAND);
			Assert.True(ck.isGameClear());
			// A lone thousand is a clear and not a game over.
			Assert.False(ck.isGameOver());
		}

		[Fact]
		public void HandLimit() {
			for (int i = 0; i < 5; i++) Assert.True(ManagerHandCard.setHandCard(new CardEvent()));
			// Five cards fit, and a sixth or a null is refused.
			Assert.False(ManagerHandCard.setHandCard(new CardEvent()));
			Assert.False(ManagerHandCard.setHandCard(null));
			// Slot 5 is past the last card and gives null.
			Assert.Null(ManagerHandCard.getCard(5));
			ManagerHandCard.limitBreak(true);
			Assert.True(ManagerHandCard.setHandCard(new CardEvent()));
			// The limit is set back at once so later tests in the process are not affected, though
			// Start sets it too.
			ManagerHandCard.limitBreak(false);
		}

		[Fact]
		public void ChallengeEndsAsClearAtThousandEnemy() {
			var ck = Start(GameMode.CHALLENGE, new CheckChallenge());
			Field(G.THOUSAND);
			Assert.False(ck.isGameClear());
			Controller.Turn = 3;
			// A thousand alone is not yet a clear; it becomes one at Turn 3.
			Assert.True(ck.isGameClear());
			Assert.False(ck.isGameOver());
			Field();
			Assert.True(ck.isGameOver());
		}

		[Fact]
		public void DarkAgesHasMutton() {
			Start(GameMode.DARK_AGES, new CheckDarkAges());
			// One card more than Basic's 22, which is the Mutton.
			Assert.Equal(23, ManagerDeck.getCopyDeckCard().Count);
			Field(G.ONE, G.THREE, G.ONE);
			Assert.Equal(S.YES, Play(T.MUTTON, 2));
			// Mutton on slot 2 removes both 1s, leaving only the 3.
			Assert.Equal(new[] { G.THREE }, Groups());
		}

		[Fact]
		public void HellDeckIsTheChosenCards() {
			Start(GameMode.HELL, new CheckHell(new List<T> { T.BE_FRUITFUL, T.BE_FRUITFUL, T.MULTIPLY, T.STORM }));
			var deck = ManagerDeck.getCopyDeckCard();
			Assert.Equal(new[] { T.BE_FRUITFUL, T.BE_FRUITFUL, T.MULTIPLY, T.STORM }, deck.Select(c => c.type).OrderBy(t => t));
			// Copies of one type get design numbers counting from 0.
			Assert.Equal(new[] { 0, 1 }, deck.Where(c => c.type == T.BE_FRUITFUL).Select(c => c.designNo).OrderBy(d => d));
		}

		[Fact]
		public void TriageFieldHoldsFive() {
			Start(GameMode.TORIAGE, new CheckTriage());
			Field(G.ONE, G.ONE, G.ONE);
			var ce = Hand(T.FILL_THE_EARTH);
			Assert.Equal(5, Std.getCard(new List<int>(), ce).checkSelectCard(5)["Field"]);
			Assert.Equal(S.YES, Play(ce, 3, 4));
			// With the field held to five, slots 3 and 4 fill with a 1 each, and Multiply then
			// finds no room.
			Assert.Equal(5, Groups().Count);
			Assert.Equal(S.NO_EFFECT, Play(T.MULTIPLY));
		}

		[Fact]
		public void TheOne() {
			var ck = Start(GameMode.THE_ONE, new CheckTheOne());
			var one = ManagerField.getFieldCard(0);
			// The mode starts with a YUSHA sheep of design 1 in slot 0.
			Assert.Equal((Std.GROUP.YUSHA, 1), (one.group, one.designNo));
			Play(T.MULTIPLY);
			Assert.False(ck.isGameOver());
			Play(T.FALLING_RACK, 0);
			// Falling Rack on slot 0, that sheep, ends the game, while Multiply alone did not.
			Assert.True(ck.isGameOver());
		}

		[Fact]
		public void SacrificeRemovesTheChosenSheep() {
			Start(GameMode.SACRIFICE, new CheckSacrifice());
			Field(G.ONE, G.THREE, G.ONE);
			var ice = Std.getCard(new List<int> { 2 }, Hand(T.PLAGUE));
			ice.update();
			ice.endProcess(true);
			// Plague on the 1 in slot 2 takes only that sheep, not the other 1, and puts it in the
			// field's exclusion pile; compare the Disasters row where Plague on a 10 removes both
			// 10s.
			Assert.Equal(new[] { G.ONE, G.THREE }, Groups());
			Assert.Single(ManagerField.getCopyExclusionCard());
			Assert.Equal(1, ice.deadSheepCount());
		}

		[Fact]
		public void Rainbow() {
			var ck = Start(GameMode.RAINBOW, new CheckRainbow());
			Field(G.THOUSAND);
			Assert.False(ck.isGameClear());
			Field(G.ONE, G.THREE, G.TEN, G.THIRTY, G.HUNDRED, G.THREE_HUNDRED, G.THOUSAND);
			Assert.True(ck.isGameClear());
		}

		[Theory]
		[InlineData(GameMode.PRACTICE1, 6)]
		[InlineData(GameMode.PRACTICE2, 18)]
		public void PracticeSurvival(GameMode mode, long cards) {
			var ck = Start(mode, mode == GameMode.PRACTICE1 ? new CheckPractice1() : new CheckPractice2());
			// Practice 2 keeps 7 thousands in the pile, and Practice 1 none.
			Assert.Equal(mode == GameMode.PRACTICE1 ? 0 : 7, ManagerSheepMountain.getRemainingSheepCard(G.THOUSAND));
			var dic = BetweenScenes.getDic();
			dic[BetweenScenes.GAME_CARD_USE_COUNT] = cards - 1;
			BetweenScenes.setDic(dic);
			// One card short of the target (5 or 17) is not yet a clear.
			Assert.False(ck.isGameClear());
			dic[BetweenScenes.GAME_CARD_USE_COUNT] = cards;
			BetweenScenes.setDic(dic);
			Assert.True(ck.isGameClear());
			Field();
			// An empty field is game over even when the count is reached.
			Assert.True(ck.isGameOver());
		}

		[Fact]
		public void ResumeRestoresTheGame() {
			var dic = BetweenScenes.getDic();
			dic[BetweenScenes.GAME_DEAD_SHEEP_COUNT] = 4L;
			BetweenScenes.setDic(dic);
			Field(G.TEN, G.ONE, G.THREE);
			Play(T.PLANNING_SHEEP, 0);
			// These plays fill the exclusion pile (Planning Sheep's cast-off card and Meteor) and
			// the discard.
			Play(T.METEOR, 0, 1, 2);
			Field(G.THREE, G.TEN);
			// Three cards are drawn from the deck top into the hand by type; Hand takes the first
			// deck card of each type.
			for (int i = 0; i < 3; i++) Hand(ManagerDeck.getDeckCard(0).type);
			ManagerField.exclusionSheepCard(ManagerSheepMountain.getSheepDeckDraw()[(int)G.THIRTY]);
			// A 30 from the sheep draw pile is put in the field's exclusion pile and removed from
			// the sheep deck, so both sheep lists differ from a fresh game.
			ManagerSheepMountain.removeSheepDeck(ManagerField.getCopyExclusionCard()[0]);
			Controller.Turn = 2;
			// Each pile becomes type.design or group.design strings in order, and the mountain
			// becomes per-rank counts, with the turn added, so any change in order or content
			// shows.
			string Snapshot() => string.Join("|", new[] {
				ManagerDeck.getCopyDeckCard(), ManagerDeck.getTrashCardDraw(), ManagerDeck.getExclusionDraw(), ManagerHandCard.getCopyHandCard() }
				.Select(l => string.Join(",", l.Select(c => (int)c.type + "." + c.designNo)))
				.Concat(new[] { ManagerField.getCopyFieldCard(), ManagerField.getCopyExclusionCard(), ManagerSheepMountain.getSheepDeckDraw() }
				.Select(l => string.Join(",", l.Select(c => c.group + "." + c.designNo))))
				.Concat(ManagerSheepMountain.getCopySheepMountainCard().Select(p => p.Count.ToString()))) + "|" + Controller.Turn;
			string before = Snapshot();
			BreakData.saveBreakData();
			Start(GameMode.BASIC);
			// A fresh Basic game must differ from the saved state, or the load below would prove
			// nothing.
			Assert.NotEqual(before, Snapshot());
			Assert.True(BreakData.loadBreakData());
			// The load must report success and bring back the exact snapshot.
			Assert.Equal(before, Snapshot());
		}
	}
}
