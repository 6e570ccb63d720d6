/*
 * Loads a CSV text asset from Resources and turns each data row into a dictionary keyed by the
 * header names. Helpers find rows by a column value and turn marker text in cells into line breaks
 * or commas. Rows are split on every comma with no quote handling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

namespace aldaTix.Std
{
	public class CSVReader : MonoBehaviour {
		
		public CSVReader(){}

		/// <summary>
		/// Returns null if the asset is missing or empty, or if any row's column count differs from
		/// the header's. Empty cells become "0": header "id,name" and row "3," give {id:"3",
		/// name:"0"}. Duplicate header names make Add throw.
		/// </summary>
		public static List<Dictionary<string,string>> getCSV (string filePass){
			List<Dictionary<string,string>> list = new List<Dictionary<string, string>> ();

			TextAsset textAsset = Resources.Load (filePass, typeof(TextAsset)) as TextAsset;
			if (textAsset == null) {
				Debug.LogWarning ("no csv "+filePass);
				return null;
			}
			using( StringReader reader = new StringReader( textAsset.text ) ) {
				string line = reader.ReadLine ();
				if (line == null) {
					Debug.LogError ("csv line error");
					return null;
				}
				string[] raws = line.Split (',');
				line = null;
				while(( line = reader.ReadLine()) != null ) {
					string[] columns = line.Split (',');
					if (raws.Length != columns.Length) {
						Debug.LogError ("csv raw count error");
						return null;
					}
					Dictionary<string,string> dic = new Dictionary<string,string>();
					for (int i = 0; i < columns.Length; i++) {
						if (columns [i] == string.Empty) {
							columns [i] = "0";
						}
						dic.Add (raws [i], columns [i]);
					}
					list.Add (dic);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the first row whose rawName column equals str, or null if none does. A rawName
		/// that is not a header throws on lookup.
		/// </summary>
		public static Dictionary<string,string> getRaw(List<Dictionary<string,string>> list, string rawName, string str){
			Dictionary<string,string> dic = null;
			foreach (Dictionary<string,string> item in list) {
				if (item [rawName] != str) {
					continue;
				}
				dic = item;
				break;
			}
			return dic;
		}

		/// <summary>
		/// Same match as getRaw, but collects every matching row; it returns an empty list when
		/// none match.
		/// </summary>
		public static List<Dictionary<string,string>> getRawS(List<Dictionary<string,string>> list, string rawName, string str){
			List<Dictionary<string,string>> listDic = new List<Dictionary<string, string>> ();
			foreach (Dictionary<string,string> item in list) {
				if (item [rawName] != str) {
					continue;
				}
				listDic.Add (item);
			}
			return listDic;
		}
			

		/// <summary>
		/// The default separator is the two characters backslash and n written literally in the
		/// text. "a\nb" becomes "a", a newline, then "b".
		/// </summary>
		public static string changeTextLine(string text,
			string[] lbstr = null){
			if (lbstr == null) {
				lbstr = new string[]{"\\n"};
			}
			string[] strs = text.Split(lbstr, System.StringSplitOptions.None);
			string b = null;
			foreach (string item in strs) {
				
				if (b == null) {
					b = item;
					continue;
				}
				b = b+ System.Environment.NewLine + item;
			}
			return b;
		}

		/// <summary>
		/// Each full-width comma becomes an ASCII comma followed by a space.
		/// </summary>
		public static string changeTextComma(string text)
		{
			string[] lbstr = new string[]{"，"};
			string[] strs = text.Split(lbstr, System.StringSplitOptions.None);
			string b = null;
			foreach (string item in strs) {

				if (b == null) {
					b = item;
					continue;
				}
				b = b+ ", " + item;
			}
			return b;
		}
	}
}
