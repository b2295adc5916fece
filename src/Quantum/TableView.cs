using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Range = UnityEngine.SocialPlatforms.Range;

namespace Quantum
{
	/// <summary>
	/// Vertical list on a ScrollRect. Rows are stacked from the top of the scroll content, each as
	/// tall as the data source says, and only the rows in view hold a cell. A cell that leaves the
	/// view is made inactive and kept under its reuse identifier for GetReusableCell.
	/// </summary>
	public class TableView : MonoBehaviour
	{
		private ITableViewDataSource m_dataSource;
		private ScrollRect m_scrollRect;

		/// <summary>
		/// Top of each row measured down from the top of the content; the extra last entry is the
		/// height of the whole list.
		/// </summary>
		private float[] m_rowTops = new float[] { 0 };
		private Range m_visibleRowRange = new Range(0, 0);
		private Dictionary<int, TableViewCell> m_visibleCells = new Dictionary<int, TableViewCell>();
		private Dictionary<string, Stack<TableViewCell>> m_reusableCells = new Dictionary<string, Stack<TableViewCell>>();
		private float m_lastScrollY;

		/// <summary>
		/// Setting the data source reloads the list at once.
		/// </summary>
		public ITableViewDataSource dataSource
		{
			get { return m_dataSource; }
			set
			{
				m_dataSource = value;
				ReloadData();
			}
		}

		private RectTransform content
		{
			get
			{
				if (m_scrollRect == null)
				{
					m_scrollRect = GetComponent<ScrollRect>();
				}
				return m_scrollRect.content;
			}
		}

		/// <summary>
		/// Gives back every shown cell for reuse, asks the data source again for the rows and their
		/// heights, sizes the content to fit and fills the rows in view.
		/// </summary>
		public void ReloadData()
		{
			if (m_dataSource == null)
			{
				return;
			}
			foreach (var cell in m_visibleCells.Values)
			{
				storeReusableCell(cell);
			}
			m_visibleCells.Clear();
			m_visibleRowRange = new Range(0, 0);

			int rows = m_dataSource.GetNumberOfRowsForTableView(this);
			m_rowTops = new float[rows + 1];
			for (int i = 0; i < rows; i++)
			{
				m_rowTops[i + 1] = m_rowTops[i] + m_dataSource.GetHeightForRowInTableView(this, i);
			}
			content.sizeDelta = new Vector2(content.sizeDelta.x, m_rowTops[rows]);
			refreshVisibleRows();
		}

		/// <summary>
		/// An inactive cell kept for reuse under this identifier, or null when there is none.
		/// </summary>
		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			Stack<TableViewCell> cells;
			if (m_reusableCells.TryGetValue(reuseIdentifier, out cells) && cells.Count > 0)
			{
				return cells.Pop();
			}
			return null;
		}

		void LateUpdate()
		{
			if (m_dataSource != null && content.anchoredPosition.y != m_lastScrollY)
			{
				refreshVisibleRows();
			}
		}

		/// <summary>
		/// Rows that overlap the scroll view's height below the current scroll offset. A view that
		/// has no height yet (not laid out) counts every row as in view.
		/// </summary>
		private Range visibleRowRange()
		{
			int rows = m_rowTops.Length - 1;
			float top = Mathf.Max(0, m_lastScrollY);
			float height = ((RectTransform)transform).rect.height;
			float bottom = height > 0 ? top + height : float.MaxValue;
			int first = 0;
			while (first < rows && m_rowTops[first + 1] <= top)
			{
				first++;
			}
			int end = first;
			while (end < rows && m_rowTops[end] < bottom)
			{
				end++;
			}
			return new Range(first, end - first);
		}

		private void refreshVisibleRows()
		{
			m_lastScrollY = content.anchoredPosition.y;
			Range range = visibleRowRange();

			for (int row = m_visibleRowRange.from; row < m_visibleRowRange.from + m_visibleRowRange.count; row++)
			{
				if (!range.Contains(row) && m_visibleCells.ContainsKey(row))
				{
					storeReusableCell(m_visibleCells[row]);
					m_visibleCells.Remove(row);
				}
			}
			for (int row = range.from; range.count > 0 && row <= range.Last(); row++)
			{
				if (!m_visibleCells.ContainsKey(row))
				{
					var cell = m_dataSource.GetCellForRowInTableView(this, row);
					placeCell(cell, row);
					m_visibleCells[row] = cell;
				}
			}
			m_visibleRowRange = range;
		}

		/// <summary>
		/// Stretches the cell across the content and puts its top edge at the row's top.
		/// </summary>
		private void placeCell(TableViewCell cell, int row)
		{
			var rt = (RectTransform)cell.transform;
			float height = m_rowTops[row + 1] - m_rowTops[row];
			rt.SetParent(content, false);
			rt.anchorMin = new Vector2(0, 1);
			rt.anchorMax = new Vector2(1, 1);
			rt.sizeDelta = new Vector2(0, height);
			rt.anchoredPosition = new Vector2(0, -m_rowTops[row] - height * (1 - rt.pivot.y));
			cell.gameObject.SetActive(true);
		}

		private void storeReusableCell(TableViewCell cell)
		{
			cell.gameObject.SetActive(false);
			Stack<TableViewCell> cells;
			if (!m_reusableCells.TryGetValue(cell.reuseIdentifier, out cells))
			{
				cells = new Stack<TableViewCell>();
				m_reusableCells[cell.reuseIdentifier] = cells;
			}
			cells.Push(cell);
		}
	}
}
