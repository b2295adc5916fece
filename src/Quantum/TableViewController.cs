/*
 * Serves a list of objects to a TableView as its data source. Awake creates an empty list, Start
 * registers this component with the view, and SetDataSource swaps the list and reloads. Cells come
 * from the view's reuse queue, and the prefab is cloned only when none is free. Row count follows
 * the list, and every row shares the prefab's height.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quantum
{
	public class TableViewController : MonoBehaviour, ITableViewDataSource
	{

		public TableViewCell m_cellPrefab;
		public TableView m_tableView;

		private int m_numInstancesCreated = 0;
		protected List<object> list;

		#region MonoBehaviour API
		public virtual void Awake() {
			list = new List<object>();
		}
	
		void Start()
		{
			m_tableView.dataSource = this;			
		}
		#endregion

		public virtual void SetDataSource(List<object> list) {
			this.list = list;
			m_tableView.ReloadData();
		}

		public void ReloadData() {
			m_tableView.ReloadData();
		}

		#region TableViewDataSource API
		public virtual TableViewCell GetCellForRowInTableView(TableView tableView, int row) {
			TableViewCell cell = tableView.GetReusableCell( m_cellPrefab.reuseIdentifier ) as TableViewCell;
			if( cell == null ) {
				cell = (TableViewCell)GameObject.Instantiate( m_cellPrefab );
				// The counter only numbers newly cloned cells, so reused cells keep their names.
				cell.name = "CellInstance_" + ++m_numInstancesCreated;
			}

			cell.SetData(row, list[row]);
			return cell;
		}

		public virtual float GetHeightForRowInTableView(TableView tableView, int row) {
			return (m_cellPrefab.transform as RectTransform).rect.height;
		}

		public virtual int GetNumberOfRowsForTableView(TableView tableView) {
			return list.Count;
		}
		#endregion
	}
}
