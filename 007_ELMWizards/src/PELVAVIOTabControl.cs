/*
 * Tab control for wizard pages that can hide its tab strip so each page fills the whole control,
 * and that records the selection after each change. Hiding the tabs forces multiline mode. The
 * page area is worked out from the alignment, appearance, item size and row count.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ELM.Wizards
{
    [ToolboxBitmap(typeof(TabControl))]
    public class PELVAVIOTabControl : TabControl 
    {
        private bool m_HideTabs;
        
        [Category("Wizard Properties"),
        Description("Hides the tabs of this tab control"),
        DefaultValue(false),
        RefreshProperties(RefreshProperties.All)]
        public bool HideTabs
        {
            get
            {
                return m_HideTabs;
            }

            set
            {
                // Returns early on an unchanged value so the styles are not refreshed needlessly.
                if (m_HideTabs == value)
                    return;

                m_HideTabs = value;

                // Only turning hiding on forces Multiline; turning it off again leaves Multiline
                // true.
                if (value)
                    Multiline = true;

                UpdateStyles();
            }
        }

        [Category("Wizard Properties"),
        Description("Allows for multiple lines of tabs."),
        RefreshProperties(RefreshProperties.All)]
        public new bool Multiline
        {
            get
            {
                // While tabs are hidden, Multiline always reads true, and the setter cannot turn
                // it off.
                if (HideTabs) 
                    return true;
                else
                    return base.Multiline;
            }
            
            set
            {
                if (HideTabs)
                    base.Multiline = true;
                else
                    base.Multiline = value;
            }
        }

        public int PreviousSelectedIndex = -1;
        public TabPage PreviousSelectedTab;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // These are set after the base call raises SelectedIndexChanged, so handlers reading
            // them during the event still see the earlier selection.
            PreviousSelectedIndex = SelectedIndex;
            PreviousSelectedTab = SelectedTab;
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }
        public override Rectangle DisplayRectangle
        {
            get
            {
                if (HideTabs)
                {
                    // With tabs hidden, pages get the full control area with no border inset.
                    return new Rectangle(0, 0, Width, Height);
                }
                else
                {
                    int tabStripSize = 0;
                    int tabRowSize;

                    if ( Alignment == TabAlignment.Top 
                        || Alignment == TabAlignment.Bottom)
                    {
                        tabRowSize = ItemSize.Height;
                    }
                    else
                    {
                        tabRowSize = ItemSize.Width;
                    }

                    if (Appearance == TabAppearance.Normal)
                    {
                        // Example: with Top alignment, item height 18 and one row, the strip is 5
                        // + 18 = 23, so the page area starts at y 23 and is Height - 27 tall.
                        tabStripSize = 5 + (tabRowSize * RowCount);
                    }
                    else
                    {
                        // Button-style tabs add 3 pixels per row instead, so height 18 with two
                        // rows gives (3 + 18) * 2 = 42.
                        tabStripSize = (3 + tabRowSize) * RowCount;
                    }
                    switch (Alignment)
                    {
                        case TabAlignment.Bottom:
                            return new Rectangle(4, 4, Width - 8, Height - tabStripSize - 4);
                        case TabAlignment.Left:
                            return new Rectangle(tabStripSize, 4, Width - tabStripSize - 4, Height - 8);
                        case TabAlignment.Right:
                            return new Rectangle(4, 4, Width - tabStripSize - 4, Height - 8);
                        // Top alignment lands here, with the strip above the pages and a 4-pixel
                        // inset on the other sides.
                        default:
                            return new Rectangle(4, tabStripSize, Width - 8, Height - tabStripSize - 4);
                    }					
                }
            }
        }
    }
}
