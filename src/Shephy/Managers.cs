using System;
using System.Collections.Generic;

namespace Shephy
{
	// 羊の山札: ランクごとに1つ、[0]が一番上
	public static class ManagerSheepMountain
	{
		/// <summary>
		/// There is one list per group, indexed by (int)group. Index 0 of each list is the top
		/// card, so take and setSheepCard both work at index 0.
		/// </summary>
		static List<List<CardSheep>> _mountain = new List<List<CardSheep>>();

		/// <summary>
		/// Group g gets designNo 1 through Std.MAX_SHEEP_MOUNTAIN, starting at 1, and each pile is
		/// shuffled on its own.
		/// </summary>
		internal static void reset(){
			_mountain.Clear();
			for(int g = 0; g < Std.MAX_SHEEP_MOUNTAIN; g++){
				var pile = new List<CardSheep>();
				for(int d = 1; d <= Std.MAX_SHEEP_MOUNTAIN; d++){
					pile.Add(new CardSheep{ group = (CardSheep.Group)g, designNo = d });
				}
				ManagerDeck.shuffle(pile);
				_mountain.Add(pile);
			}
		}

		// 山の一番上を取る(無ければnull)
		internal static CardSheep take(CardSheep.Group group){
			var pile = _mountain[(int)group];
			// An empty pile yields null rather than throwing, so callers must check.
			if(pile.Count == 0){ return null; }
			CardSheep cs = pile[0];
			pile.RemoveAt(0);
			return cs;
		}

		internal static void clear(CardSheep.Group group){
			_mountain[(int)group].Clear();
		}

		public static List<List<CardSheep>> getCopySheepMountainCard(){
			return _mountain.ConvertAll(pile => new List<CardSheep>(pile));
		}

		public static List<CardSheep> getSheepDeckDraw(){
			// An empty pile gives a fresh CardSheep in its slot, so the result keeps one entry per
			// group. saveBreakData skips entries whose designNo is not positive or whose group is
			// NON.
			return _mountain.ConvertAll(pile => pile.Count > 0 ? pile[0] : new CardSheep());
		}

		public static int getRemainingSheepCard(CardSheep.Group group){
			return _mountain[(int)group].Count;
		}

		public static void setSheepCard(CardSheep cs){
			// Putting the card at index 0 makes it the next card that take returns.
			_mountain[(int)cs.group].Insert(0, cs);
		}

		public static CardSheep getSheepDeckDesign(CardSheep.Group group, int designNo){
			// This returns null when no card in the pile has that designNo.
			return _mountain[(int)group].Find(cs => cs.designNo == designNo);
		}

		public static void removeSheepDeck(CardSheep cs){
			_mountain[(int)cs.group].Remove(cs);
		}
	}

	// 場の羊、除外された羊、カード使用時の移動予約
	public static class ManagerField
	{
		public enum reserveNumber { Dead, Exclusion, Exchange, Alive }

		internal static int limit = Std.MAX_SHEEP_MOUNTAIN;
		static List<CardSheep> _field = new List<CardSheep>();
		static List<CardSheep> _exclusion = new List<CardSheep>();
		static Dictionary<reserveNumber, List<int>> _reserve = newReserve();

		internal static Dictionary<reserveNumber, List<int>> newReserve(){
			var r = new Dictionary<reserveNumber, List<int>>();
			foreach(reserveNumber rn in Enum.GetValues(typeof(reserveNumber))){ r[rn] = new List<int>(); }
			return r;
		}

		internal static void reset(){
			limit = Std.MAX_SHEEP_MOUNTAIN;
			_field.Clear();
			_exclusion.Clear();
			_reserve = newReserve();
		}

		public static List<CardSheep> getCopyFieldCard(){
			return new List<CardSheep>(_field);
		}

		public static CardSheep getFieldCard(int index){
			return index >= 0 && index < _field.Count ? _field[index] : null;
		}

		public static int getFieldCardIndex(CardSheep cs){
			return _field.IndexOf(cs);
		}

		public static void setFieldCard(CardSheep cs){
			_field.Add(cs);
		}

		public static void removeFieldCard(CardSheep cs){
			_field.Remove(cs);
		}

		public static void changeSheepCard(int a, int b){
			CardSheep cs = _field[a];
			_field[a] = _field[b];
			_field[b] = cs;
		}

		public static void exclusionSheepCard(CardSheep cs){
			_exclusion.Add(cs);
		}

		public static List<CardSheep> getCopyExclusionCard(){
			return new List<CardSheep>(_exclusion);
		}

		internal static void setReserve(Dictionary<reserveNumber, List<int>> reserve){
			// This stores the caller's dictionary itself, not a copy, so the caller's later
			// changes show up here until the next apply or reset.
			_reserve = reserve;
		}

		public static Dictionary<reserveNumber, List<int>> getCopyReserve(){
			var r = new Dictionary<reserveNumber, List<int>>();
			// Each list is copied, so callers cannot change the pending reserve through the
			// result.
			foreach(var kv in _reserve){ r[kv.Key] = new List<int>(kv.Value); }
			return r;
		}

