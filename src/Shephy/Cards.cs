/*
 * Plays one event card in stages. checkSelectCard tracks the player's picks and reports which
 * positions may be chosen and whether the choice is complete. canUpdate judges the final list by
 * simulating its outcome. update stores that simulated plan as the field's reserve. endProcess
 * applies the reserve and moves the used cards between hand, deck, trash and exclusion. plan only
 * reads the field and the mountain's remaining counts, so canUpdate and update compute the same
 * result from the same state.
 */
using System;
using System.Collections.Generic;
using T = Shephy.CardEvent.Type;
using G = Shephy.CardSheep.Group;
using RN = Shephy.ManagerField.reserveNumber;

namespace Shephy
{
	// イベントカード1枚の使用: 選択(場の位置 / 手札の位置 / 山札の位置)から移動の予約を作り、endProcessで反映する
	public class CardPlay : ICardEvent
	{
		/// <summary>
		/// Set by CheckSacrifice.reset and cleared by Controller.reset. Because it is static, it
		/// applies to every CardPlay.
		/// </summary>
		internal static bool sacrifice;	// サクリファイス: 疫病は選んだ羊1匹を除外する
		/// <summary>
		/// ANY means there is no fixed count; SOME means at least one.
		/// </summary>
		const int ANY = -1, SOME = -2;

		CardEvent _ce;
		List<int> _list;
		int _group = -1;	// 統率の下スライドで選んだ羊
		List<int> _chosen = new List<int>();
		/// <summary>
		/// Hand position of the card being used, which hand selection skips; -1 until a negative
		/// index sets it.
		/// </summary>
		int _played = -1;
		int _dead;

		public CardPlay(List<int> list, CardEvent ce){
			_ce = ce;
			_list = new List<int>(list);
			if(_list.Count > 0 && _list[0] < 0){
				// A leading negative entry carries a forced rank used by DOMINION: -100 gives ONE
				// and -94 gives THOUSAND. It is stripped so the rest of the list holds plain
				// positions.
				_group = _list[0] + 100;
				_list.RemoveAt(0);
			}
		}

		bool isHand(){
			return _ce.type == T.SHEEP_DOG || _ce.type == T.PLANNING_SHEEP || _ce.type == T.ALL_PURPOSE_SHEEP;
		}

		static G top(List<CardSheep> f){
			G g = G.ONE;
			// Starts at ONE, so an empty field also yields ONE.
			foreach(var cs in f){ if(cs.group > g){ g = cs.group; } }
			return g;
		}

		int slots(){
			if(isHand()){ return ManagerHandCard.getCopyHandCard().Count; }
			// FILL_THE_EARTH offers all seven places so that empty ones can be chosen; selectable
			// narrows them.
			return _ce.type == T.FILL_THE_EARTH ? Std.MAX_SHEEP_MOUNTAIN : ManagerField.getCopyFieldCard().Count;
		}

		bool selectable(int i){
			if(isHand()){ return i < ManagerHandCard.getCopyHandCard().Count && i != _played; }
			var f = ManagerField.getCopyFieldCard();
			int n = f.Count;
			// With 3 sheep and a limit of 5, only positions 3 and 4 are selectable.
			if(_ce.type == T.FILL_THE_EARTH){ return i >= n && i < ManagerField.limit; }
			if(i >= n){ return false; }
			switch(_ce.type){
				case T.BE_FRUITFUL: return n < ManagerField.limit;
				case T.FLOURISH: return n < ManagerField.limit && f[i].group != G.ONE;
				case T.GOLDEN_HOOVES: return f[i].group < top(f);
				case T.WOLVES:
				case T.LIGHTNING: return f[i].group == top(f);
				case T.MULTIPLY:
				case T.SHEPHION:
				case T.INSPIRATION: return false;
				default: return true;
			}
		}

		// 選ぶ枚数
		int need(){
			int n = ManagerField.getCopyFieldCard().Count;
			switch(_ce.type){
				case T.FILL_THE_EARTH:
				case T.GOLDEN_HOOVES:
				case T.MULTIPLY:
				case T.SHEPHION:
				case T.INSPIRATION: return ANY;
				case T.DOMINION: return SOME;
				case T.STORM: return 2;
				case T.METEOR: return 3;
				// With 5 sheep, CROWDING needs 3 (leaving 2) and SLUMP needs 5 / 2 = 2.
				case T.CROWDING: return Math.Max(0, n - 2);
				case T.SLUMP: return n / 2;
				default: return 1;
			}
		}

		bool complete(List<int> c){
			int need = this.need();
			if(need == ANY){ return true; }
			if(need == SOME){ return c.Count >= 1; }
			int s = 0;
			for(int i = 0; i < slots(); i++){ if(selectable(i)){ s++; } }
			// Fewer picks than needed suffice when fewer positions are selectable. For example,
			// STORM with one sheep on the field completes with one pick.
			return c.Count == Math.Min(need, s);
		}

