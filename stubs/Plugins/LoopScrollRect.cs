/*
 * Stand-in for the LoopScrollRect base class of the loop scroll rect plugin (UnityEngine.UI), which
 * LoopVerticalScrollRect specialises. It makes the list's cells from a template: RefillCells puts
 * one copy of prefab under content for each index from the offset to totalCount - 1, in order,
 * and hands each copy its index through SendMessage("UpdateBtn", index). The subclass measures
 * cells (GetSize, GetDimension, GetVector) and decides in UpdateItems which cells to add or remove
 * at either end through NewItemAtEnd/NewItemAtStart/DeleteItemAtEnd/DeleteItemAtStart; here the
 * whole list is made at once, so nothing needs to call UpdateItems. The content's layout group
 * places the cells.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LoopScrollRect : UIBehaviour
	{
		// The cell template, copied once per index.
		public GameObject prefab;
		public int totalCount;
		public RectTransform content;
		// Set by the subclass as the sizes of added cells grow.
		public float threshold;

		// Spacing between cells along the scroll direction, from the content's grid layout.
		protected float contentSpacing = 0;
		protected GridLayoutGroup m_GridLayout = null;
		// +1 or -1: the direction along the axis in which the list runs.
		protected int directionSign = 0;

		// Index of the first cell and one past the last cell, and the cells in between, in order.
		private int m_ItemTypeStart = 0;
		private int m_ItemTypeEnd = 0;
		private List<GameObject> m_Cells = new List<GameObject>();

		protected abstract float GetSize(RectTransform item);
		protected abstract float GetDimension(Vector2 vector);
		protected abstract Vector2 GetVector(float value);
		protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

		protected override void Awake()
		{
			base.Awake();

			m_GridLayout = content.GetComponent<GridLayoutGroup>();
			if (m_GridLayout != null)
			{
				contentSpacing = GetDimension(m_GridLayout.spacing);
			}
		}

		// Removes the current cells and makes one for each index from p_Offset to totalCount - 1.
		public void RefillCells(int p_Offset = 0)
		{
			while (m_Cells.Count > 0)
			{
				DeleteItemAtEnd();
			}

			m_ItemTypeStart = p_Offset;
			m_ItemTypeEnd = p_Offset;
			while (m_ItemTypeEnd < totalCount)
			{
				NewItemAtEnd();
			}
		}

		// Each copy is named after the template and its index, e.g. MissionBtn_3.
		private GameObject InstantiateCell(int p_Index)
		{
			GameObject l_Cell = Instantiate(prefab);
			l_Cell.name = prefab.name + "_" + p_Index;
			l_Cell.transform.SetParent(content, false);
			l_Cell.SetActive(true);
			l_Cell.SendMessage("UpdateBtn", p_Index);
			return l_Cell;
		}

		protected float NewItemAtStart()
		{
			if (m_ItemTypeStart <= 0)
				return 0;

			--m_ItemTypeStart;
			GameObject l_Cell = InstantiateCell(m_ItemTypeStart);
			l_Cell.transform.SetAsFirstSibling();
			m_Cells.Insert(0, l_Cell);
			return GetSize(l_Cell.GetComponent<RectTransform>());
		}

		protected float NewItemAtEnd()
		{
			if (m_ItemTypeEnd >= totalCount)
				return 0;

			GameObject l_Cell = InstantiateCell(m_ItemTypeEnd);
			++m_ItemTypeEnd;
			m_Cells.Add(l_Cell);
			return GetSize(l_Cell.GetComponent<RectTransform>());
		}

		protected float DeleteItemAtStart()
		{
			if (m_Cells.Count == 0)
				return 0;

			GameObject l_Cell = m_Cells[0];
			m_Cells.RemoveAt(0);
			++m_ItemTypeStart;
			float l_Size = GetSize(l_Cell.GetComponent<RectTransform>());
			Destroy(l_Cell);
			return l_Size;
		}

		protected float DeleteItemAtEnd()
		{
			if (m_Cells.Count == 0)
				return 0;

			GameObject l_Cell = m_Cells[m_Cells.Count - 1];
			m_Cells.RemoveAt(m_Cells.Count - 1);
			--m_ItemTypeEnd;
			float l_Size = GetSize(l_Cell.GetComponent<RectTransform>());
			Destroy(l_Cell);
			return l_Size;
		}
	}
}
