/*
 * Builds the story-chapter list and routes clicks on its entries. Start clones a template
 * ItemStory for each row of the postLoves CSV. It sets each clone's thumbnail, lock and clear
 * badges from the clear bit field in save data, localizes the title and level, and unlocks
 * achievements for a cleared prologue or epilogue. setItem, called by each entry, handles clicks:
 * for entries 0 and 8 it opens a confirm dialog that enters the prologue or epilogue scene, and
 * for the others it opens DialogRule. Update moves the left and right arrows with the horizontal
 * scroll position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Shephy;

namespace Zalletix.PostLoves
{
	public class PostLovesScrollView : MonoBehaviour
	{
		[SerializeField]
		private Transform _trans_insert;
		[SerializeField]
		private ItemStory _itemStory;
		[SerializeField]
		private DialogRule _dialogRule;
		[SerializeField]
		private GameObject _go_iDialog;
		[SerializeField]
		private GameObject _go_buttonPay;

		[SerializeField]
		private GameObject _go_buttonLeft;
		[SerializeField]
		private GameObject _go_buttonRight;

		[SerializeField]
		private elteRo.Scene.DirectChangeScene _directChangeScene;

		private aldaTix.Sound.Sound _sound;

		// 矢印画像
		[SerializeField]
		private Image			_image_left;
		// 矢印画像
		[SerializeField]
		private Image			_image_right;

		[SerializeField]
		private ScrollRect _scrollRect;

		void Start()
		{
			// リソース解放
			Resources.UnloadUnusedAssets();

			// BGM設定
			_sound = aldaTix.Sound.Sound.getInstance();
			_sound.bgm("BGM/5_postloves3", 1.0f, 1.0f);

			Dictionary<string, object> dic_save = Data.SaveData.getDic();
			// Bit n set means entry n is cleared. The masks below are int shifts, as in the other
			// checks.
			long flag = (long)dic_save[Data.SaveData.POST_LOVES_CLEAR];

			Dictionary<string, object> dic_between		=	Data.BetweenScenes.getDic();
			string str_font_type		=	Std.FONT_PATH_JP_EN;

			List<Dictionary<string, string>> postLoves = aldaTix.Std.CSVReader.getCSV("CSV/postLoves");
			int index = 0;
			foreach (Dictionary<string, string> dicPostLoves in postLoves)
			{
				ItemStory itemStory = Instantiate(_itemStory);
				itemStory.image_thumbnail.sprite = getThumbnailSprite(index);
				itemStory.image_lock.gameObject.SetActive(true);
				// Only entry 8 can be locked. It unlocks once the clear value reaches 255, which
				// is the value with bits 0 to 7 all set.
				if (index != 8 || flag >= 255)
				{
					itemStory.image_lock.gameObject.SetActive(false);
				}
				itemStory.image_clear.gameObject.SetActive(false);
				// Clear badge and achievements follow bit index; entry 0 with value 1, for
				// example, shows the badge and unlocks the prologue achievement.
				if((flag & (1 << index)) != 0)
				{
					itemStory.image_clear.gameObject.SetActive(true);

					if(index == 0)
					{
						// prologのクリア
						Data.AchievementData.UnlockAchievement( Data.AchievementData.ACHIEVEMENT_POSTLOVES_PROLOGUE );
					}
					else if(index == 8)
					{
						// epilogのクリア
						Data.AchievementData.UnlockAchievement( Data.AchievementData.ACHIEVEMENT_POSTLOVES_EPILOGUE );
					}
				}
				// The row is looked up by a "no" column equal to the loop count, so entry n shows
				// the row whose "no" is n. The language branches then overwrite title and level in
				// that dictionary, which DialogRule later reads.
				Dictionary<string, string> dic = aldaTix.Std.CSVReader.getRaw(postLoves, "no", index.ToString() );

				// 言語設定
				if((long)dic_between[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.EN)
				{
					dic["title"]			=	dic["title_en"];
					dic["level"]			=	dic["level_en"];
				}
				else if((long)dic_between[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.KO)
				{
					dic["title"]			=	dic["title_kr"];
					dic["level"]			=	dic["level_kr"];
					str_font_type			=	Std.FONT_PATH_KR_CN;
				}
				else if((long)dic_between[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.CN)
				{
					dic["title"]			=	dic["title_cn"];
					dic["level"]			=	dic["level_cn"];
					str_font_type			=	Std.FONT_PATH_KR_CN;
				}

				itemStory.dic = dic;
				itemStory.text_title.font		=	Std.getFontFile( str_font_type );
				itemStory.text_title.text = dic["title"];
				itemStory.text_level.font		=	Std.getFontFile( str_font_type );
				itemStory.text_level.text = string.Empty;
				// A level cell of "0" leaves the label empty.
				if ("0" != dic["level"])
				{
					itemStory.text_level.text = dic["level"];
				}
				itemStory.index = index;
				itemStory.transform.SetParent(_trans_insert, false);
				// The arrow buttons are switched on once a fourth entry exists. With fewer rows
				// they keep the state set in the scene.
				if (index == 3 )
				{
					_go_buttonLeft.SetActive(true);
					_go_buttonRight.SetActive(true);
				}

				++index;
			}

			// The template is hidden after cloning so that only the clones show in the list.
			_itemStory.gameObject.SetActive(false);
		}

		void Update()
		{
			SetScrollArrow();
		}

		/// <summary>
		/// Ignores clicks while the rule dialog is open or while the entry's lock image is visible.
		/// </summary>
		public void setItem( ItemStory item )
		{
			// ダイアログ表示中にクリックした場合制御
			if( _dialogRule.gameObject.activeSelf )
				return;

			// Fetched now and captured by the dialog callbacks below, which change and save this
			// dictionary only when the button is pressed.
			Dictionary<string, object> dic_save = Data.SaveData.getDic();
			// ロックだったら見れない
			if (item.image_lock.gameObject.activeSelf)
			{
				return;
			}
			if (item.index == 0 || item.index == 8)
			{
				List<Dictionary<string, string>> language = aldaTix.Std.CSVReader.getCSV( "CSV/language" );

				Dictionary<string, object> betweenScenes = Data.BetweenScenes.getDic();
				string str = "text";
				string str_font_type = Std.FONT_PATH_JP_EN;

				if((long)betweenScenes[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.EN)
				{
					str = "text_en";
				}
				else if((long)betweenScenes[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.KO)
				{
					str = "text_kr";
					str_font_type = Std.FONT_PATH_KR_CN;
				}
				else if((long)betweenScenes[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.CN)
				{
					str_font_type = Std.FONT_PATH_KR_CN;
					str = "text_cn";
				}


				_sound.play("SE/dialog");
				aldaTix.i.IDialog2 iDialog = _go_iDialog.GetComponent<aldaTix.i.IDialog2>().show( null );

				// Slot 0 shows row 1 of the language CSV. Slot 1 shows row 7 for the prologue and
				// row 35 for the epilogue.
				iDialog.setContentFont(0, str_font_type);
				iDialog.setContent(0, language[1][str] );

				if (item.index == 0)
				{
					iDialog.setContentFont(1, str_font_type);
					iDialog.setContent(1, language[7][str] );

					iDialog.setClickEvent(0, delegate ()
					{
						// Entering the prologue marks bit 0 as cleared before loading PostLoves0.
						if ((((long)dic_save[Data.SaveData.POST_LOVES_CLEAR]) & 1) == 0)
						{
							dic_save[Data.SaveData.POST_LOVES_CLEAR] = ((long)dic_save[Data.SaveData.POST_LOVES_CLEAR]) | 1;
							Data.SaveData.setDic(dic_save);
						}
						_directChangeScene.changeScene("PostLoves" + 0);
					});
				}
				else
				{
					iDialog.setContentFont(1, str_font_type);
					iDialog.setContent(1, language[35][str] );

					iDialog.setClickEvent(0, delegate ()
					{
						// For entry 8 the bit is 1 << 8, or 256, which lifts the clear value to at
						// least 256 and so keeps the epilogue unlocked.
						if ((((long)dic_save[Data.SaveData.POST_LOVES_CLEAR]) & (1 << item.index)) == 0)
						{
							dic_save[Data.SaveData.POST_LOVES_CLEAR] = ((long)dic_save[Data.SaveData.POST_LOVES_CLEAR]) | (1 << item.index);
							Data.SaveData.setDic(dic_save);
						}
						_directChangeScene.changeScene("PostLoves" + 8);
					});
				}

				return;
			}
			bool skip = false;
			// Chapters whose viewed bit is set get the skip button in DialogRule.
			if ((((long)dic_save[Data.SaveData.POST_LOVES_LOOKED]) & (1 << int.Parse(item.dic["no"]))) != 0)
			{
				skip = true;
			}

			_sound.play("SE/dialog");
			_dialogRule.setContent(item.dic, skip);
			_dialogRule.gameObject.SetActive(true);
		}

		/// <summary>
		/// Falls back to the lock image when no sum texture exists for the index. LoadAll then
		/// returns the sprites at that path and the first one is used, which throws if there are
		/// none.
		/// </summary>
		public static Sprite getThumbnailSprite( int index )
		{
			string path = "PostLoves/postloves_sum" + index;
			Texture2D tex = Resources.Load<Texture2D> (path);
			if (tex == null)
			{
				path = "PostLoves/postloves_lock";
			}
			Sprite[] sprList = Resources.LoadAll<Sprite>(path);
			return sprList[0];
		}

		public void syohoOnClick()
		{
			_sound.play("SE/ok");

			Dictionary<string, object> dic_cash = Data.BetweenScenes.getDic();
			// Stores ScenesName.None as the previous scene before loading Transaction.
			dic_cash[Data.BetweenScenes.PREVIOUS_SCENE] = (long)((int)ScenesName.None);
			Data.BetweenScenes.setDic(dic_cash);

			_directChangeScene.changeScene("Transaction");
		}

		public void OnClick_return()
		{
			// BGM設定
			_sound.bgmStop( 0.1f );

			_sound.play("SE/ng");

			_directChangeScene.changeScene("StartMenu");
		}

		/// <summary>
		/// Horizontal position 0 is the left end. Below 0.05 the left arrow is hidden, above 0.95
		/// the right one, and in between both show. Each end case sets both arrows, so an arrow
		/// hidden at one end reappears at the other.
		/// </summary>
		private void SetScrollArrow()
		{
			if(_scrollRect.horizontalNormalizedPosition < 0.05f)
			{
				_image_left.color = new Color(1f,1f,1f,0f);
				_image_right.color = new Color(1f,1f,1f,1f);
			}
			else if(_scrollRect.horizontalNormalizedPosition > 0.95f)
			{
				_image_right.color = new Color(1f,1f,1f,0f);
				_image_left.color = new Color(1f,1f,1f,1f);
			}
			else
			{
				_image_left.color = new Color(1f,1f,1f,1f);
				_image_right.color = new Color(1f,1f,1f,1f);
			}
		}
	}
}