		public Dictionary<string, int> checkSelectCard(int index){
			var d = new Dictionary<string, int>();
			if(index < 0){
				_chosen.Clear();
				if(isHand()){
					// -255 takes the hand's ALL_PURPOSE_SHEEP as the played card. Other negatives
					// encode a position as -index-1, so -1 means position 0.
					_played = index == -255 ? ManagerHandCard.getCopyHandCard().FindIndex(c => c.type == T.ALL_PURPOSE_SHEEP) : -index - 1;
				}
			}else if(!_chosen.Remove(index)){
				_chosen.Add(index);
				string key = isHand() ? "HandCard" : "Field";
				if(!selectable(index)){
					_chosen.Remove(index);
					d[key] = index;
				}else if(need() >= 0 && _chosen.Count > need()){
					d[key] = _chosen[0];
					_chosen.RemoveAt(0);
				}
			}
			d["Yes"] = complete(_chosen) ? 1 : 0;
			// Keys "0" to slots()-1 mark which positions may be chosen.
			for(int i = 0; i < slots(); i++){ d[i.ToString()] = selectable(i) ? 1 : 0; }
			return d;
		}

		public canUpdateState canUpdate(){
			if(_ce.type == T.INSPIRATION){
				int count = ManagerDeck.getCopyDeckCard().Count;
				if(count == 0){ return canUpdateState.NO_EFFECT; }
				return _list.Count == 1 && _list[0] < count ? canUpdateState.YES : canUpdateState.NO;
			}
			if(isHand()){
				// 選択には使ったカード自身が入っている
				int others = ManagerHandCard.getCopyHandCard().Count - 1;
				// The list holds the used card plus exactly one other when any other card exists.
				// With three cards in hand, the list must have two entries.
				if(_list.Count - 1 != Math.Min(1, others)){ return canUpdateState.NO; }
				return others == 0 && _ce.type != T.ALL_PURPOSE_SHEEP ? canUpdateState.NO_EFFECT : canUpdateState.YES;
			}
			// Other types first validate the positions, then judge by the simulated plan.
			if(!_list.TrueForAll(selectable) || !complete(_list)){ return canUpdateState.NO; }
			var r = plan();
			int alive = r[RN.Alive].Count;
			int exchange = r[RN.Exchange].Count;
			switch(_ce.type){
				case T.BE_FRUITFUL:
				case T.MULTIPLY:
					return alive == 0 ? canUpdateState.NO_EFFECT : canUpdateState.YES;
				case T.FILL_THE_EARTH:
					// If 3 empty places are chosen but the mountain holds only 2 ONE sheep, the
					// result is PART_EFFECT.
					return alive == 0 ? canUpdateState.NO_EFFECT : alive < _list.Count ? canUpdateState.PART_EFFECT : canUpdateState.YES;
				case T.FLOURISH:
					return alive == 0 ? canUpdateState.NO_EFFECT : alive < 3 ? canUpdateState.PART_EFFECT : canUpdateState.YES;
				case T.GOLDEN_HOOVES:
					return exchange == 0 ? canUpdateState.NO_EFFECT : exchange < _list.Count ? canUpdateState.PART_EFFECT : canUpdateState.YES;
				case T.DOMINION:
					// LOSE_SHEEP results when nothing is placed, or when the placed rank is worth
					// less than the released sheep. Releasing 30 and 30 picks THIRTY, and 30 < 60
					// gives LOSE_SHEEP. Three TEN sheep give THIRTY, and 30 is not below 30, so
					// the result is YES.
					return alive == 0 || CardSheep.getNum((G)r[RN.Alive][0]) < value(r[RN.Dead]) ? canUpdateState.LOSE_SHEEP : canUpdateState.YES;
				default:
					return canUpdateState.YES;
			}
		}

		static int value(List<int> indexes){
			int sum = 0;
			// Reads the live field by position, so it must run before the reserve moves any card.
			foreach(int i in indexes){ sum += CardSheep.getNum(ManagerField.getFieldCard(i).group); }
			return sum;
		}

