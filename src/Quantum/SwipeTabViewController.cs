/*
 * A table controller that keeps at most one row swiped open and links row gestures to the vertical
 * scroll view. Each time a cell is fetched, its callbacks are replaced with closures bound to that
 * cell. Opening a row closes any other open row. A touch on another row, or a scroll, closes the
 * open one, and the tap that follows then closes instead of counting as a press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Quantum
{
    public class SwipeTabViewController : TableViewController
    {
        protected SwipeTabViewCell openCell;
        public UnityEngine.UI.ScrollRect scrollRect;

        private void safeCloseOpenRow()
        {
            if (openCell != null)
            {
                // The row is forgotten at once, before its close tween finishes.
                openCell.closeRow();
                openCell = null;
            }
        }

        protected virtual void rowSwipeGestureBegan(SwipeTabViewCell cell)
        {
            //點到新打開的
            if (openCell != null && cell != openCell)
            {
                safeCloseOpenRow();
            }
        }

        protected virtual void onRowTapStart(SwipeTabViewCell cell)
        {
            // Records whether this touch closed a different row, so the tap that follows closes
            // rather than presses; scrolling is locked while any row is open.
            evenOpen = false;
            if (openCell != null)
            {
                openCell.ensureScrollEnabled(false);
                if (cell != openCell)
                {
                    evenOpen = true;
                    safeCloseOpenRow();
                }
            }
        }

        protected virtual void onRowOpen(SwipeTabViewCell cell)
        {
            //點到新打開的
            if (openCell != null && cell != openCell)
            {
                safeCloseOpenRow();
            }
            openCell = cell;
        }

        protected virtual void onRowClose(SwipeTabViewCell cell)
        {
            if (openCell != null && cell == openCell)
            {
                openCell = null;
            }
        }

        /// <summary>
        /// Empty hook for subclasses, called for a tap when no row was open.
        /// </summary>
        protected virtual void onRowPress(SwipeTabViewCell cell)
        {
        }

        public void onScroll()
        {
            if (openCell != null)
            {
                safeCloseOpenRow();
                openCell = null;
            }
        }

        bool evenOpen = false;

        public override TableViewCell GetCellForRowInTableView(TableView tableView, int row)
        {
            SwipeTabViewCell swipeCell = base.GetCellForRowInTableView(tableView, row) as SwipeTabViewCell;
            swipeCell.onRowOpen = () =>
            {
                onRowOpen(swipeCell);
            };

            swipeCell.onRowClose = () =>
            {
                onRowClose(swipeCell);
            };

            swipeCell.onRowTapStart = () =>
            {
                onRowTapStart(swipeCell);
            };

            swipeCell.swipeGestureBegan = () =>
            {
                rowSwipeGestureBegan(swipeCell);
            };

            swipeCell.onRowTap = () =>
            {
                // A tap while any row is open, or whose touch just closed one, only closes;
                // onRowPress runs only when no row was open.
                if (openCell != null || evenOpen)
                {
                    safeCloseOpenRow();
                }
                else
                {
                    onRowPress(swipeCell);
                }
            };

            swipeCell.setScrollEnabled = (enabled) =>
            {
                // Cells lock and unlock only vertical scrolling through this.
                scrollRect.vertical = enabled;
            };

            return swipeCell;
        }
    }
}
