/*
 * Specialises the loop scroll rect for vertical scrolling. The size, dimension and vector
 * overrides make the base class measure along y. UpdateItems adds or removes cells at each end as
 * the viewport nears or leaves the content edges. A threshold that only grows keeps an add and a
 * removal from undoing each other.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Loop Vertical Scroll Rect", 51)]
	[DisallowMultipleComponent]
	public class LoopVerticalScrollRect : LoopScrollRect {
		protected override float GetSize(RectTransform item)
		{
			// An item's size is its height plus spacing, taken from the grid cell height when a
			// grid layout is present. For example, spacing 10 and cell height 100 give 110.
			float size = contentSpacing;
			if (m_GridLayout != null)
			{
				size += m_GridLayout.cellSize.y;
			}
			else
			{
				size += LayoutUtility.GetPreferredHeight(item);
			}
			return size;
		}

		protected override float GetDimension(Vector2 vector)
		{
			return vector.y;
		}
		
		protected override Vector2 GetVector(float value)
		{
			return new Vector2(0, value);
		}

		protected  override void Awake()
		{
			base.Awake();

            directionSign = -1;
            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup> ();
            // Only a fixed column count is accepted for a grid layout. Any other constraint logs
            // an error, but setup still goes on.
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

		protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
		{
			bool changed = false;
			// When the bottom of the view comes within one unit of the content bottom, a cell is
			// added at the end.
			if (viewBounds.min.y < contentBounds.min.y + 1)
			{
                float size = NewItemAtEnd();
				if (size > 0)
				{
					// The threshold stays at 1.1 times the largest size added so far, so an added
					// item of 110 raises it to 121. A removal then needs more than that size of
					// content past the view, which keeps it from firing right after an add.
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
					changed = true;
				}
			}
			else if (viewBounds.min.y > contentBounds.min.y + threshold)
			{
                float size = DeleteItemAtEnd();
				if (size > 0)
				{
					changed = true;
				}
			}
			
			// The top edge is handled the same way, adding at the start when the view reaches the
			// content top and removing when more than the threshold of content lies above it.
			if (viewBounds.max.y > contentBounds.max.y - 1)
			{
                float size = NewItemAtStart();
				if (size > 0)
				{
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
					changed = true;
				}
			}
			else if (viewBounds.max.y < contentBounds.max.y - threshold)
			{
                float size = DeleteItemAtStart();
				if (size > 0)
				{
					changed = true;
				}
			}
			
			return changed;
		}
	}
}
