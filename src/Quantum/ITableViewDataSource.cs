namespace Quantum
{
	/// <summary>
	/// What a TableView asks of its owner: how many rows, how tall each row is, and the cell that
	/// shows a row.
	/// </summary>
	public interface ITableViewDataSource
	{
		int GetNumberOfRowsForTableView(TableView tableView);

		float GetHeightForRowInTableView(TableView tableView, int row);

		TableViewCell GetCellForRowInTableView(TableView tableView, int row);
	}
}
