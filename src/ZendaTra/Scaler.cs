/*
 * Shrinks a UI element uniformly, every frame and also in edit mode, so it fits within maxWidth
 * and maxHeight fractions of its parent. It never enlarges the element.
 */
using UnityEngine;

namespace ZendaTra {
	[ExecuteInEditMode]
	public class Scaler : MonoBehaviour {
	
		public float maxWidth = 1;
		public float maxHeight = 1;

		void Update () {
			RectTransform self = GetComponent<RectTransform> ();
			RectTransform parent = (transform.parent != null) ? transform.parent.GetComponent<RectTransform>() : null;

			float xScale = 1;
			float selfWidth = self.rect.width;
			float parentWidth = (parent != null) ? parent.rect.width : 0;
			if (selfWidth > 0) {
				// For a parent 200 wide, maxWidth 0.5 and self width 400, xScale is 0.25.
				xScale = Mathf.Min (1f, (parentWidth * maxWidth) / selfWidth);
			}

			float yScale = 1;
			float selfHeight = self.rect.height;
			float parentHeight = (parent != null) ? parent.rect.height : 0;
			if (selfHeight > 0) {
				yScale = Mathf.Min (1f, (parentHeight * maxHeight) / selfHeight);
			}

			float smaller = Mathf.Min (xScale, yScale);
			transform.localScale = new Vector3 (smaller, smaller, 1);
		}
	}
}
