/*
 * The balloon tooltip the wizards use to show a message next to a control: an instance sits on
 * each wizard dialog, and the static Show places one shared balloon beside any control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ELM.Wizards
{
    public class PELVAVIOTooltip : ToolTip
    {
        public enum ToolTipPosition
        {
            TopLeft,
            TopRight
        }

        private static PELVAVIOTooltip m_pShared;

        /// <summary>
        /// Shows the message as a balloon at the top left of the control.
        /// </summary>
        public static void Show(string sMessage, Control control)
        {
            Show(sMessage, control, ToolTipPosition.TopLeft);
        }

        /// <summary>
        /// Shows the message as a balloon at the given corner of the control.
        /// </summary>
        public static void Show(string sMessage, Control control, ToolTipPosition ePosition)
        {
            if (control == null)
                return;

            if (m_pShared == null)
            {
                m_pShared = new PELVAVIOTooltip();
                m_pShared.IsBalloon = true;
            }

            m_pShared.RemoveAll();
            Point ptPosition = new Point(ePosition == ToolTipPosition.TopRight ? control.Width : 0, 0);
            m_pShared.Show(sMessage, control, ptPosition, 5000);
        }
    }
}
