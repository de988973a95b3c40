/*
 * Edits a glossary in a virtual-mode grid, with copy, cut and paste of whole entries through the
 * clipboard. Setting Glossary stores a copy of the given glossary and sizes the grid to it. From
 * then on the grid holds no values of its own: CellValueNeeded reads keywords and descriptions
 * from that copy, and CellValuePushed writes edits back. The row events keep entries and rows
 * aligned by index. Key handlers turn the common shortcuts into calls to the clipboard helpers,
 * and those helpers change the grid's rows so that the row events update the glossary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using CalbeNia.ELM;

using ELM.Common.Utils;
using ELM.Reports;
using ELM.Wizards;

namespace ELM.Reports.CustomReports.ReportGlossary
{
    public partial class GlossaryDataGridView : PELVAVIOBaseUserControl
    {
        /// <summary>
        /// Working glossary behind the grid. It stays null until Glossary is set, and every grid
        /// handler returns early while it is null, so grid events raised before then change
        /// nothing.
        /// </summary>
        private Glossary m_pgGlossary = null;

        /// <summary>
        /// Wraps the grid's row count. Changing it adds or removes grid rows, which raises the
        /// RowsAdded and RowsRemoved handlers below.
        /// </summary>
        private int RowCount
        {
            get
            {
                return dgvGlossaryEntries.RowCount;
            }
            set
            {
                dgvGlossaryEntries.RowCount = value;
            }
        }

        public GlossaryDataGridView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter returns the working object itself. A null value is ignored and leaves the
        /// earlier glossary and row count in place.
        /// </summary>
        public Glossary Glossary
        {
            get
            {
                return m_pgGlossary;
            }
            set
            {
                if (value != null)
                {
                    m_pgGlossary = value.Copy;
                    // One row more than there are entries leaves a last blank row for typing a new
                    // entry. For example, 4 entries give 5 rows: rows 0 to 3 show entries and row
                    // 4 stays empty.
                    RowCount = m_pgGlossary.EntryCount + 1;
                }
            }
        }

        /// <summary>
        /// Grows the glossary so that each newly added grid row has an entry at the same index.
        /// Exceptions are traced, not rethrown, so a failed add leaves the grid and glossary out of
        /// step.
        /// </summary>
        private void dgvGlossaryEntries_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (m_pgGlossary == null)
            {
                return;
            }
            try
            {
                Entry entry = null;

                // Appends blank entries until the entry count reaches the number of rows added and
                // MaxIndex reaches the first added row's index.
                while (m_pgGlossary.EntryCount < e.RowCount || m_pgGlossary.MaxIndex < e.RowIndex)
                {
                    entry = new Entry();
                    m_pgGlossary.GlossaryEntries.Add(entry);
                }
            }
            catch (Exception ex)
            {
                using (PELVAVIOTrace tnttrace = new PELVAVIOTrace(this.GetType(), "dgvGlossaryEntries_RowsAdded"))
                {
                    tnttrace.TraceException(ex);
                }
            }
        }

        /// <summary>
        /// Removes the entry at the removed row's index, so rows and entries keep matching
        /// positions. Only e.RowIndex is used.
        /// </summary>
        private void dgvGlossaryEntries_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (m_pgGlossary == null)
            {
                return;
            }
            m_pgGlossary.RemoveGlossaryEntryAt(e.RowIndex);
        }

        /// <summary>
        /// Supplies cell text on demand: column 0 shows the keyword and column 1 the description.
        /// Rows past MaxIndex, such as the blank last row, and other columns get no value.
        /// </summary>
        private void dgvGlossaryEntries_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (m_pgGlossary == null)
            {
                return;
            }
            if (e.RowIndex > m_pgGlossary.MaxIndex)
            {
                return;
            }
            if (e.ColumnIndex > 1)
            {
                return;
            }
            bool Successful = true;

            try
            {
                if (Successful)
                {
                    if (e.ColumnIndex == 0)
                    {
                        e.Value = m_pgGlossary.GlossaryEntries[e.RowIndex].Keyword;
                    }
                    else if (e.ColumnIndex == 1)
                    {
                        e.Value = m_pgGlossary.GlossaryEntries[e.RowIndex].Description;
                    }
                }
            }
            catch (Exception ex)
            {
                Successful = false;

                using (PELVAVIOTrace tnttrace = new PELVAVIOTrace(this.GetType(), "dgvGlossaryEntries_CellValueNeeded"))
                {
                    tnttrace.TraceException(ex);
                }
            }
        }

        /// <summary>
        /// Stores an edited cell back into the entry at the same row. Rows past MaxIndex are
        /// ignored. A null value throws in ToString, and the exception is traced, so the edit is
        /// lost.
        /// </summary>
        private void dgvGlossaryEntries_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (m_pgGlossary == null)
            {
                return;
            }
            if (e.RowIndex > m_pgGlossary.MaxIndex)
            {
                return;
            }
            if (e.ColumnIndex > 1)
            {
                return;
            }
            bool Successful = true;

            try
            {
                if (Successful)
                {
                    if (e.ColumnIndex == 0)
                    {
                        m_pgGlossary.GlossaryEntries[e.RowIndex].Keyword = e.Value.ToString();
                    }
                    else if (e.ColumnIndex == 1)
                    {
                        m_pgGlossary.GlossaryEntries[e.RowIndex].Description = e.Value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Successful = false;

                using (PELVAVIOTrace tnttrace = new PELVAVIOTrace(this.GetType(), "dgvGlossaryEntries_CellValuePushed"))
                {
                    tnttrace.TraceException(ex);
                }
            }
        }

        /// <summary>
        /// Runs after the grid passes validation, usually when focus leaves it, and hands the
        /// working glossary to CleanGlossaryEntries.
        /// </summary>
        private void dgvGlossaryEntries_Validated(object sender, EventArgs e)
        {
            if (m_pgGlossary == null)
            {
                return;
            }
            m_pgGlossary.CleanGlossaryEntries();
        }

        /// <summary>
        /// Builds a new glossary from copies of the selected rows' entries, in SelectedRows order.
        /// Rows at or past EntryCount, such as the blank last row, are skipped. Returns false if an
        /// exception occurs, in which case gGlossary may be only partly filled.
        /// </summary>
        private bool GetCurrentlySelectedGlossaryEntries(out Glossary gGlossary)
        {
            gGlossary    = new Glossary();
            bool bReturn = true;

            try
            {
                foreach (DataGridViewRow row in dgvGlossaryEntries.SelectedRows)
                {
                    if(row.Index < m_pgGlossary.EntryCount)
                    {
                        gGlossary.GlossaryEntries.Add(m_pgGlossary.GlossaryEntries[row.Index].Copy);
                    }
                }
            }
            catch(Exception err)
            {
                bReturn = false;
                using(PELVAVIOTrace tnttrace = new PELVAVIOTrace(this.GetType(), "GetCurrentlySelectedGlossaryEntries"))
                {
                    tnttrace.TraceException(err);
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Puts the selection on the clipboard as XML, with the Glossary type's full name as the
        /// data format. Only whole selected rows count, so a selection of single cells copies an
        /// empty glossary.
        /// </summary>
        private bool CopySelectedRowsToClipboard()
        {
            bool bReturn = true;

            try
            {
                Glossary gGlossary = null;

                if (bReturn)
                {
                    bReturn = GetCurrentlySelectedGlossaryEntries(out gGlossary);
                }
                if (bReturn)
                {
                    Clipboard.SetData(typeof(Glossary).ToString(), gGlossary.ToXml);
                }
            }
            catch(Exception err)
            {
                bReturn = false;
                using(PELVAVIOTrace tnttrace = new PELVAVIOTrace(this.GetType(), "CopySelectedRowsToClipboard"))
                {
                    tnttrace.TraceException(err);
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Copies first and removes rows only if the copy worked. Each removal raises RowsRemoved,
        /// which deletes the matching entry.
        /// </summary>
        private bool CutSelectedRowsToClipboard()
        {
            bool bReturn = true;

            try
            {
                if (bReturn)
                {
                    bReturn = CopySelectedRowsToClipboard();
                }
                if (bReturn)
                {
                    foreach(DataGridViewRow row in dgvGlossaryEntries.SelectedRows)
                    {
                        dgvGlossaryEntries.Rows.Remove(row);
                    }
                }
                if (bReturn)
                {
                    // Sets the grid's row count back to the entry count and the blank last row
                    // after the removals.
                    dgvGlossaryEntries.RowCount = m_pgGlossary.EntryCount + 1;
                }
            }
            catch(Exception err)
            {
                bReturn = false;
                using(PELVAVIOTrace tnttrace = new PELVAVIOTrace(this.GetType(), "CutSelectedRowsToClipboard"))
                {
                    tnttrace.TraceException(err);
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Appends the pasted entries to the end of the glossary, not at the selection, then adds
        /// back the blank last row. Returns false, changing nothing, when no data in the Glossary
        /// format is on the clipboard.
        /// </summary>
        private bool PasteFromClipboard()
        {
            if (!PELVAVIOUtils.IsClipboardDataPresent(typeof(Glossary)))
            {
                return false;
            }

            bool bReturn = true;

            try
            {
                string sTemp = string.Empty;
                if (bReturn)
                {
                    bReturn = PELVAVIOUtils.GetClipboardText(typeof(Glossary), out sTemp);
                }
                // Empty clipboard text is treated as nothing to paste and still returns true.
                if (bReturn && sTemp != string.Empty)
                {
                    Glossary gGlossary = null;
                    if (bReturn)
                    {
                        bReturn = Glossary.FromXml(sTemp, out gGlossary);
                    }
                    if (gGlossary == null)
                    {
                        bReturn = false;
                    }
                    if (bReturn)
                    {
                        foreach (Entry e  in gGlossary.GlossaryEntries)
                        {
                            m_pgGlossary.GlossaryEntries.Add(e.Copy);
                        }
                    }
                    if (bReturn)
                    {
                        RowCount = m_pgGlossary.EntryCount + 1;
                    }
                }
            }
            catch(Exception err)
            {
                bReturn = false;
                using(PELVAVIOTrace tnttrace = new PELVAVIOTrace(this.GetType(), "PasteFromClipboard"))
                {
                    tnttrace.TraceException(err);
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Reads control characters: 3 is Ctrl+C (copy), 22 is Ctrl+V (paste) and 'X'-64, which is
        /// 24, is Ctrl+X (cut). The helpers' return values are discarded.
        /// </summary>
        private void dgvGlossaryEntries_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (Convert.ToInt16(e.KeyChar))
            {
                case      3: CopySelectedRowsToClipboard();
                           break;
                case     22: PasteFromClipboard();
                           break;
                case 'X'-64: CutSelectedRowsToClipboard();
                           break;
                case 'W'-64: 
                           break;
                default    : 
                           break;                
            }
        }

        /// <summary>
        /// Maps the alternative shortcuts onto KeyPress by building its event args: Shift+Delete
        /// cuts, Ctrl+Insert copies and Shift+Insert pastes. SuppressKeyPress keeps the key from
        /// also reaching the grid.
        /// </summary>
        private void dgvGlossaryEntries_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Delete && e.Shift)
            {
                KeyPressEventArgs kpeaCut = new KeyPressEventArgs(Convert.ToChar('X'-64));
                dgvGlossaryEntries_KeyPress(sender, kpeaCut);
                e.SuppressKeyPress = true;
            }
            if(e.KeyCode == Keys.Insert && e.Control && !e.Shift)
            {
                KeyPressEventArgs kpeaCopy = new KeyPressEventArgs(Convert.ToChar(3));
                dgvGlossaryEntries_KeyPress(sender, kpeaCopy);
                e.SuppressKeyPress = true;
                return;
            }
            if(e.KeyCode == Keys.Insert && !e.Control && e.Shift)
            {
                KeyPressEventArgs kpeaPaste = new KeyPressEventArgs(Convert.ToChar(22));
                dgvGlossaryEntries_KeyPress(sender, kpeaPaste);
                e.SuppressKeyPress = true;
            }
        }

    }
}
