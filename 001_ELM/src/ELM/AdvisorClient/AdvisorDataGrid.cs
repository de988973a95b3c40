/*
 * Keeps a per-view list of selected row indices and re-applies it to the DataGrid's row selection,
 * giving plain, Ctrl and Shift click selection plus single-row arrow-key moves. SetDataView must
 * be called first. It binds the grid to a DataView and fetches or creates the index list stored
 * under that view's name. The first time a name is seen, it also subscribes to that view's
 * ListChanged. The mouse, key and list-change handlers edit m_arrayListSelectedIndicies and then
 * call SelectItems, which selects each listed row and drops any index outside 0..Count-1. Because
 * the lists are kept by name, switching back to a view brings back the selection it last had.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Data;
using System.ComponentModel;

namespace ELM.AdvisorClient
{
    /// <summary>
    /// This is our custom data grid control that allows multiple rows to be selected.  This control
    ///  relies on it being attached to a dataView called via the SetDataView member function.  The
    ///  control must be bound to a data grid member in order for the multi-row selection algoritm to
    ///  work.
    /// </summary>
    public class AdvisorDataGrid : DataGrid
    {
        public AdvisorDataGrid()
        {
            
        }

        /// <summary>
        /// Maps each view name given to SetDataView to its own ArrayList of selected indices.
        /// Entries are never removed, so a name used again later gets back the same list object.
        /// </summary>
        private Hashtable m_hashTableSelectedArray = new Hashtable();
        /// <summary>
        /// Row indices selected in the active view, stored as boxed ints, and null until
        /// SetDataView runs. Entry 0 is the anchor that Shift ranges start from.
        /// </summary>
        public ArrayList m_arrayListSelectedIndicies;

        /// <summary>
        /// The view last given to SetDataView; its Count is the upper bound every stored index is
        /// checked against.
        /// </summary>
        private DataView m_dataView;

        /// <summary>
        /// This function allows one row to be selected via code.
        /// </summary>
        /// <param name="nSelectAtIndex">The row the be selected</param>
        public void SelectItem(int nSelectAtIndex)
        {
            // Before SetDataView there is no list to edit, so the call does nothing.
            if (m_arrayListSelectedIndicies == null)
                return;

            // Replaces the stored selection with the single index; SelectItems then drops it if it
            // is outside the view.
            m_arrayListSelectedIndicies.Clear();
            m_arrayListSelectedIndicies.Add(nSelectAtIndex);
            SelectItems();
        }

        /// <summary>
        /// This overrides the mouse down event to provide the multiple selection capability.
        /// It also ensures that the row under the mouse is selected/focused at all appropriate 
        /// times.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The left button edits the selection according to Ctrl and Shift. Any other button
            // changes it only when the click lands on a row that is not already selected.
            if (e.Button == MouseButtons.Left)
            {
                Point ptMouseDown  = new Point(e.X, e.Y);
                HitTestInfo infoHit = HitTest(ptMouseDown);
                // Clicks on headers, captions or empty space leave the list unchanged.
                if (infoHit.Type == HitTestType.Cell)
                {
                    if ((Control.ModifierKeys & Keys.Control) != 0 ||
                        (Control.ModifierKeys & Keys.Shift) != 0)
                    {
                        // This branch is for Ctrl or Shift on a row already in a multi-row
                        // selection. When neither this case nor the Shift case below applies, the
                        // final branches remove the clicked row if it is listed, or else append it.
                        if (IsSelected(infoHit.Row) && m_arrayListSelectedIndicies.Count > 1)
                        {
                            for (int pos = 0; pos < m_arrayListSelectedIndicies.Count; pos++)
                            {
                                if (infoHit.Row == Convert.ToInt32(m_arrayListSelectedIndicies[pos]))
                                {
                                    // Ctrl-click on a selected row removes only that index from
                                    // the list and stops the search.
                                    if ((Control.ModifierKeys & Keys.Control) != 0)
                                    {
                                        m_arrayListSelectedIndicies.RemoveAt(pos);
                                        break;
                                    }
                                    // Shift-click on a selected row: the range runs from the
                                    // anchor to the clicked row, with the ends swapped so the loop
                                    // counts upward. Example: list {7,3,5} and a click on row 5
                                    // gives the range 5..7, and the list becomes {5,6,7} with 5 as
                                    // the new anchor.
                                    int nStartIndex = (int)m_arrayListSelectedIndicies[0];
                                    int nEndIndex = infoHit.Row;
                                    if ( nStartIndex > nEndIndex )
                                    {
                                        int nTemp = nStartIndex;
                                        nStartIndex = nEndIndex;
                                        nEndIndex = nTemp;
                                    }

                                    m_arrayListSelectedIndicies.Clear();

                                    for (int pos2 = nStartIndex; pos2 <= nEndIndex; pos2++)
                                        m_arrayListSelectedIndicies.Add(pos2);

                                    break;
                                }
                            }

                        }
                        else if (((Control.ModifierKeys & Keys.Shift) != 0) && m_arrayListSelectedIndicies.Count > 0)
                        {
                            // Shift-click on an unselected row keeps the anchor, then adds every
                            // other row from the anchor to the clicked row inclusive. Example:
                            // anchor 4 and a click on row 2 gives {4,2,3}.
                            int nStartIndex = (int)m_arrayListSelectedIndicies[0];

                            // Clearing the list and re-adding the anchor first keeps it at
                            // position 0 for the next Shift-click.
                            m_arrayListSelectedIndicies.Clear();
                            m_arrayListSelectedIndicies.Add(nStartIndex);

                            if (infoHit.Row > nStartIndex)
                            {
                                for (int pos = nStartIndex + 1; pos <= infoHit.Row; pos++)
                                    m_arrayListSelectedIndicies.Add(pos);
                            }
                            else
                            {
                                for (int pos = infoHit.Row; pos < nStartIndex; pos++)
                                    m_arrayListSelectedIndicies.Add(pos);
                            }

                        }
                        else if (m_arrayListSelectedIndicies.Contains(infoHit.Row))
                            m_arrayListSelectedIndicies.Remove(infoHit.Row);
                        else
                            m_arrayListSelectedIndicies.Add(infoHit.Row);

                    }
                    else
                    {
                        // A plain click starts a new selection holding only that row, which also
                        // becomes the anchor.
                        m_arrayListSelectedIndicies.Clear();
                        m_arrayListSelectedIndicies.Add(infoHit.Row);
                    }
                }

            }
            else
            {
                Point ptMouseDown = new Point(e.X, e.Y);
                HitTestInfo infoHit = HitTest(ptMouseDown);
                if (infoHit.Type == HitTestType.Cell)
                {
                    // On an unselected row, the listed rows still inside the view are unselected
                    // and the clicked row becomes the only entry. On a selected row nothing
                    // changes, so a multi-row selection survives the click.
                    if (!IsSelected(infoHit.Row))
                    {
                        for (int pos = 0; pos < m_arrayListSelectedIndicies.Count; pos++)
                        {
                            int nRowSelected = Convert.ToInt32(m_arrayListSelectedIndicies[pos]);
                            if (nRowSelected < m_dataView.Count && nRowSelected >= 0)
                                UnSelect(nRowSelected);
                        }

                        m_arrayListSelectedIndicies.Clear();
                        m_arrayListSelectedIndicies.Add(infoHit.Row);
                    }
                }
            }

            // The base handler runs first, and SelectItems runs after it, so the listed rows are
            // selected again after the grid's own mouse handling.
            base.OnMouseDown(e);
            SelectItems();
        }

        /// <summary>
        /// This function is used internally to update the selected rows based 
        /// upon an item being deleted via code or the data grid.
        /// </summary>
        /// <param name="nDeletedAt">The item being deleted from the data grid</param>
        private void UpdateSelectedListForItemDeleted(int nDeletedAt)
        {
            // A negative position has no rows after it to shift.
            if (nDeletedAt < 0)
                return;

            // Shift all the rows up after the one deleted.

            for (int pos = 0; pos < m_arrayListSelectedIndicies.Count; pos++)
            {
                // Indices at or after the deleted position move up by one. Example: {2,5} with row
                // 3 deleted becomes {2,4}. A selected row equal to the deleted one moves to the
                // row before it, so 0 becomes -1 and is then dropped.
                int nCurrentPositionSelected = Convert.ToInt32(m_arrayListSelectedIndicies[pos]);
                if (nCurrentPositionSelected >= nDeletedAt)
                {
                    nCurrentPositionSelected--;
                    m_arrayListSelectedIndicies[pos] = nCurrentPositionSelected;
                }

                // Each index that is still in range is selected again. An out-of-range index is
                // removed, and pos is stepped back so the entry that slides into this slot is not
                // skipped.
                if (nCurrentPositionSelected < m_dataView.Count && nCurrentPositionSelected >= 0)
                    Select(nCurrentPositionSelected);
                else
                {
                    m_arrayListSelectedIndicies.RemoveAt(pos);
                    pos--;
                }

            }
        }

        /// <summary>
        /// This function selects all the items listed in m_arrayListSelectedIndicies in the data grid.
        /// </summary>
        private void SelectItems()
        {
            // Nothing to apply before SetDataView has created a list.
            if (m_arrayListSelectedIndicies == null)
                return;

            // Only selects rows; rows already selected in the grid stay selected. Example: with
            // Count 3, the list {1,4,2} selects rows 1 and 2, and the list becomes {1,2}.
            for (int pos = 0; pos < m_arrayListSelectedIndicies.Count; pos++)
            {
                int nRowSelected = Convert.ToInt32(m_arrayListSelectedIndicies[pos]);
                if (nRowSelected < m_dataView.Count && nRowSelected >= 0)
                    Select(nRowSelected);
                else
                {
                    m_arrayListSelectedIndicies.RemoveAt(pos);
                    pos--;
                }
            }
        }

        /// <summary>
        /// This function is used internally to udpate the selected rows based 
        /// upon an item being added via code or the data grid.
        /// </summary>
        /// <param name="nAddedAtIndex">The item being added to the data grid</param>
        private void UpdateSelectedListForItemAdded(int nAddedAtIndex)
        {
            // A negative position means there is no insertion point to shift from.
            if (nAddedAtIndex < 0)
                return;

            // Shift all the rows down after the one added.

            for (int pos = 0; pos < m_arrayListSelectedIndicies.Count; pos++)
            {
                int nCurrentPositionSelected = Convert.ToInt32(m_arrayListSelectedIndicies[pos]);
                // Indices at or after the insertion point move down by one. Example: {2,5} with a
                // row added at 3 becomes {2,6}, and with a row added at 2 it becomes {3,6}.
                if (nCurrentPositionSelected >= nAddedAtIndex)
                {
                    nCurrentPositionSelected ++;
                    m_arrayListSelectedIndicies[pos] = nCurrentPositionSelected;
                }

                if (nCurrentPositionSelected < m_dataView.Count && nCurrentPositionSelected >= 0)
                    Select(nCurrentPositionSelected);
                else
                {
                    m_arrayListSelectedIndicies.RemoveAt(pos);
                    pos--;
                }

            }
        }

        /// <summary>
        /// This function unselects the selected rows and selects the single row 
        /// above the topmost selected row (or the first row if it is already selected).
        /// </summary>
        private void MoveSelectionUp()
        {
            // Count serves as a marker meaning no row was selected.
            int nMinIndex = m_dataView.Count;

            for (int pos = 0; pos < m_arrayListSelectedIndicies.Count; pos++)
            {
                int nRowSelected = Convert.ToInt32(m_arrayListSelectedIndicies[pos]);
                
                // Each selected row is unselected, then stepped up by one unless it is already 0,
                // and the smallest result is kept. Example: {4,6} gives 3, and {0,2} gives 0.
                UnSelect(nRowSelected);

                if (nRowSelected > 0)
                    nRowSelected--;

                if (nRowSelected < nMinIndex)
                    nMinIndex = nRowSelected;
            }

            m_arrayListSelectedIndicies.Clear();
            // With an empty list the marker stays at Count, so the selection stays empty.
            if (nMinIndex != m_dataView.Count)
                m_arrayListSelectedIndicies.Add(nMinIndex);

            SelectItems();

        }

        /// <summary>
        /// This function unselects the selected rows and selects the single row 
        /// below the bottommost selected row (or the last row if it is already selected).
        /// </summary>
        private void MoveSelectionDown()
        {
            // -1 marks that no row was selected.
            int nMaxIndex = -1;

            for (int pos = 0; pos < m_arrayListSelectedIndicies.Count; pos++)
            {
                int nRowSelected = Convert.ToInt32(m_arrayListSelectedIndicies[pos]);

                UnSelect(nRowSelected);
                
                // Each row is stepped down by one unless it is already the last row, and the
                // largest result is kept. Example: with Count 10, {4,6} gives 7 and {9} stays 9.
                if (nRowSelected < m_dataView.Count - 1)
                    nRowSelected++;
                
                if (nRowSelected > nMaxIndex)
                    nMaxIndex = nRowSelected;
            }

            m_arrayListSelectedIndicies.Clear();
            if (nMaxIndex != -1)
                m_arrayListSelectedIndicies.Add(nMaxIndex);

            SelectItems();

        }

        /// <summary>
        /// This overrides the keyup to allow for up/down arrow navigation.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // The base handling runs first. Arrow keys pressed with Ctrl or Shift leave the stored
            // selection untouched.
            base.OnKeyUp (e);
            if (!e.Control && !e.Shift)
            {
                if (e.KeyCode == Keys.Up)
                {
                    MoveSelectionUp();
                }
                else if (e.KeyCode == Keys.Down)
                {
                    MoveSelectionDown();
                }
            }
        }

        /// <summary>
        /// This function is used internally to allow the items selected in the data grid
        ///  to be persisted to the various tabs.
        /// </summary>
        /// <param name="sDataViewName">The data view name</param>
        /// <param name="dataView">The data view being set</param>
        public void SetDataView(string sDataViewName, DataView dataView)
        {
            // The grid is bound to the new view before the stored list is looked up and applied.
            DataSource = dataView;
            m_dataView = dataView;

            // ListChanged is subscribed only the first time a name is seen. Passing a different
            // DataView under a known name therefore reuses the list but adds no new handler.
            if (m_hashTableSelectedArray.ContainsKey(sDataViewName))
                m_arrayListSelectedIndicies = (ArrayList)m_hashTableSelectedArray[sDataViewName];
            else
            {
                m_arrayListSelectedIndicies = new ArrayList();
                m_hashTableSelectedArray.Add(sDataViewName, m_arrayListSelectedIndicies);
                m_dataView.ListChanged += new ListChangedEventHandler(dataView_ListChanged);
            }
        }

        /// <summary>
        /// This function is called when the contents of the data view changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The change that occurs</param>
        private void dataView_ListChanged(object sender, ListChangedEventArgs e)
        {
            // ItemAdded and ItemDeleted shift the stored indices around e.NewIndex. Reset only
            // re-applies the list, which drops indices past the new Count. All other change types
            // are ignored, as are changes raised by a view other than the active one.
            if (sender != m_dataView)
                return;

            switch (e.ListChangedType)
            {
                case System.ComponentModel.ListChangedType.ItemAdded:
                    UpdateSelectedListForItemAdded(e.NewIndex);
                    break;

                case System.ComponentModel.ListChangedType.ItemDeleted:
                    UpdateSelectedListForItemDeleted(e.NewIndex);
                    break;

                case System.ComponentModel.ListChangedType.Reset:
                    SelectItems();
                    break;
            }
        }

    }
}
