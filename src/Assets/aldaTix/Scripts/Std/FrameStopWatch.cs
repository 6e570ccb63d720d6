/*
 * Stopwatch whose update() treats any gap longer than the threshold, in milliseconds since the
 * previous update, as paused time. It shifts the start forward so that the gap is not counted in
 * the elapsed time.
 */
using UnityEngine;

using aldaTix.i;

namespace aldaTix.Std
{
	public class FrameStopWatch : StopWatch{
		private ulong _threshold = 0;


		public FrameStopWatch(ulong threshold):base(){
			this._threshold = threshold;
		}

		public void update(){
			if (!_started && !_paused) {
				return;
			}
			if (_started && _paused) {
				return;
			}

			if (_nowMilliSec != 0) {
				if (getNowTime () > _nowMilliSec + _threshold) {
					ulong spend = (_nowMilliSec - _startMilliSec);
					_startMilliSec = getNowTime () - spend;
				}
			}
			_nowMilliSec = getNowTime ();
		}


	}
}
