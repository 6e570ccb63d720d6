/*
 * Runs an HTTP request through Unity's WWW as a coroutine and hands each stage to the
 * IAccessReceive given to setReceive, which must be set before access runs. Within one attempt it
 * polls each frame until the request is done, the receiver's accessing returns false, or the
 * setTimeOut stopwatch fires. It then runs the receiver's accessed coroutine and repeats the same
 * request until accessBreak returns true. GetInstance hosts the component on a new GameObject, and
 * Dispose destroys that object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using aldaTix.i;
using aldaTix.Std;

namespace aldaTix.Web {
	public class MinimumAccess : MonoBehaviour, IAccessHandOff {

		[SerializeField] GameObject _waitAnimation;
		[SerializeField] GameObject _iAccess;
		[SerializeField] Canvas _canvas;

		private StopWatch _stopWatchTimeOut = new StopWatch ();

		private WWW _www;
		private bool _timeOut = false;
		private IAccessReceive _iAccessReceive;

		private MinimumAccess () {
		}

		void Start () {
		}

		void Update () {
		}

		public void setTimeOut(ulong time) {
			_stopWatchTimeOut.setTargetMilliSec (time);
		}

		public bool isTimeOut() {
			return _timeOut;
		}
		public IEnumerator access(string url, Dictionary<string, string> post=null){

			_iAccessReceive.accessBefore();

			while (true) {
				// The using block disposes each WWW once accessed finishes, so the receiver must
				// finish with it inside that coroutine.
				using (_www = getWWWInner(url, post)) {
					_timeOut = false;

					_stopWatchTimeOut.reStart ();

					while (!_www.isDone) {

						if (!_iAccessReceive.accessing ()) {
							break;
						}

						_stopWatchTimeOut.update ();
						if (_stopWatchTimeOut.isTargetMilliSec ()) {
							_timeOut = true;
							break;
						}

						yield return 0;
					}

					// A timed-out or cancelled request still reaches accessed; isTimeOut tells the
					// two cases apart.
					if (_www.isDone) {
						yield return _www;
					}

					yield return StartCoroutine(_iAccessReceive.accessed(_www));

					if (_iAccessReceive.accessBreak()) {
						break;
					}
				}
			}
		}

		public static MinimumAccess GetInstance() {
			GameObject go = new GameObject ("MinimumAccess");
			return go.AddComponent<MinimumAccess> ();
		}

		public void Dispose() {
			GameObject.Destroy (this.gameObject);
		}

		private WWW getWWWInner(string url, Dictionary<string, string> post=null) {
			
			WWW www = null;

			// A non-null dictionary becomes a form, which sends a POST; null sends a GET.
			if (post != null) {
				WWWForm form = new WWWForm ();

				foreach (KeyValuePair<string, string> p in post) {
					form.AddField (p.Key, p.Value);
				}

				www = new WWW (url, form);

			} else {
				www = new WWW (url);
			}
			return www;
		}

		public void setReceive(IAccessReceive receive) {
			_iAccessReceive = receive;
		}
	}
}