		// 予約を場と山に反映して消す
		internal static void applyReserve(){
			// Reserve indices point into the field as it was before this call. The snapshot keeps
			// them valid while _field shrinks, so removing index 0 does not change what index 1
			// means.
			var field = new List<CardSheep>(_field);
			foreach(int i in _reserve[reserveNumber.Dead]){
				ManagerSheepMountain.setSheepCard(field[i]);
				_field.Remove(field[i]);
			}
			foreach(int i in _reserve[reserveNumber.Exclusion]){
				_exclusion.Add(field[i]);
				_field.Remove(field[i]);
			}
			// Each entry packs a field index and a group as index * 100 + group, so 203 means
			// field index 2 and group 3. The replacement goes into the old card's current slot.
			foreach(int x in _reserve[reserveNumber.Exchange]){
				CardSheep old = field[x / 100];
				ManagerSheepMountain.setSheepCard(old);
				_field[_field.IndexOf(old)] = ManagerSheepMountain.take((CardSheep.Group)(x % 100));
			}
			// Sheep taken here go to the end of the field.
			foreach(int g in _reserve[reserveNumber.Alive]){
				_field.Add(ManagerSheepMountain.take((CardSheep.Group)g));
			}
			// The reserve is cleared afterwards so each batch is applied only once.
			_reserve = newReserve();
		}
	}

	// 山札、捨て札、除外
	public static class ManagerDeck
	{
		internal static bool fixedOrder;	// チュートリアル: シャッフルしない
		static Random _random = new Random();
		static List<CardEvent> _deck = new List<CardEvent>();
		static List<CardEvent> _trash = new List<CardEvent>();
		static List<CardEvent> _exclusion = new List<CardEvent>();

		internal static void shuffle<T>(List<T> list){
			// This is a Fisher–Yates shuffle. j ranges over 0..i inclusive, so an element may stay
			// where it is.
			for(int i = list.Count - 1; i > 0; i--){
				int j = _random.Next(i + 1);
				T t = list[i];
				list[i] = list[j];
				list[j] = t;
			}
		}

		// 種類の並びからカードを作る(同じ種類はデザイン0,1,2...)
		internal static List<CardEvent> makeCards(IEnumerable<CardEvent.Type> types){
			var list = new List<CardEvent>();
			foreach(var t in types){
				// designNo counts earlier cards of the same type, so the types A, B, A give
				// designs 0, 0, 1.
				list.Add(new CardEvent{ type = t, designNo = list.FindAll(c => c.type == t).Count });
			}
			return list;
		}

		internal static void reset(List<CardEvent> deck){
			// fixedOrder is cleared before the shuffle, so reset always shuffles. A fixed order
			// has to be set again after reset.
			fixedOrder = false;
			// This keeps the passed list itself, while setDeck makes a copy.
			_deck = deck;
			_trash.Clear();
			_exclusion.Clear();
			deckShuffle();
		}

		public static void setDeck(List<CardEvent> list){
			_deck = new List<CardEvent>(list);
		}

		public static List<CardEvent> getCopyDeckCard(){
			return new List<CardEvent>(_deck);
		}

		public static CardEvent getDeckCard(int index){
			return index >= 0 && index < _deck.Count ? _deck[index] : null;
		}

		public static void RemoveDeckCard(CardEvent ce){
			_deck.Remove(ce);
		}

		public static void deckShuffle(){
			if(!fixedOrder){ shuffle(_deck); }
		}

		public static void TrashToDeck(){
			// The trash is moved only when the deck is empty; otherwise it is left alone.
			if(_deck.Count > 0){ return; }
			_deck.AddRange(_trash);
			_trash.Clear();
			deckShuffle();
		}

		public static void setTrashCard(CardEvent ce){
			_trash.Add(ce);
		}

		public static CardEvent getTrashCard(CardEvent.Type type){
			return _trash.Find(ce => ce.type == type);
		}

		public static void removeTrashCard(CardEvent ce){
			_trash.Remove(ce);
		}

		public static List<CardEvent> getTrashCardDraw(){
			return new List<CardEvent>(_trash);
		}

		public static void setExclusion(CardEvent ce){
			_exclusion.Add(ce);
		}

		public static List<CardEvent> getExclusionDraw(){
			return new List<CardEvent>(_exclusion);
		}
	}

	// 手札(通常5枚まで)
	public static class ManagerHandCard
	{
		const int MAX = 5;
		static bool _limitBreak;
		static List<CardEvent> _hand = new List<CardEvent>();

		internal static void reset(){
			_hand.Clear();
		}

		public static void limitBreak(bool on){
			_limitBreak = on;
		}

		public static bool setHandCard(CardEvent ce){
			// Null is refused, and so is a sixth card unless limitBreak is on. reset does not turn
			// limitBreak off.
			if(ce == null || (!_limitBreak && _hand.Count >= MAX)){ return false; }
			_hand.Add(ce);
			return true;
		}

		public static CardEvent getCard(int index){
			return index >= 0 && index < _hand.Count ? _hand[index] : null;
		}

		public static void remove(CardEvent ce){
			_hand.Remove(ce);
		}

		public static int getHandCardIndex(CardEvent ce){
			return _hand.IndexOf(ce);
		}

		public static List<CardEvent> getCopyHandCard(){
			return new List<CardEvent>(_hand);
		}
	}
}