		// 場と山はそのままで、移動を計算する(戻す羊が先、置く羊が後)
		Dictionary<RN, List<int>> plan(){
			var r = ManagerField.newReserve();
			var f = ManagerField.getCopyFieldCard();
			int n = f.Count;
			int[] avail = new int[Std.MAX_SHEEP_MOUNTAIN];
			// avail is indexed by rank, ONE = 0 to THOUSAND = 6.
			for(int g = 0; g < avail.Length; g++){ avail[g] = ManagerSheepMountain.getRemainingSheepCard((G)g); }

			Action<int> release = i => {
				r[RN.Dead].Add(i);
				// A released sheep returns to its pile, so the same plan may place that rank
				// again.
				avail[(int)f[i].group]++;
			};
			Func<int, G, bool> exchange = (i, g) => {
				if(avail[(int)g] == 0){ return false; }
				avail[(int)f[i].group]++;
				avail[(int)g]--;
				// Encodes position and new rank together: position 2 becoming TEN is stored as
				// 202.
				r[RN.Exchange].Add(i * 100 + (int)g);
				return true;
			};
			Action<G, int> place = (g, k) => {
				for(; k > 0; k--){
					// Free places under the limit after this plan's removals and placements. With
					// limit 7, 7 sheep and 2 released, room is 2.
					int room = ManagerField.limit - n + r[RN.Dead].Count + r[RN.Exclusion].Count - r[RN.Alive].Count;
					if(room <= 0 || avail[(int)g] == 0){ return; }
					avail[(int)g]--;
					r[RN.Alive].Add((int)g);
				}
			};

			switch(_ce.type){
				case T.BE_FRUITFUL:
					if(_list.Count > 0){ place(f[_list[0]].group, 1); }
					break;
				case T.MULTIPLY:
					place(G.THREE, 1);
					break;
				case T.FILL_THE_EARTH:
					place(G.ONE, _list.Count);
					break;
				case T.FLOURISH:
					if(_list.Count > 0 && f[_list[0]].group > G.ONE){ place(f[_list[0]].group - 1, 3); }
					break;
				case T.DOMINION:
					if(_list.Count == 0){ break; }
					int sum = 0;
					foreach(int i in _list){
						release(i);
						sum += CardSheep.getNum(f[i].group);
					}
					G pick = _group >= 0 ? (G)_group : CardSheep.getGroup(sum);
					// Steps down to the nearest rank still in the mountain. If ONE is exhausted
					// too, place adds nothing.
					while(pick > G.ONE && avail[(int)pick] == 0){ pick--; }
					place(pick, 1);
					break;
				case T.GOLDEN_HOOVES:
					// canUpdate accepts only positions below the field's top rank, so one step up
					// never passes THOUSAND.
					foreach(int i in _list){ exchange(i, f[i].group + 1); }
					break;
				case T.WOLVES:
					foreach(int i in _list){
						// A ONE sheep, or one whose lower rank is used up, is released instead.
						if(f[i].group == G.ONE || !exchange(i, f[i].group - 1)){ release(i); }
					}
					break;
				case T.SHEPHION:
					for(int i = 0; i < n; i++){ release(i); }
					break;
				case T.PLAGUE:
				case T.MUTTON:
					if(_list.Count == 0){ break; }
					if(sacrifice && _ce.type == T.PLAGUE){
						r[RN.Exclusion].Add(_list[0]);
						break;
					}
					// Every sheep sharing the chosen sheep's rank is released, the chosen one
					// included.
					for(int i = 0; i < n; i++){
						if(f[i].group == f[_list[0]].group){ release(i); }
					}
					break;
				case T.SHEEP_DOG:
				case T.PLANNING_SHEEP:
				case T.ALL_PURPOSE_SHEEP:
				case T.INSPIRATION:
					break;
				default:	// 落石、落雷、嵐、隕石、過密、暴落: 選んだ羊を戻す
					foreach(int i in _list){ release(i); }
					break;
			}
			return r;
		}

		public void update(){
			var r = plan();
			// Counted before setReserve, while positions still name the current field.
			_dead = value(r[RN.Dead]) + value(r[RN.Exclusion]);
			ManagerField.setReserve(r);
		}

		// normal == false: 全能の羊がコピーしたので、このカードは手札に残る
		public void endProcess(bool normal){
			ManagerField.applyReserve();
			var hand = ManagerHandCard.getCopyHandCard();
			if(_ce.type == T.SHEEP_DOG || _ce.type == T.PLANNING_SHEEP){
				// Normally the card itself is skipped. When the all-purpose card copied this one,
				// the skipped pick is the all-purpose card in the list.
				int played = normal ? hand.IndexOf(_ce) : _list.Find(i => hand[i].type == T.ALL_PURPOSE_SHEEP);
				foreach(int i in _list){
					if(i == played){ continue; }
					ManagerHandCard.remove(hand[i]);
					if(_ce.type == T.SHEEP_DOG){
						ManagerDeck.setTrashCard(hand[i]);
					}else{
						ManagerDeck.setExclusion(hand[i]);
					}
					// Only the first other chosen card is moved.
					break;
				}
			}
			if(_ce.type == T.INSPIRATION){
				// 満杯の手札でも入るように、先に閃きを捨てる
				ManagerHandCard.remove(_ce);
				ManagerDeck.setTrashCard(_ce);
				// The deck card at the chosen index, or nothing when no single index was chosen.
				CardEvent pick = _list.Count == 1 ? ManagerDeck.getDeckCard(_list[0]) : null;
				if(pick != null){
					ManagerDeck.RemoveDeckCard(pick);
					ManagerHandCard.setHandCard(pick);
				}
				// Returning here keeps the used card from being discarded a second time below.
				return;
			}
			if(normal){
				ManagerHandCard.remove(_ce);
				if(_ce.type == T.METEOR){
					// METEOR leaves the game rather than going to the trash.
					ManagerDeck.setExclusion(_ce);
				}else{
					ManagerDeck.setTrashCard(_ce);
				}
			}
		}

		public int deadSheepCount(){
			return _dead;
		}
	}
}
