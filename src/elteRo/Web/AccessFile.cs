/*
 * Fetches one file as a coroutine. access attaches this receiver to the shared MinimumAccess,
 * requests WebGlobal.URL plus the file with the optional post data, then disposes the handoff.
 * accessed stores the bytes under the file name only when there was no timeout and no error.
 * Otherwise getReturnData stays null, because accessBefore clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using aldaTix.i;
using aldaTix.Web;

namespace elteRo.Web
{
	// WebGlobal.URL + file を取得し、ファイル名をキーにバイト列を返す
	public class AccessFile : MonoBehaviour, IAccessReceive
	{
		private string _file;
		private IAccessHandOff _access;
		private Dictionary<string, object> _returnData;

		public IEnumerator access (string file, Dictionary<string, string> post)
		{
			_file = file;
			_access = MinimumAccess.GetInstance ();
			_access.setReceive (this);
			_access.setTimeOut (WebGlobal.timeOut);
			yield return _access.access (WebGlobal.URL + file, post);
			_access.Dispose ();
		}

		public Dictionary<string, object> getReturnData ()
		{
			return _returnData;
		}

		public void accessBefore ()
		{
			_returnData = null;
		}

		public bool accessing ()
		{
			return true;
		}

		public IEnumerator accessed (WWW www)
		{
			if (!_access.isTimeOut () && string.IsNullOrEmpty (www.error)) {
				_returnData = new Dictionary<string, object> { { _file, www.bytes } };
			}
			yield break;
		}

		public bool accessBreak ()
		{
			return true;
		}
	}
}
