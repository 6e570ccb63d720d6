/*
 * Supplies the base web URL from an environment variable and a millisecond timeout.
 */
using UnityEngine;

namespace aldaTix.Web {
	public static class WebGlobal {
	
		public static string URL => System.Environment.GetEnvironmentVariable ("SHEPHY_WEB_URL") ?? "";
		public static readonly ulong timeOut = 30000;//ms
	}
}
