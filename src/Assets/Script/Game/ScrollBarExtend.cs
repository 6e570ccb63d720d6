/*
 * A UI Graphic that clears its mesh after building, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI {
	public class ScrollBarExtend : Graphic{
		protected override void OnPopulateMesh(VertexHelper vh) {
			base.OnPopulateMesh(vh);

			vh.Clear();
		}
	}
}
