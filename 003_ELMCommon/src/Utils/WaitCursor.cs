/*
 * Accepts a control but keeps no state. Its constructor and finalizer bodies are empty, so
 * creating one changes nothing.
 */
using System.Windows.Forms;

namespace ELM.Common.Utils
{
    /// <summary>
    /// WaitCursor
    /// </summary>
    public class WaitCursor
    {
        public WaitCursor(Control c) { ; }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WaitCursor() { ; }
    }
}
