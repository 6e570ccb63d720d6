/*
 * Snaps a ScrollRect's content onto evenly spaced item slots. Each frame that no drag is active
 * and scroll speed is at or below _velocityMinnum, Update rounds the content offset to the nearest
 * slot, clamps it, writes the position back and calls func_updateEnd. The drag overrides toggle
 * _isDrag, which holds snapping off. contentUpdate must run first, because snapping is skipped
 * while its active-child count is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace aldaTix.UI {
	public class FixedScrollView : ScrollRect {

		/// <summary>
		/// Speed limit in ScrollRect velocity units; above it snapping waits for inertia to slow
		/// down.
		/// </summary>
		public float _velocityMinnum = 200;
		public float spacingScrollView = 20;
		/// <summary>
		/// Offset between the internal slot number and the index that getContentIndex and
		/// setContentIndex expose.
		/// </summary>
		public int spacingUnit = 2;
		public float spcaingCenterX;
		public float spcaingCenterY;

		public Action func_beforeDrag;
		public Action func_endDrag;
		public Action func_updateEnd;

		private int _nowCount;
		private int _maxCount;
		private bool _isDrag;
		public bool IsDrag { get { return _isDrag; } }

		private float Velocity {
			get {
				if (vertical) {
					return velocity.y;
				}
				return velocity.x;
			}
		}

		private float ContentSize {
			get {
				if (vertical) {
					return content.sizeDelta.y;
				}
				return content.sizeDelta.x;
			}
		}

		private float ContentPos {
			get {
				if (vertical) {
					return content.anchoredPosition.y;
				}
				return content.anchoredPosition.x;
			}
			set {
				if (vertical) {
					content.anchoredPosition = new Vector2 (content.anchoredPosition.x, value);
				}
				if (horizontal) {
					content.anchoredPosition = new Vector2 (value, content.anchoredPosition.y);
				}
			}
		}

		void Start () {
			contentUpdate ();
			fixedPos ();
		}

		void Update () {
			if (_isDrag || Mathf.Abs (Velocity) > _velocityMinnum) {
				return;
			}
			fixedPos ();
			if (func_updateEnd != null) {
				func_updateEnd ();
			}
		}

		public override void OnBeginDrag (PointerEventData eventData) {
			base.OnBeginDrag (eventData);
			_isDrag = true;
			if (func_beforeDrag != null) {
				func_beforeDrag ();
			}
		}

		public override void OnEndDrag (PointerEventData eventData) {
			base.OnEndDrag (eventData);
			_isDrag = false;
			if (func_endDrag != null) {
				func_endDrag ();
			}
		}

		void fixedPos () {
			if (_maxCount == 0) {
				return;
			}
			// Slot pitch: with content 780, spacing 20 and 4 children, a slot is 200, so an offset
			// of 430 gives 2.15, which rounds to 2.
			float unitSize = (ContentSize + spacingScrollView) / _maxCount;
			float count = (Mathf.Abs (ContentPos) / unitSize);

			// Turns the count negative when the content has moved against the normal scroll
			// direction, which is up for vertical and left for horizontal.
			if (vertical ? ContentPos < 0 : ContentPos > 0) {
				count *= -1;
			}

			int nCount = Mathf.RoundToInt (count);

			// Clamps to the range -spacingUnit through _maxCount-1-spacingUnit; with 4 children
			// and spacingUnit 2 that is -2 to 1.
			if (nCount <= spacingUnit * -1) {
				nCount = spacingUnit * -1;
			}
			if (nCount >= _maxCount + spacingUnit * -1) {
				nCount = _maxCount - 1 + spacingUnit * -1;
			}

			_nowCount = nCount;

			if (horizontal) {
				ContentPos = unitSize * nCount * -1 + spcaingCenterX;
			}
			if (vertical) {
				ContentPos = unitSize * nCount + spcaingCenterY;
			}
		}

		public void contentUpdate () {
			_maxCount = 0;
			foreach (Transform child in content.transform) {
				if (child.gameObject.activeSelf) {
					_maxCount++;
				}
			}
		}

		/// <summary>
		/// Shifts back by spacingUnit, so the lowest clamped slot reads as index 0.
		/// </summary>
		public int getContentIndex () {
			return _nowCount + spacingUnit;
		}

		public void setContentIndex (uint index) {

			int rIndex = (int)index;
			rIndex += spacingUnit * -1;

			//限界値の処理はしないで終了
			if (rIndex >= _maxCount + spacingUnit * -1) {
				return;
			}

			// _nowCount is not set here; the next fixedPos recomputes it from the new position.
			float unitSize = (ContentSize + spacingScrollView) / _maxCount;

			if (horizontal) {
				ContentPos = unitSize * rIndex * -1 + spcaingCenterX;
			}
			if (vertical) {
				ContentPos = unitSize * rIndex + spcaingCenterY;
			}
		}
	}
}
