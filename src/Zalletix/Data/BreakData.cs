/*
 * Snapshots a game in progress into one stored dictionary of strings and longs, and rebuilds the
 * card managers from it. Init adds any missing key with an empty string or 0L. saveBreakData reads
 * the decks, hand, field and excluded sheep from the managers and the counters from BetweenScenes.
 * It encodes each card list as underscore-joined integers with getConvertData and then sets
 * IS_SAVE to 1. loadBreakData proceeds only when IS_SAVE is 1; it decodes with getConvertList and
 * pushes the cards back into the managers. Event cards are kept as two parallel lists (type and
 * designNo), and sheep as group * 10 + designNo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using aldaTix.Std;
using Shephy;
using static Shephy.Std;

//------------------------------------------------------------------------------
//	クラス定義
//------------------------------------------------------------------------------
namespace Zalletix.Data
{
	/***************************************************************************
	 * ゲーム中断時のデータクラス
	 * (シーングローバル)
	 **************************************************************************/
	public class BreakData : MonoBehaviour
	{
		/*******************************************************************
			ゲーム
		*******************************************************************/
		public static readonly string MOUNTAIN_SHEEP_DECK = "mountainSheepDeck"; // 山札中の羊カード
		/// <summary>
		/// EVENT_DECK holds each event card's type and EVENT_DECK_TYPE its designNo, in the same
		/// order; the trash, exclusion and hand keys are paired the same way.
		/// </summary>
		public static readonly string EVENT_DECK = "eventDeck"; // イベントデッキ
		public static readonly string EVENT_DECK_TYPE = "eventDeckType"; // イベントデッキの種別

		public static readonly string TRASH_DECK = "trashDeck"; // 破棄デッキ
		public static readonly string TRASH_DECK_TYPE = "trashDeckType"; // 破棄デッキの種別
		public static readonly string EXCLUSION_DECK = "exclusionDeck"; // 除外デッキ
		public static readonly string EXCLUSION_DECK_TYPE = "exclusionDeckType"; // 除外デッキの種別

		/// <summary>
		/// FIELD_CARD, MOUNTAIN_SHEEP_DECK and EXCLUSION_SHEEP hold sheep codes of group * 10 +
		/// designNo, so group 2 with designNo 3 is stored as 23.
		/// </summary>
		public static readonly string FIELD_CARD = "fieldCard"; // 場に出ているカード
		public static readonly string HAND_CARD = "handCard"; // 手札のカード
		public static readonly string HAND_CARD_TYPE = "handCardType"; // 手札のイベントカードの種別

		/// <summary>
		/// These counters and IS_SAVE hold longs, and readers unbox them with (long), which throws
		/// InvalidCastException if a boxed int were stored instead.
		/// </summary>
		public static readonly string GAME_MODE = "gameMode"; // このセーブデータのゲームモード
		public static readonly string TURN_COUNT = "trunCount"; // 現在のターン数
		public static readonly string GAME_CARD_USE_COUNT = "gamecardusecount"; // 現在の使用カード数
		public static readonly string EXCLUSION_SHEEP = "exclusionsheep"; // 除外された羊の配列

		public static readonly string GAME_DEAD_SHEEP_COUNT = "gamedeadSheepCount"; // 犠牲になった羊のカウント

		/// <summary>
		/// 1 marks a snapshot waiting to be loaded, and loadBreakData refuses any other value.
		/// </summary>
		public static readonly string IS_SAVE = "isSave"; // セーブされているかどうか

		/***********************************************************************
		 * 初期化
		 * return	なし
		 **********************************************************************/
		private void Start() {
		}

		/***********************************************************************
		 * 更新処理
		 * return	なし
		 **********************************************************************/
		private void Update() {
		}

		/***********************************************************************
		 * PlayerPrefs 初期化
		 * return	なし
		 **********************************************************************/
		public static void Init() {
			// Keys already present keep their stored values, so Init can run on every start
			// without wiping a saved game.
			var dic = getDic();

			if (!dic.ContainsKey(MOUNTAIN_SHEEP_DECK)) { dic.Add(MOUNTAIN_SHEEP_DECK, string.Empty); }
			if (!dic.ContainsKey(EVENT_DECK)) { dic.Add(EVENT_DECK, string.Empty); }
			if (!dic.ContainsKey(EVENT_DECK_TYPE)) { dic.Add(EVENT_DECK_TYPE, string.Empty); }
			if (!dic.ContainsKey(MOUNTAIN_SHEEP_DECK)) { dic.Add(MOUNTAIN_SHEEP_DECK, string.Empty); }
			if (!dic.ContainsKey(TRASH_DECK)) { dic.Add(TRASH_DECK, string.Empty); }
			if (!dic.ContainsKey(TRASH_DECK_TYPE)) { dic.Add(TRASH_DECK_TYPE, string.Empty); }
			if (!dic.ContainsKey(EXCLUSION_DECK)) { dic.Add(EXCLUSION_DECK, string.Empty); }
			if (!dic.ContainsKey(EXCLUSION_DECK_TYPE)) { dic.Add(EXCLUSION_DECK_TYPE, string.Empty); }
			if (!dic.ContainsKey(FIELD_CARD)) { dic.Add(FIELD_CARD, string.Empty); }
			if (!dic.ContainsKey(HAND_CARD)) { dic.Add(HAND_CARD, string.Empty); }
			if (!dic.ContainsKey(HAND_CARD_TYPE)) { dic.Add(HAND_CARD_TYPE, string.Empty); }
			// Numeric defaults are written as 0L so that the (long) unboxing in loadBreakData and
			// other readers succeeds.
			if (!dic.ContainsKey(GAME_MODE)) { dic.Add(GAME_MODE, 0L); }
			if (!dic.ContainsKey(TURN_COUNT)) { dic.Add(TURN_COUNT, 0L); }
			if (!dic.ContainsKey(GAME_CARD_USE_COUNT)) { dic.Add(GAME_CARD_USE_COUNT, 0L); }
			if (!dic.ContainsKey(EXCLUSION_SHEEP)) { dic.Add(EXCLUSION_SHEEP, string.Empty); }

			if (!dic.ContainsKey(GAME_DEAD_SHEEP_COUNT)) { dic.Add(GAME_DEAD_SHEEP_COUNT, 0L); }

			if (!dic.ContainsKey(IS_SAVE)) { dic.Add(IS_SAVE, 0L); }

			// Writes the whole dictionary back, including keys that were already present.
			setDic(dic);
		}

		/***********************************************************************
		 * PlayerPrefs 辞書取得
		 * return	辞書
		 **********************************************************************/
		public static Dictionary<string, object> getDic() {
			return MFPlayerPrefs.getDic("BreakData", string.Empty);
		}

		/***********************************************************************
		 * PlayerPrefs 辞書セット
		 * return	なし
		 **********************************************************************/
		public static void setDic(Dictionary<string, object> dic) {
			MFPlayerPrefs.setDic("BreakData", dic, string.Empty);
		}

		/***********************************************************************
		 * リストをstring型に変換
		 * params
		 *		list	変換する
		 * return	変換後のstring
		 **********************************************************************/
		public static string getConvertData(List<int> list) {

			// Joins the values with '_' and adds no trailing separator: [3, 1, 4] gives "3_1_4", a
			// single value gives "3", and an empty list gives an empty string.
			string sRet = string.Empty;

			for (int i = 0; i < list.Count; i++) {
				sRet += list[i].ToString();
				if(i + 1 < list.Count) {
					sRet += "_";
				}
			}

			return sRet;
		}

		/// <summary>
		/// Reverses getConvertData by splitting on '_' and keeping only the pieces that parse as
		/// int, so "3__x_4" yields [3, 4] and an empty string yields an empty list rather than
		/// null.
		/// </summary>
		public static List<int> getConvertList(string str) {

			string[] strArray = str.Split('_');
			List<int> intArray = new List<int>();

			foreach (var element in strArray) {
				int num=0;
				if(int.TryParse(element,out num))
				{
					intArray.Add(int.Parse(element));
				}
			}

			return intArray;
		}


		/***********************************************************************
		 * BreakDataをセーブする
		 **********************************************************************/
		public static void saveBreakData() {

			// Each key that Init seeds is assigned below, so no value from an earlier snapshot
			// survives a save.
			var breakData = getDic();

			// One scratch list is reused for every encoding, so it is cleared before each pass;
			// otherwise values from the previous list would leak into the next string.
			List<int> buffer = new List<int>();
			List<CardEvent> cardEventList = null;
			List<CardSheep> cardSheepList = null;

			// イベントカード
			cardEventList = ManagerDeck.getCopyDeckCard();

			foreach (CardEvent card in cardEventList) {
				buffer.Add((int)card.type);
			}

			breakData[EVENT_DECK] = getConvertData(buffer);

			buffer.Clear();

			// A second pass over the same list records designNo at matching positions, so index i
			// of both strings describes the same card.
			foreach (CardEvent card in cardEventList) {
				buffer.Add(card.designNo);
			}
			breakData[EVENT_DECK_TYPE] = getConvertData(buffer);

			cardEventList = ManagerHandCard.getCopyHandCard();

			buffer.Clear();
			foreach (CardEvent card in cardEventList) {
				buffer.Add((int)card.type);
			}

			breakData[HAND_CARD] = getConvertData(buffer);

			buffer.Clear();

			foreach (CardEvent card in cardEventList) {
				buffer.Add(card.designNo);
			}
			breakData[HAND_CARD_TYPE] = getConvertData(buffer);

			// 羊カード

			cardSheepList = ManagerSheepMountain.getSheepDeckDraw();

			buffer.Clear();

			foreach (CardSheep card in cardSheepList) {
				// Sheep with no design number or no group are skipped and are absent from the
				// snapshot.
				if (card.designNo <= 0 || card.group == CardSheep.Group.NON) { continue; }

				// For example, group 2 with designNo 3 encodes as 23; loading splits this back
				// with / 10 and % 10, which recovers both parts only while designNo is a single
				// digit.
				int efNo = ((int)card.group) * 10 + card.designNo;
				buffer.Add(efNo);
			}
			breakData[MOUNTAIN_SHEEP_DECK] = getConvertData(buffer);

			cardSheepList = ManagerField.getCopyFieldCard();

			buffer.Clear();

			foreach (CardSheep card in cardSheepList) {
				if (card.designNo <= 0 || card.group == CardSheep.Group.NON) { continue; }

				int efNo = (int)card.group * 10 + card.designNo;
				buffer.Add(efNo);
			}

			breakData[FIELD_CARD] = getConvertData(buffer);

			// 破棄デッキ
			cardEventList = ManagerDeck.getTrashCardDraw();
			buffer.Clear();
			foreach (CardEvent card in cardEventList)
			{
				buffer.Add((int)card.type);
			}

			breakData[TRASH_DECK] = getConvertData(buffer);

			buffer.Clear();

			foreach (CardEvent card in cardEventList)
			{
				buffer.Add(card.designNo);
			}
			breakData[TRASH_DECK_TYPE] = getConvertData(buffer);

			// 除外デッキ
			cardEventList = ManagerDeck.getExclusionDraw();
			buffer.Clear();
			foreach (CardEvent card in cardEventList)
			{
				buffer.Add((int)card.type);
			}

			breakData[EXCLUSION_DECK] = getConvertData(buffer);

			buffer.Clear();
			foreach (CardEvent card in cardEventList)
			{
				buffer.Add(card.designNo);
			}
			breakData[EXCLUSION_DECK_TYPE] = getConvertData(buffer);


			// ゲームカウント
			var betweenDic = BetweenScenes.getDic();

			// These BetweenScenes entries must hold boxed longs, or the casts throw.
			breakData[GAME_MODE] = (long)betweenDic[BetweenScenes.GAME_MODE];
			breakData[TURN_COUNT] = (long)Controller.Turn;
			breakData[GAME_CARD_USE_COUNT] = (long)betweenDic[BetweenScenes.GAME_CARD_USE_COUNT];

			cardSheepList = ManagerField.getCopyExclusionCard();

			buffer.Clear();

			// Excluded sheep are encoded without the designNo and group filter used for the
			// mountain and field lists.
			foreach (CardSheep card in cardSheepList)
			{
				buffer.Add((int)card.group * 10 + card.designNo);
			}
			breakData[EXCLUSION_SHEEP] = getConvertData(buffer);

			breakData[GAME_DEAD_SHEEP_COUNT] = (long)betweenDic[BetweenScenes.GAME_DEAD_SHEEP_COUNT];

			// The flag is set last, so it is written in the same setDic call as the data it marks.
			breakData[IS_SAVE] = (long)1; // 中断中

			setDic(breakData); // セット
		}

		/***********************************************************************
		 * BreakDataをロードする
		 * return	ロードできたかどうか
		 **********************************************************************/
		public static bool loadBreakData() {

			// Returns false, with nothing changed, unless a snapshot is marked; the Dictionary
			// indexer throws KeyNotFoundException if Init has never added IS_SAVE.
			var breakDic = getDic();

			// 中断しているかどうか
			if ((long)breakDic[IS_SAVE] != (long)1) { return false; }



			List<int> buffer = new List<int>();

			// イベントデッキ
			List<int> cardTypeList = new List<int>();
			List<CardEvent> cardEventList = new List<CardEvent>();

			buffer = getConvertList((string)breakDic[EVENT_DECK]);
			cardTypeList = getConvertList((string)breakDic[EVENT_DECK_TYPE]);

			// Types and designNos are paired by index only when both lists have the same length;
			// otherwise only the types are restored. For example, EVENT_DECK "3_1_4" with an empty
			// EVENT_DECK_TYPE gives counts 3 and 0, so three cards are built with designNo left at
			// its constructor value.
			if(cardTypeList != null && cardTypeList.Count == buffer.Count)
			{
				for(int i = 0; i < buffer.Count; i++) {
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)buffer[i];
					card.designNo = cardTypeList[i];

					cardEventList.Add(card);
				}
			} else {
				foreach (int i in buffer) {
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)i;

					cardEventList.Add(card);
				}
			}

			// The event deck is handed over as one list, while the trash, exclusion and hand cards
			// below are passed one at a time in saved order.
			ManagerDeck.setDeck(cardEventList);

			// 破棄デッキ
			buffer = getConvertList((string)breakDic[TRASH_DECK]);
			cardTypeList = getConvertList((string)breakDic[TRASH_DECK_TYPE]);

			if (cardTypeList != null && cardTypeList.Count == buffer.Count)
			{
				for (int i = 0; i < buffer.Count; i++)
				{
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)buffer[i];
					card.designNo = cardTypeList[i];


					ManagerDeck.setTrashCard(card);
				}
			}
			else
			{
				foreach (int i in buffer)
				{
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)i;


					ManagerDeck.setTrashCard(card);
				}
			}

			// 除外デッキ
			buffer = getConvertList((string)breakDic[EXCLUSION_DECK]);
			cardTypeList = getConvertList((string)breakDic[EXCLUSION_DECK_TYPE]);

			if (cardTypeList != null && cardTypeList.Count == buffer.Count)
			{
				for (int i = 0; i < buffer.Count; i++)
				{
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)buffer[i];
					card.designNo = cardTypeList[i];


					ManagerDeck.setExclusion(card);
				}
			}
			else
			{
				foreach (int i in buffer)
				{
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)i;


					ManagerDeck.setExclusion(card);
				}
			}

			// 手札
			buffer = getConvertList((string)breakDic[HAND_CARD]);
			cardTypeList = getConvertList((string)breakDic[HAND_CARD_TYPE]);

			if (cardTypeList != null && cardTypeList.Count == buffer.Count)
			{
				for (int i = 0; i < buffer.Count; i++)
				{
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)buffer[i];
					card.designNo = cardTypeList[i];

					ManagerHandCard.setHandCard(card);
				}
			}
			else
			{
				foreach (int i in buffer)
				{
					CardEvent card = new CardEvent();
					card.type = (CardEvent.Type)i;

					ManagerHandCard.setHandCard(card);
				}
			}



			// 場に出ている羊をマウンテンセットへ
			List<CardSheep> fieldSheepCardList = ManagerField.getCopyFieldCard();
			// The loop runs over a copy, so removing cards from the field does not disturb it;
			// afterwards each field sheep is back in the mountain, where the lookups below search.
			foreach (CardSheep card in fieldSheepCardList) {

				ManagerField.removeFieldCard(card);
				ManagerSheepMountain.setSheepCard(card);
			}

			buffer = getConvertList((string)breakDic[EXCLUSION_SHEEP]);
			foreach(int id in buffer) {
				// Each saved code is turned back into a group and a design (23 becomes group 2,
				// design 3), and that card is taken out of the mountain and moved into exclusion.
				CardSheep card = ManagerSheepMountain.getSheepDeckDesign((CardSheep.Group)(id / 10), id % 10);
				ManagerSheepMountain.removeSheepDeck(card);

				ManagerField.exclusionSheepCard(card);
			}

			// フィールドに出ている羊
			buffer = getConvertList((string)breakDic[FIELD_CARD]);
			// Excluded sheep are resolved first, so the field lookups run on the mountain cards
			// that remain.
			foreach(int id in buffer) {
				CardSheep card = ManagerSheepMountain.getSheepDeckDesign((CardSheep.Group)(id / 10), id % 10);
				ManagerField.setFieldCard(card);
				ManagerSheepMountain.removeSheepDeck(card);
			}

			// マウンテンセットの中身
			buffer = getConvertList((string)breakDic[MOUNTAIN_SHEEP_DECK]);
			// Each saved mountain card is removed and then added back through setSheepCard, in
			// saved order.
			foreach (int id in buffer) {
				CardSheep card = ManagerSheepMountain.getSheepDeckDesign((CardSheep.Group)(id / 10), (id % 10));
				ManagerSheepMountain.removeSheepDeck(card);
				ManagerSheepMountain.setSheepCard(card);
			}

			// Of the saved counters, only the turn is written back here; it is stored as a long
			// and narrowed to int.
			Controller.Turn = (int)(long)breakDic[TURN_COUNT];

			return true;
		}
	}
}
