/*
 * Saves a string-keyed dictionary in PlayerPrefs as MiniJSON text, optionally encrypted through
 * MFEncryption, and reads it back. Pass the same aesKey to setDic and getDic, since getDic
 * decrypts only when a key is given.
 */
using UnityEngine;

using System.Collections.Generic;
using MiniJSON;

namespace aldaTix.Std
{
	public class MFPlayerPrefs : MonoBehaviour {
		public MFPlayerPrefs(){}
		void Start(){
		}
		void Update(){
		}

		/// <summary>
		/// 指定したkeyでデーターを復元。文字列で保存しているならそのままDicに。暗号化されているなら、復号化をした後にDicに。
		/// </summary>
		/// <returns>The dic.</returns>
		/// <param name="idString">Identifier string.</param>
		/// <param name="aesKey">Aes key.</param>
		public static Dictionary<string, object> getDic(string idString,string aesKey = ""){
			// A missing key yields a new empty dictionary.
			string json = PlayerPrefs.GetString (idString,string.Empty);
			if (json == string.Empty) {
				return new Dictionary<string,object> ();
			}
			if (aesKey != string.Empty) {
				json = MFEncryption.DecryptAES (json,aesKey);
			}
				
			// Because of the "as" cast, the result is null when the text does not parse to a JSON
			// object.
			var dic = Json.Deserialize (json) as Dictionary<string, object>;
			return dic;
		}

		/// <summary>
		///  辞書型を文字列に変換し保存。
		/// </summary>
		/// <param name="idString">Identifier string.</param>
		/// <param name="dic">Dic.</param>
		/// <param name="aesKey">Aes key.</param>
		public static void setDic(string idString,Dictionary<string, object> dic,string aesKey = ""){

			string json = Json.Serialize (dic);
			if (aesKey != string.Empty) {
				json = MFEncryption.EnCryptAES (json,aesKey);
			}
			PlayerPrefs.SetString (idString, json);
		}

	}
}
