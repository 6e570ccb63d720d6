/*
 * Returns the text of the TextAsset at Resources path Scenario/name.
 */
using UnityEngine;

namespace elteRo.AdvSystem {
	public static class Fixed {
		public static string getScenario (string name) {
			return Resources.Load<TextAsset> ("Scenario/" + name).text;
		}
	}
}
