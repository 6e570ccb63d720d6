/*
 * Handles in-app purchase buttons. Start registers the plus upgrade product, hands five callbacks
 * to the MFUnityIAP singleton, and keeps the button disabled until initialization succeeds. Buy
 * and restore clicks first check reachability, set _func and call into MFUnityIAP; the callbacks
 * then record payment flags in PaymentData and show result dialogs. Title calls ChangeLanguage to
 * switch the text column and font later.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Zalletix.Data;
using UnityEngine.UI;

using aldaTix.Sound;
using aldaTix.Std;
using elteRo.InAppPurchase;
using Shephy;


namespace Zalletix.Upgrade
{
	public class BasicIAP : MonoBehaviour
	{

		private MFUnityIAP _mfUnityIAP;
		[SerializeField]
		private MFUnityIAPData _data;

		[SerializeField]
		private GameObject _iDialog;

		[SerializeField]
		private Button _button;
		private Sound _sound;

		//	回復／購入時のそれぞれの成功時に呼びたいもの
		private UnityEngine.Events.UnityAction<string> _func;

		private List<Dictionary<string, string>> _list_language;
		private string _language_type;
		private string _str_font_type;

		void Start()
		{
			_sound = Sound.getInstance();
			// Stays disabled until OnInitialized_mf runs, unless the shared instance is already
			// initialized.
			_button.interactable = false;

			_data.setItem("plus_upgrade_001", ProductType.NonConsumable, "plus_upgrade_001", "YOUR_STORE_PRODUCT_ID");
			_data.googlePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

			_mfUnityIAP = MFUnityIAP.getInstance(_data
				, OnInitialized_mf
				, OnInitializeFailed_mf
				, ProcessPurchase_mf
				, OnPurchaseFailed_mf
				, OnTransactionsRestored_iOS);

			if (!_mfUnityIAP.IsInitialized()) {
				_mfUnityIAP.InitializePurchasing ();
			}
			else {
				_button.interactable = true;
			}

			_list_language = CSVReader.getCSV("CSV/language");

			var dic_betweenscenes = BetweenScenes.getDic();
			_language_type = "text";
			_str_font_type = Std.FONT_PATH_JP_EN;
			// Here 1 selects text_en, 3 selects text_kr and 2 selects text_cn; any other id,
			// including 0, keeps "text" with the JP/EN font.
			if ((long)dic_betweenscenes[BetweenScenes.LANGUAGE] == 1)
			{
				_language_type = "text_en";
			}
			else if ((long)dic_betweenscenes[BetweenScenes.LANGUAGE] == 3)
			{
				_language_type = "text_kr";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}
			else if ((long)dic_betweenscenes[BetweenScenes.LANGUAGE] == 2)
			{
				_language_type = "text_cn";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}
		}

		void Update()
		{
		}

		public void ChangeLanguage(long language)
		{
			// Resets to the defaults first so that a switch to an unmatched id does not keep the
			// previous column or font.
			_language_type = "text";
			_str_font_type = Std.FONT_PATH_JP_EN;
			if (language == 1)
			{
				_language_type = "text_en";
			}
			else if (language == 3)
			{
				_language_type = "text_kr";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}
			else if (language == 2)
			{
				_language_type = "text_cn";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}
		}

		// ボタンが押された
		public void OnClick ()
		{
			_sound.play("SE/ok");

			if (!this.canConnectNetwork())
			{
				return;
			}
			_func = drawDialogBuy;
			_mfUnityIAP.BuyProductID ("postloves_001");
		}

		public void OnClickPlusUpgrade()
		{
			_sound.play ("SE/ok");

			if (!this.canConnectNetwork ()) {
				return;
			}
			_func = drawDialogBuy;
			_mfUnityIAP.BuyProductID ("plus_upgrade_001");
		}

		public void OnClick_Recovery ()
		{
			_sound.play ("SE/ok");

			if (!this.canConnectNetwork ()) {
				return;
			}

			// On Android no restore call is made and the recovery dialog is shown directly. Other
			// platforms clear _func and wait for OnTransactionsRestored_iOS.
			if (Application.platform == RuntimePlatform.Android) {
				this.drawDialogRecovery (string.Empty);
				return;
			}

			_func = null;
			_mfUnityIAP.RestorePurchases ();
		}

		/// <summary>
		/// Only checks that the device reports some reachability. When it does not, a dialog built
		/// from rows 1 and 40 is shown, and returning false stops the caller.
		/// </summary>
		private bool canConnectNetwork() {

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_iDialog.GetComponent<aldaTix.i.IDialog2>()
					.show(null)
					.setContentFont(0, _str_font_type)
					.setContent(0, _list_language[1][_language_type])
					.setContentFont(1, _str_font_type)
					.setContent(1, _list_language[40][_language_type]);
				return false;
			}
			return true;

		}

		// 回復可能
		private void drawDialogRecovery (string productID)
		{
			_sound.play ("SE/dialog");
			_iDialog.GetComponent<aldaTix.i.IDialog2> ()
				.show (null)
				.setContentFont (0, _str_font_type)
				.setContent (0, _list_language[1][_language_type])
				.setContentFont (1, _str_font_type)
				.setContent (1, _list_language[30][_language_type])
				.setClickEvent(0, delegate {
				// Reloads Title with SceneManager directly, so Title.Start runs again and re-reads
				// the payment flag to pick its menu.
				SceneManager.LoadScene ("Title");
			});
		}

		// 購入可能
		private void drawDialogBuy (string productID)
		{

			_sound.play ("SE/dialog");

			var dia = _iDialog.GetComponent<aldaTix.i.IDialog2> ()
				.show (null)
				.setContentFont (0, _str_font_type)
				.setContent (0, _list_language[1][_language_type])
				.setContentFont (1, _str_font_type)
				.setContent (1, _list_language[33][_language_type]);

			// Only postloves_001 gets a button action, which loads the postLoves scene; other
			// products just show the dialog.
			if (productID == "postloves_001") {
				dia.setClickEvent (0, delegate {
					SceneManager.LoadScene ("postLoves");
				});
			}
		}

		// 初期化成功か
		public void OnInitialized_mf()
		{
			_button.interactable = true;
		}

		// 初期化失敗
		public void OnInitializeFailed_mf(InitializationFailureReason error)
		{
			_sound.play("SE/dialog");

			_iDialog.GetComponent<aldaTix.i.IDialog2>()
				.show(null)
				.setContentFont(0, _str_font_type)
				.setContent(0, _list_language[31][_language_type])
				.setContentFont(1, _str_font_type)
				.setContent(1, CSVReader.changeTextLine(_list_language[32][_language_type]) + error.ToString());
		}

		// 購入成功
		public void ProcessPurchase_mf(PurchaseEventArgs args) {
			if (_func != null) {
				_func (args.purchasedProduct.definition.id);
				_func = null;
			} 

			// Flags are written as 1L because readers unbox them with a long cast. After either
			// product the purchase button is hidden.
			if (args.purchasedProduct.definition.id == "postloves_001")
			{
				Dictionary<string, object> paymentDic = PaymentData.getDic ();
				paymentDic [PaymentData.IS_PAY_POSTLOVES] = 1L;
				PaymentData.setDic (paymentDic);
			}
			if (args.purchasedProduct.definition.id == "plus_upgrade_001")
			{
				Dictionary<string, object> paymentDic = PaymentData.getDic ();
				paymentDic[PaymentData.IS_PAY] = 1L;
				PaymentData.setDic (paymentDic);
			}

			_button.gameObject.SetActive (false);
		}

		// 購入失敗
		public void OnPurchaseFailed_mf(Product product , PurchaseFailureReason failureReason)
		{
			// Cancellation and duplicate transactions return silently; every other reason shows an
			// error dialog with the reason appended.
			if(failureReason == PurchaseFailureReason.UserCancelled ||
				failureReason == PurchaseFailureReason.DuplicateTransaction) {
				return;
			}
			
			_sound.play("SE/dialog");
			_iDialog.GetComponent<aldaTix.i.IDialog2>()
				.show(null)
				.setContentFont(0, _str_font_type)
				.setContent(0, _list_language[31][_language_type])
				.setContentFont(1, _str_font_type)
				.setContent(1, CSVReader.changeTextLine(_list_language[34][_language_type]) + failureReason.ToString());
		}

		// 回復成功
		// iOSのみ
		public void OnTransactionsRestored_iOS(bool ok) {

			Dictionary<string, object> paymentDic = PaymentData.getDic();
			// The ok argument is not read; the dialog appears only when either payment flag is
			// already 1.
			if ((long)paymentDic[PaymentData.IS_PAY_POSTLOVES] == 1 || (long)paymentDic[PaymentData.IS_PAY] == 1)
			{
				this.drawDialogRecovery (string.Empty);
			}

		}



	}
}
