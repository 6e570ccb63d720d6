using UnityEngine;

namespace aldaTix.Std
{
	/// <summary>
	/// 指定unixTimeで時間を作る。現在時間をunixタイムにする。
	/// </summary>
	public class MFTime : MonoBehaviour {
		public MFTime(){}

		/// <summary>
		/// UNIXエポック本体。
		/// </summary>
		public static readonly System.DateTime UNIX_EPOCH 
		= new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);


		void Start(){
		}
		void Update(){
		}

		/// <summary>
		/// dateTime(世界標準時)からunixTimeを取得。
		/// </summary>
		/// <returns>The unix time.</returns>
		/// <param name="dateTime">Date time.</param>
		public static uint getUnixTime(System.DateTime dateTime){
			// Fractional seconds are truncated: 1.9 s after the epoch gives 1. An Unspecified-kind
			// dateTime is treated as local by ToUniversalTime.
			var timeSpan = (dateTime.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;

			return (uint)timeSpan;
		}

		/// <summary>
		/// dateTime(World StandardTime)から現在のタイムスタンプを取得。
		/// </summary>
		/// <returns>The unix time.</returns>
		public static uint getUnixTime(){
			var timeSpan = (System.DateTime.Now.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;

			return (uint)timeSpan;
		}

		/// <summary>
		/// unixTimeからdateTime（ローカル時間）を取得。
		/// </summary>
		/// <returns>The date time.</returns>
		/// <param name="unixTime">Unix time.</param>
		public static System.DateTime getDateTime(uint unixTime){
			// The result is local time, so 0 gives the epoch in the device's time zone.
			return (UNIX_EPOCH.AddSeconds (unixTime)).ToLocalTime ();
		}


	}
}
