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
                if (m_HideTabs == value)
                    return;

                m_HideTabs = value;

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
                    return new Rectangle(0, 0, Width, Height);
                }
                else
                {
                    int hgt = 0;
                    int h;

                    if ( Alignment == TabAlignment.Top 
                        || Alignment == TabAlignment.Bottom)
                    {
                        h = ItemSize.Height;
                    }
                    else
                    {
                        h = ItemSize.Width;
                    }

                    if (Appearance == TabAppearance.Normal)
                    {
                        hgt = 5 + (h * RowCount);
                    }
                    else
                    {
                        hgt = (3 + h) * RowCount;
                    }
                    switch (Alignment)
                    {
                        case TabAlignment.Bottom:
                            return new Rectangle(4, 4, Width - 8, Height - hgt - 4);
                        case TabAlignment.Left:
                            return new Rectangle(hgt, 4, Width - hgt - 4, Height - 8);
                        case TabAlignment.Right:
                            return new Rectangle(4, 4, Width - hgt - 4, Height - 8);
                        default:
                            return new Rectangle(4, hgt, Width - 8, Height - hgt - 4);
                    }					
                }
            }
        }
    }
}
