using UnityEngine;

namespace aldaTix.Web {
	public static class WebGlobal {
	
		public static readonly string URL = "http://game-server.example/game002/";
		public static readonly ulong timeOut = 30000;//ms
	}
}
