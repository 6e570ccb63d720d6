using System;
using aldaTix.i;

namespace aldaTix.Std{
	/// <summary>
	/// Milliseconds from the UTC clock. _nowMilliSec advances only in update(), so checks read the
	/// last sampled time.
	/// </summary>
	public class StopWatch : IReStart,IUpdate{
		
		protected bool _started = false;
		protected bool _paused = false;
		protected ulong _nowMilliSec;
		protected ulong _startMilliSec;
		protected ulong _targetMilliSec;
		protected ulong _pauseMilliSec;

		public StopWatch(){}

		public void resetCurrent(){
			_started = false;
			_paused = false;
			_startMilliSec = 0;
		}

		public void reStart(){
			_started = true;
			_paused = false;
			_startMilliSec = getNowTime ();
			_nowMilliSec = getNowTime ();
		}
		/// <summary>
		/// Pauses this instance.
		/// </summary>
		public void pause()
		{
			if(!_started)
			{
				return;
			}

			_paused = true;
			_pauseMilliSec = _nowMilliSec;
		}
		public void play(){
			if(!_started || !_paused)
			{
				return;
			}
			_paused = false;
			_nowMilliSec = getNowTime ();
			// Shifting start by the paused span excludes it: paused at 5000 and resumed at 8000
			// moves start 3000 later.
			_startMilliSec += _nowMilliSec - _pauseMilliSec;
		}

		public void stop(){
			_started = false;
		}

		public void setTargetMilliSec(ulong targetMilliSec){
			_targetMilliSec = targetMilliSec;
		}
		public float getTargetMilliSec(){
			return _targetMilliSec;
		}

		/// <summary>
		/// 目標ミリ秒を超えていたらtrue
		/// </summary>
		/// <returns>The milli sec.</returns>
		public bool isTargetMilliSec()
		{
			if(!_started)
			{
				return false;
			}

			// While paused, the check uses the time at pause.
			if (_paused) {
				_nowMilliSec = _pauseMilliSec;
			}

			if (_nowMilliSec >= _startMilliSec + _targetMilliSec) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether this instance is started.
		/// </summary>
		/// <returns><c>true</c> if this instance is started; otherwise, <c>false</c>.</returns>
		public bool isStarted()
		{
			return _started;
		}
		/// <summary>
		/// Determines whether this instance is paused.
		/// </summary>
		/// <returns><c>true</c> if this instance is paused; otherwise, <c>false</c>.</returns>
		public bool isPaused()
		{
			return _paused;
		}		

		public void update(){
			if (!_started && !_paused) {
				return;
			}
			_nowMilliSec = getNowTime ();
		}

		public ulong getStartMilliSec(){
			return _startMilliSec;
		}
		public ulong getNowMilliSec(){
			return _nowMilliSec;
		}

		protected ulong getNowTime(){
			// Ticks are 100 ns, so this is milliseconds since year 1 UTC.
			return (ulong)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
		}

	}
}
