/*
 * Lets a wizard user edit a SQL query on one tab and see on a second, read-only tab whether it
 * parses. The query is kept in m_sSQLQuery. Edits reach it through the SQLQuery setter when the
 * editor loses focus or its tab is left. The setter normalises line endings, asks
 * ELM.Common.Database.Utils.IsSQLQueryValid to check the query with the stored Session, and writes
 * a time-stamped result to the error tab. Connect must supply that Session before ValidateInput
 * can pass; ValidateInput raises PELVAVIOValidationException for a missing session, an empty query or a
 * failed parse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalbeNia.ELM;
using ELM.Common;

namespace ELM.Wizards.UserControls
{
    public class PELVAVIOQueryBuilder : PELVAVIOBaseUserControl
    {
        public delegate void PELVAVIOQueryBuilderError(object sender, string sErrorMessage, string sSQLQuery);

        System.Windows.Forms.TabPage m_tabErrorMessage;
        private PELVAVIOTextBox m_txtSqlErrorMessage;
        System.Windows.Forms.TabPage m_tabSQLText;
        System.Windows.Forms.TextBox m_txtSQLText;
        System.Windows.Forms.TabControl m_tcQueryBuilder;

        /// <summary>
        /// Starting query, kept until SQLQuery is assigned, so ValidateInput sees an empty query
        /// only if one is set.
        /// </summary>
        private string m_sSQLQuery = "SELECT * FROM TNTALERTS";

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set only by Connect and null until then; ValidateInput refuses to run while it is null.
        /// </summary>
        private Session m_pSession;

        /// <summary>
        /// Font last assigned to the error text box by this control.
        /// </summary>
        private Font m_pErrorFont;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
                if (m_pErrorFont != null)
                    m_pErrorFont.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The LostFocus, Selected and Deselected handlers wired here are what move text between
        /// the editor and SQLQuery.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tabErrorMessage = new System.Windows.Forms.TabPage();
            this.m_txtSqlErrorMessage = new ELM.Wizards.PELVAVIOTextBox();
            this.m_tabSQLText = new System.Windows.Forms.TabPage();
            this.m_txtSQLText = new System.Windows.Forms.TextBox();
            this.m_tcQueryBuilder = new System.Windows.Forms.TabControl();
            this.m_tabErrorMessage.SuspendLayout();
            this.m_tabSQLText.SuspendLayout();
            this.m_tcQueryBuilder.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabErrorMessage
            // 
            this.m_tabErrorMessage.Controls.Add(this.m_txtSqlErrorMessage);
            this.m_tabErrorMessage.Location = new System.Drawing.Point(4, 22);
            this.m_tabErrorMessage.Name = "m_tabErrorMessage";
            this.m_tabErrorMessage.Padding = new System.Windows.Forms.Padding(3);
            this.m_tabErrorMessage.Size = new System.Drawing.Size(594, 338);
            this.m_tabErrorMessage.TabIndex = 3;
            this.m_tabErrorMessage.Text = "Error Messages";
            this.m_tabErrorMessage.UseVisualStyleBackColor = true;
            // 
            // m_txtSqlErrorMessage
            // 
            this.m_txtSqlErrorMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_txtSqlErrorMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_txtSqlErrorMessage.Location = new System.Drawing.Point(3, 3);
            this.m_txtSqlErrorMessage.Multiline = true;
            this.m_txtSqlErrorMessage.Name = "m_txtSqlErrorMessage";
            this.m_txtSqlErrorMessage.ReadOnly = true;
            this.m_txtSqlErrorMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_txtSqlErrorMessage.Size = new System.Drawing.Size(588, 332);
            this.m_txtSqlErrorMessage.TabIndex = 0;
            // 
            // m_tabSQLText
            // 
            this.m_tabSQLText.Controls.Add(this.m_txtSQLText);
            this.m_tabSQLText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_tabSQLText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_tabSQLText.Location = new System.Drawing.Point(4, 22);
            this.m_tabSQLText.Name = "m_tabSQLText";
            this.m_tabSQLText.Size = new System.Drawing.Size(594, 338);
            this.m_tabSQLText.TabIndex = 1;
            this.m_tabSQLText.Text = "SQL Text";
            // 
            // m_txtSQLText
            // 
            this.m_txtSQLText.AcceptsReturn = true;
            this.m_txtSQLText.AcceptsTab = true;
            this.m_txtSQLText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_txtSQLText.Location = new System.Drawing.Point(0, 0);
            this.m_txtSQLText.Multiline = true;
            this.m_txtSQLText.Name = "m_txtSQLText";
            this.m_txtSQLText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_txtSQLText.Size = new System.Drawing.Size(594, 338);
            this.m_txtSQLText.TabIndex = 0;
            this.m_txtSQLText.WordWrap = false;
            this.m_txtSQLText.LostFocus += new System.EventHandler(this.m_txtSQLText_LostFocus);
            // 
            // m_tcQueryBuilder
            // 
            this.m_tcQueryBuilder.Controls.Add(this.m_tabSQLText);
            this.m_tcQueryBuilder.Controls.Add(this.m_tabErrorMessage);
            this.m_tcQueryBuilder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tcQueryBuilder.Location = new System.Drawing.Point(0, 0);
            this.m_tcQueryBuilder.Name = "m_tcQueryBuilder";
            this.m_tcQueryBuilder.SelectedIndex = 0;
            this.m_tcQueryBuilder.Size = new System.Drawing.Size(602, 364);
            this.m_tcQueryBuilder.TabIndex = 1;
            this.m_tcQueryBuilder.Selected += new System.Windows.Forms.TabControlEventHandler(this.TabSelected);
            this.m_tcQueryBuilder.Deselected += new System.Windows.Forms.TabControlEventHandler(this.TabDeleselected);
            // 
            // PELVAVIOQueryBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tcQueryBuilder);
            this.Name = "PELVAVIOQueryBuilder";
            this.Size = new System.Drawing.Size(602, 364);
            this.m_tabErrorMessage.ResumeLayout(false);
            this.m_tabSQLText.ResumeLayout(false);
            this.m_tabSQLText.PerformLayout();
            this.m_tcQueryBuilder.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Leaving the editor pushes its text through the SQLQuery setter, so every focus change
        /// validates the query and refreshes the error tab.
        /// </summary>
        private void m_txtSQLText_LostFocus( object sender, EventArgs e )
        {
            SQLQuery = m_txtSQLText.Text;
        }

        #region Properties

        /// <summary>
        /// Gets the session used to validate queries against the database.
        /// </summary>
        public Session Session
        {
            get
            {
                return m_pSession;
            }
        }

        /// <summary>
        /// Gets or sets the database query.
        /// </summary>
        public string SQLQuery
        {
            get
            {
                return m_sSQLQuery;
            }
            // Text that contains any carriage return is kept unchanged, so mixed line endings stay
            // mixed; otherwise "SELECT *\nFROM T" becomes "SELECT *\r\nFROM T". The editor is
            // refreshed whenever validation ran without an exception, whether or not the query
            // parsed.
            set
            {
                // some carriage return line feeds in this string are just line feeds.
                // we will make sure that any line feeds are proceeded with a carriage return.
                if (value.Contains("\r"))
                    m_sSQLQuery = value;
                else
                    m_sSQLQuery = value.Replace("\n", "\r\n");

                // make sure the query syntax is at least valid for processing the query
                if(ValidateSQLAndIndicateResults() == true)
                {
                    // update the textbox we're using to hold the query
                    SQLTextTabSelected();
                }
            }
        }
        #endregion
        
        #region Constructors / Destructor

        /// <summary>
        /// Constructor for the query builder class
        /// </summary>
        public PELVAVIOQueryBuilder()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handling

        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad (e);

            // this forces the queryt to be editable on a control that has not yet been connected
            m_tcQueryBuilder.SelectTab( m_tabSQLText );
        }

        /// <summary>
        /// Connect this object to a database session.
        /// </summary>
        /// <param name="sSession">Session used in subsequent calls to the DB</param>
        /// <returns>true if the connection was successful, false otherwise.</returns>
        public bool Connect(Session sSession)
        {
            // Only stores the session. A null session or a blank connection string is refused and
            // the previous session is kept. No query is checked until SQLQuery is next set or
            // ValidateInput runs.
            if (sSession == null)
                return false;

            // Because of Trim, a connection string made only of spaces is refused too.
            if (sSession.ConnectionString.Trim() == string.Empty)
                return false;

            bool bSuccess = true;
            try
            {
                m_pSession = sSession;
            }
            catch (Exception ex)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "Connect"))
                {
                    pTrace.TraceException(ex);
                }
            }

            return bSuccess;
        }

        #endregion

        #region Control Update Methods

        /// <summary>
        /// This is the selecte tab change method.  It can mark a change of the TabSelected event.
        /// </summary>
        /// <param name="sender">base control sending this event</param>
        /// <param name="e">TabControl event args</param>
        private void TabSelected(object sender, TabControlEventArgs e)
        {
            if( m_tcQueryBuilder == null )
                return;

            if( m_tabErrorMessage == null )
                return;

            try
            {
                // Entering the SQL tab reloads the editor from SQLQuery.
                if( e.TabPage == m_tabSQLText )
                {
                    SQLTextTabSelected();
                }
            }
            catch (Exception ex)
            {
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "TabSelected"))
                {
                    pTrace.TraceException(ex);
                }
            }
        }

        /// <summary>
        /// This is the deselected tab change method.  It can mark a change of the TabSelected event.
        /// </summary>
        /// <param name="sender">base control sending this event</param>
        /// <param name="e">TabControl event args</param>
        private void TabDeleselected(object sender, TabControlEventArgs e)
        {
            if( m_tcQueryBuilder == null )
                return;

            if( m_tabErrorMessage == null )
                return;

            try
            {
                // Leaving the SQL tab commits the editor text through SQLQuery. That happens in
                // the Deselected event, so the error tab is filled before the next tab is shown.
                if( e.TabPage == m_tabSQLText )
                {
                    SQLTextTabDeSelected();
                }
            }
            catch (Exception ex)
            {
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "TabDeleselected"))
                {
                    pTrace.TraceException(ex);
                }
            }
        }


        /// <summary>
        /// Execute the logic for the selected event of the sql query tab
        /// </summary>
        /// <returns>true is method executed completely, false if there was a exception</returns>
        private bool SQLTextTabSelected()
        {
            if( m_txtSQLText == null )
                return false;

            bool bSuccess = true;
            try
            {
                // update the textbox we're using to hold the query
                m_txtSQLText.Text = SQLQuery;
            }
            catch (Exception ex)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "SQLTextTabSelected"))
                {
                    pTrace.TraceException(ex);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Execute the logic for the deselected event of the sql query tab
        /// </summary>
        /// <returns>true is method executed completely, false if there was a exception</returns>
        private bool SQLTextTabDeSelected()
        {
            if( m_txtSQLText == null )
                return false;

            bool bSuccess = true;
            try
            {
                // Assigning through the property rather than the field is what triggers
                // validation.
                SQLQuery = m_txtSQLText.Text;
            }
            catch (Exception ex)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "SQLTextTabSelected"))
                {
                    pTrace.TraceException(ex);
                }
            }

            return bSuccess;
        }

        #endregion

        #region Query Validation Methods

        /// <summary>
        /// Call the ValidateSQLAndIndicateResults method and use defaults for the other arguments.
        /// </summary>
        /// <returns>true if the method executed completely, false if there was an exception</returns>
        private bool ValidateSQLAndIndicateResults()
        {
            bool bIsValid       = false;
            string sErrorMessage = string.Empty;

            // Shows the tooltip and discards the validity flag and the message. The result only
            // says whether validation ran without an exception.
            return ValidateSQLAndIndicateResults(true, out bIsValid, out sErrorMessage);
        }


        /// <summary>
        /// This method runs the logic to determine if the sql query string is valid for the database connection.  It
        /// can display a tooltip with a warning if the sql is not valid.
        /// </summary>
        /// <param name="bShowToolTip">true if the logic should display a tooltip with a warning if the sql is not valid</param>
        /// <param name="bIsValid">returns the results of the sql validation, true if the sql is valid</param>
        /// <param name="sSQLErrorMessage">sql error message (null or blank of the sql is valid)</param>
        /// <returns>true if the method executed completely, false if there was an exception</returns>
        private bool ValidateSQLAndIndicateResults( bool bShowToolTip, out bool bIsValid, out string sSQLErrorMessage )
        {
            bIsValid        = false;
            sSQLErrorMessage = string.Empty;

            bool bSuccess = true;
            try
            {
                // check the query for syntax errors
                bIsValid = ELM.Common.Database.Utils.IsSQLQueryValid(Session, SQLQuery, out sSQLErrorMessage);

                // at the end of the function, indicate validity
                if (bSuccess && ( bIsValid != false) )
                    IndicateValidSQL();
                else
                    IndicateInvalidSQL( sSQLErrorMessage, bShowToolTip );
            }
            catch (Exception ex)
            {
                // A check that throws reports the query as invalid as well as unsuccessful.
                bIsValid = false;
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "ValidateSQL"))
                {
                    pTrace.TraceException(ex);
                }
            }

            return bSuccess;

        }


        /// <summary>
        /// Updates the error message window to indicate that the last sql validation did not pass.
        /// </summary>
        /// <returns>true if the method executed completely, false if there was an exception</returns>
        private bool IndicateInvalidSQL( string sSQLErrorMessage, bool bShowToolTip )
        {
            // Returns false before touching the display if the message is blank or a control is
            // missing; the caller ignores the result. An invalid query with no message therefore
            // leaves the previous text on the error tab.
            if (sSQLErrorMessage.Trim() == string.Empty)
                return false;

            if (m_tabErrorMessage == null)
                return false;

            if (m_txtSqlErrorMessage == null)
                return false;

            bool bSuccess = true;
            try
            {
                string strHeading   = "The following problem was found when parsing the SQL query.";
                // Text is replaced rather than appended, so the box holds only the latest result.
                m_txtSqlErrorMessage.Text = GetErrorTextBoxString(strHeading, sSQLErrorMessage);

                // Bold marks a failure; IndicateValidSQL sets the font back to regular using the
                // same tab font.
                Font fontBold = new Font(m_tabErrorMessage.Font, FontStyle.Bold);
                m_txtSqlErrorMessage.Font = fontBold;
                KeepErrorFont();

                if( bShowToolTip )
                    PELVAVIOTooltip.Show(sSQLErrorMessage, m_tabErrorMessage, PELVAVIOTooltip.ToolTipPosition.TopRight);
            }
            catch (Exception ex)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "IndicateSQLError"))
                {
                    pTrace.TraceException(ex);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Disposes the font this control last gave the error text box once the box holds another.
        /// A font equal to the current one leaves the text box on the current one.
        /// </summary>
        private void KeepErrorFont()
        {
            if (m_pErrorFont != null && m_pErrorFont != m_txtSqlErrorMessage.Font)
                m_pErrorFont.Dispose();
            m_pErrorFont = m_txtSqlErrorMessage.Font;
        }

        /// <summary>
        /// Updates the error message window to indicate that the last sql validation passed.
        /// </summary>
        /// <returns>true if the method executed completely, false if there was an exception</returns>
        private bool IndicateValidSQL()
        {
            string strHeading   = "No problems were found when parsing the SQL query.";

            bool bSuccess = true;
            try
            {
                // Passing null as content leaves only the heading after the time stamp.
                m_txtSqlErrorMessage.Text = GetErrorTextBoxString(strHeading, null);

                Font fontRegular = new Font(m_tabErrorMessage.Font, FontStyle.Regular);
                m_txtSqlErrorMessage.Font = fontRegular;
                KeepErrorFont();
            }
            catch (Exception ex)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace pTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "IndicateValidSQL"))
                {
                    pTrace.TraceException(ex);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Create a string for the Error Messages textbox
        /// </summary>
        /// <param name="sHeading">The string to use as the heading.</param>
        /// <param name="sContent">The string to use as the content.</param>
        /// <returns>The string to send to the textbox.</returns>
        private static string GetErrorTextBoxString(string sHeading, string sContent)
        {
            // Builds "<date> <time>: " in the current culture's formats, then adds the heading and
            // content with no separator between them, then a CRLF, a dashed rule and a final CRLF.
            string strContents = string.Empty;

            strContents +=
                String.Format("{0} {1}: ",
                DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());

            if (sHeading != null)
                strContents += sHeading;

            if (sContent != null)
                strContents += sContent;

            strContents += "\r\n-------------------------------------------------------------\r\n";

            return strContents;
        }


        #endregion

        #region PELVAVIOBaseUserControl Overrides

        /// <summary>
        /// Validates the PELVAVIOQueryBuilder.
        /// </summary>
        /// <exception cref="PELVAVIOValidationException">
        /// This exception will be raised if the query is previously set to null or blank, or is
        /// not valid for the database connection.
        /// </exception>
        public override void ValidateInput()
        {
            // The checks run in order and stop at the first failure: missing session, then blank
            // query, then the parse.
            base.ValidateInput ();

            // use the state of the sql query to determine if this control needs validation
            if ( Session == null )
                throw new PELVAVIOValidationException("Unable to connect to database to validate query.", null, this);

            if( SQLQuery.Trim() == string.Empty )
                throw new PELVAVIOValidationException("This requires a SQL query.", null, this);

            // check the query for syntax errors
            string strSQLErrorMessage = string.Empty;
            bool bIsValid = false;
            // No tooltip is shown here because a failure is reported by the exceptions below; the
            // error tab is still updated.
            bool bSuccess = ValidateSQLAndIndicateResults( false, out bIsValid, out strSQLErrorMessage );

            // A failed validation run raises a plain Exception rather than PELVAVIOValidationException.
            if( !bSuccess )
                throw new Exception("There was an error while attempting to validate the input on PELVAVIOQueryBuidler.");

            // An unparsable query raises PELVAVIOValidationException carrying the parser's message.
            if( !bIsValid )
                throw new PELVAVIOValidationException(strSQLErrorMessage, null, this);

        }

        #endregion
    }
}
