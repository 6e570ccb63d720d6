/*
 * Game-mode rule sets behind IChecker. Each decides clear and game over from the field and
 * Controller.Turn. Each may also reset the mountain, deck, field limit or starting field for its
 * mode. CheckBasic supplies the defaults, and its reset acts only in tutorial mode. None of the
 * overrides call base.reset, so each mode does only its own setup.
 */
using System.Collections.Generic;
using Zalletix.Data;
using T = Shephy.CardEvent.Type;
using G = Shephy.CardSheep.Group;

namespace Shephy
{
	// 基本ルール: 1000ひつじが場に出たらクリア、場が空になるか敵の羊が1000(Turn 3)でゲームオーバー
	public class CheckBasic : IChecker
	{
		protected static List<CardSheep> field(){
			return ManagerField.getCopyFieldCard();
		}

		protected static bool has(G g){
			return field().Exists(cs => cs.group == g);
		}

		protected static long cardUseCount(){
			// The stored value must be a boxed long. BetweenScenes keeps 0L as the default, and
			// unboxing a value stored as another numeric type would throw InvalidCastException.
			return (long)BetweenScenes.getDic()[BetweenScenes.GAME_CARD_USE_COUNT];
		}

		public virtual bool isGameClear(){
			return has(G.THOUSAND);
		}

		public virtual bool isGameOver(){
			// The clear test comes first, so a THOUSAND sheep on the field still wins at Turn 3.
			return !isGameClear() && (field().Count == 0 || Controller.Turn >= 3);
		}

		// チュートリアルはナビゲーションに合わせた固定の配り(シャッフルなし)
		public virtual void reset(){
			// Compares as longs because GAME_MODE is saved as a long number, not as the enum.
			if((long)BetweenScenes.getDic()[BetweenScenes.GAME_MODE] != (long)Std.GameMode.TUTORIAL){ return; }
			ManagerField.setFieldCard(ManagerSheepMountain.take(G.THREE));
			ManagerField.setFieldCard(ManagerSheepMountain.take(G.THREE));
			ManagerDeck.setDeck(ManagerDeck.makeCards(new[]{
				T.BE_FRUITFUL, T.FILL_THE_EARTH, T.DOMINION, T.SHEEP_DOG, T.METEOR, T.GOLDEN_HOOVES, T.MULTIPLY, T.FALLING_RACK,
				T.FLOURISH, T.BE_FRUITFUL, T.BE_FRUITFUL, T.DOMINION, T.WOLVES, T.LIGHTNING, T.STORM, T.SHEPHION, T.PLAGUE,
				T.CROWDING, T.SLUMP, T.PLANNING_SHEEP, T.ALL_PURPOSE_SHEEP, T.INSPIRATION }));
			ManagerDeck.fixedOrder = true;
		}
	}

	// チャレンジ: 敵の羊が1000になるまで続け、残った羊の合計で終わる
	public class CheckChallenge : CheckBasic
	{
		public override bool isGameClear(){
			// Clear and over never hold together: one needs at least one sheep, the other none.
			return Controller.Turn >= 3 && field().Count > 0;
		}

		public override bool isGameOver(){
			return field().Count == 0;
		}
	}

	// 暗黒時代: マトンが山札に入る
	public class CheckDarkAges : CheckBasic
	{
		public override void reset(){
			var types = Controller.basicDeck();
			types.Add(T.MUTTON);
			ManagerDeck.setDeck(ManagerDeck.makeCards(types));
			ManagerDeck.deckShuffle();
		}
	}

	// 地獄: 選んだプラスとマイナスのカードだけの山札
	public class CheckHell : CheckBasic
	{
		List<T> _types;

		public CheckHell(List<T> types){
			_types = types;
		}

		public override void reset(){
			ManagerDeck.setDeck(ManagerDeck.makeCards(_types));
			ManagerDeck.deckShuffle();
		}
	}

	// トリアージ: 場は5匹まで
	public class CheckTriage : CheckBasic
	{
		public override void reset(){
			ManagerField.limit = 5;
		}
	}

	// とったぞ: 「あの1匹」(1ひつじのデザイン1)から始め、場から離れたら終わり
	public class CheckTheOne : CheckBasic
	{
		static bool theOne(){
			// True only while the specific ONE sheep with designNo 1 is on the field.
			return field().Exists(cs => cs.group == Std.GROUP.YUSHA && cs.designNo == 1);
		}

		public override bool isGameClear(){
			return theOne() && has(G.THOUSAND);
		}

		public override bool isGameOver(){
			// Losing that sheep ends the game even when other sheep remain.
			return !isGameClear() && (!theOne() || base.isGameOver());
		}

		public override void reset(){
			// Expects a sheep at position 0, as Controller.reset places one ONE sheep there. It is
			// swapped for the chosen one.
			CardSheep first = ManagerField.getFieldCard(0);
			ManagerField.removeFieldCard(first);
			ManagerSheepMountain.setSheepCard(first);
			CardSheep one = ManagerSheepMountain.getSheepDeckDesign(Std.GROUP.YUSHA, 1);
			ManagerSheepMountain.removeSheepDeck(one);
			ManagerField.setFieldCard(one);
		}
	}

	// 悟り: 山札すべてが手札(GameControllerが手札の上限を外す)
	public class CheckUnderstanding : CheckBasic
	{
	}

	// サクリファイス: 疫病は「生贄」になる
	public class CheckSacrifice : CheckBasic
	{
		public override void reset(){
			CardPlay.sacrifice = true;
		}
	}

	// 虹: 7つのランクが1匹ずつ場にそろったらクリア
	public class CheckRainbow : CheckBasic
	{
		public override bool isGameClear(){
			// Checks all seven ranks from ONE to THOUSAND; any missing rank fails.
			for(G g = G.ONE; g <= G.THOUSAND; g++){
				if(!has(g)){ return false; }
			}
			return true;
		}
	}

	// 練習1: 100ひつじまでの5つの山で、6枚使って羊が残ればクリア
	public class CheckPractice1 : CheckBasic
	{
		public override bool isGameClear(){
			return cardUseCount() >= 6 && field().Count > 0;
		}

		public override void reset(){
			// Empties the two top piles, so no sheep above HUNDRED can be placed.
			ManagerSheepMountain.clear(G.THREE_HUNDRED);
			ManagerSheepMountain.clear(G.THOUSAND);
		}
	}

	// 練習2: 基本ルールに加え、18枚使って羊が残ればクリア
	public class CheckPractice2 : CheckBasic
	{
		public override bool isGameClear(){
			// Wins either by the basic rule or by surviving 18 used cards.
			return base.isGameClear() || (cardUseCount() >= 18 && field().Count > 0);
		}
	}
}
