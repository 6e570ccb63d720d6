/*
 * Shared contracts and setup for a game. ICardEvent carries one played card through selection,
 * check, update and end. IChecker holds a mode's rules. Controller.reset rebuilds the mountain, a
 * field with one ONE sheep, the basic deck and the hand, then calls the optional funcReset hook.
 */
using System;
using System.Collections.Generic;

namespace Shephy
{
	public enum canUpdateState { NO = 0, YES = 1, NO_EFFECT = 2, PART_EFFECT = 3, LOSE_SHEEP = 4 }

	public interface ICardEvent
	{
		Dictionary<string, int> checkSelectCard(int index);
		canUpdateState canUpdate();
		void update();
		void endProcess(bool normal);
		int deadSheepCount();
	}

	public interface IChecker
	{
		bool isGameOver();
		bool isGameClear();
		void reset();
	}

	public static class Controller
	{
		// 山札と手札が尽きた回数(敵の羊 1, 10, 100, 1000)
		public static int Turn;
		public static Action funcReset;
		public static Action funcUpdateHandCard;

		// 通常の22枚: 産めよ x3, 統率 x2, ほかは1枚ずつ(マトンなし)
		internal static List<CardEvent.Type> basicDeck(){
			var list = new List<CardEvent.Type>();
			// Types 1 to 19 give nineteen cards, skipping EMPTY and MUTTON. The three extras bring
			// the total to 22.
			for(var t = CardEvent.Type.BE_FRUITFUL; t <= CardEvent.Type.INSPIRATION; t++){ list.Add(t); }
			list.AddRange(new[]{ CardEvent.Type.BE_FRUITFUL, CardEvent.Type.BE_FRUITFUL, CardEvent.Type.DOMINION });
			return list;
		}

		public static void reset(){
			Turn = 0;
			CardPlay.sacrifice = false;
			ManagerSheepMountain.reset();
			ManagerField.reset();
			ManagerField.setFieldCard(ManagerSheepMountain.take(CardSheep.Group.ONE));
			ManagerDeck.reset(ManagerDeck.makeCards(basicDeck()));
			ManagerHandCard.reset();
			if(funcReset != null){ funcReset(); }
		}

		public static void updateHandCard(){
			// Must be assigned before this is called; a null delegate throws
			// NullReferenceException.
			funcUpdateHandCard();
		}
	}
}
