/*
 * A dropdown picker for content alignment, with nine buttons in a 3 by 3 grid plus a full-width
 * Auto button, one per value of ValdezoContentAlignment. The selected value is shown by giving
 * its button Popup flat style while the other buttons keep Standard. A click on an unselected
 * button restyles the old and new buttons through SetFlat, stores the new value in
 * CurrentSelection and then raises ValueChanged. Setting CurrentSelection from outside does not
 * restyle anything, so the host must also call SetFlat with Popup to mark the initial value.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Valdezo.Glib.Design.UIEditors
{
    [Serializable()]
    internal class ValdezoContentAlignmentUI : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Grid buttons are named by row and column and sit at x 0, 40 and 104 and y 0, 32 and 64
        /// in a 136 by 120 control. The centre column anchors all sides and stretches on resize,
        /// and the right column anchors top-right.
        /// </summary>
        private System.Windows.Forms.Button topleft;
        private System.Windows.Forms.Button topcenter;
        private System.Windows.Forms.Button topright;
        private System.Windows.Forms.Button middleright;
        private System.Windows.Forms.Button middlecenter;
        private System.Windows.Forms.Button middleleft;
        private System.Windows.Forms.Button bottomright;
        private System.Windows.Forms.Button bottomcenter;
        private System.Windows.Forms.Button bottomleft;
        /// <summary>
        /// Docked to the bottom, 24 high and full width; it selects Auto.
        /// </summary>
        private System.Windows.Forms.Button auto;
        private System.ComponentModel.Container components = null;

        public event EventHandler ValueChanged;
        /// <summary>
        /// Held only so the host can store and read it through EditorService.
        /// </summary>
        IWindowsFormsEditorService edSvc;

        
        /// <summary>
        /// Backing value for CurrentSelection; until the host sets it, it holds the enum's zero
        /// value.
        /// </summary>
        private Valdezo.Glib.Styles.ValdezoContentAlignment valdezoContentAlignment;

        /// <summary>
        /// ValdezoContentAlignmentUI 생성자
        /// </summary>
        public ValdezoContentAlignmentUI() {
            //
            // Windows Form 디자이너 지원에 필요합니다.
            //
            InitializeComponent();             

            // User painting together with AllPaintingInWmPaint and DoubleBuffer draws the control
            // off screen in one pass, and ResizeRedraw repaints it whenever its size changes.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// 리소스를 정리합니다.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // The components container is released only on explicit disposal, and the base call
            // runs in both cases.
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing ); 
        }

        #region Windows Form 디자이너에서 생성한 코드
        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent() {
            this.topleft = new System.Windows.Forms.Button();
            this.topcenter = new System.Windows.Forms.Button();
            this.topright = new System.Windows.Forms.Button();
            this.middleright = new System.Windows.Forms.Button();
            this.middlecenter = new System.Windows.Forms.Button();
            this.middleleft = new System.Windows.Forms.Button();
            this.bottomright = new System.Windows.Forms.Button();
            this.bottomcenter = new System.Windows.Forms.Button();
            this.bottomleft = new System.Windows.Forms.Button();
            this.auto = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // topleft
            // 
            this.topleft.Name = "topleft";
            this.topleft.Size = new System.Drawing.Size(32, 24);
            this.topleft.TabIndex = 0;
            this.topleft.TabStop = false;
            this.topleft.Click += new System.EventHandler(this.topleft_Click);
            // 
            // topcenter
            // 
            this.topcenter.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.topcenter.Location = new System.Drawing.Point(40, 0);
            this.topcenter.Name = "topcenter";
            this.topcenter.Size = new System.Drawing.Size(56, 24);
            this.topcenter.TabIndex = 1;
            this.topcenter.TabStop = false;
            this.topcenter.Click += new System.EventHandler(this.topcenter_Click);
            // 
            // topright
            // 
            this.topright.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.topright.Location = new System.Drawing.Point(104, 0);
            this.topright.Name = "topright";
            this.topright.Size = new System.Drawing.Size(32, 24);
            this.topright.TabIndex = 2;
            this.topright.TabStop = false;
            this.topright.Click += new System.EventHandler(this.topright_Click);
            // 
            // middleright
            // 
            this.middleright.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.middleright.Location = new System.Drawing.Point(104, 32);
            this.middleright.Name = "middleright";
            this.middleright.Size = new System.Drawing.Size(32, 24);
            this.middleright.TabIndex = 5;
            this.middleright.TabStop = false;
            this.middleright.Click += new System.EventHandler(this.middleright_Click);
            // 
            // middlecenter
            // 
            this.middlecenter.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.middlecenter.Location = new System.Drawing.Point(40, 32);
            this.middlecenter.Name = "middlecenter";
            this.middlecenter.Size = new System.Drawing.Size(56, 24);
            this.middlecenter.TabIndex = 4;
            this.middlecenter.TabStop = false;
            this.middlecenter.Click += new System.EventHandler(this.middlecenter_Click);
            // 
            // middleleft
            // 
            this.middleleft.Location = new System.Drawing.Point(0, 32);
            this.middleleft.Name = "middleleft";
            this.middleleft.Size = new System.Drawing.Size(32, 24);
            this.middleleft.TabIndex = 3;
            this.middleleft.TabStop = false;
            this.middleleft.Click += new System.EventHandler(this.middleleft_Click);
            // 
            // bottomright
            // 
            this.bottomright.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.bottomright.Location = new System.Drawing.Point(104, 64);
            this.bottomright.Name = "bottomright";
            this.bottomright.Size = new System.Drawing.Size(32, 24);
            this.bottomright.TabIndex = 8;
            this.bottomright.TabStop = false;
            this.bottomright.Click += new System.EventHandler(this.bottomright_Click);
            // 
            // bottomcenter
            // 
            this.bottomcenter.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.bottomcenter.Location = new System.Drawing.Point(40, 64);
            this.bottomcenter.Name = "bottomcenter";
            this.bottomcenter.Size = new System.Drawing.Size(56, 24);
            this.bottomcenter.TabIndex = 7;
            this.bottomcenter.TabStop = false;
            this.bottomcenter.Click += new System.EventHandler(this.bottomcenter_Click);
            // 
            // bottomleft
            // 
            this.bottomleft.Location = new System.Drawing.Point(0, 64);
            this.bottomleft.Name = "bottomleft";
            this.bottomleft.Size = new System.Drawing.Size(32, 24);
            this.bottomleft.TabIndex = 6;
            this.bottomleft.TabStop = false;
            this.bottomleft.Click += new System.EventHandler(this.bottomleft_Click);
            // 
            // auto
            // 
            this.auto.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.auto.Location = new System.Drawing.Point(0, 96);
            this.auto.Name = "auto";
            this.auto.Size = new System.Drawing.Size(136, 24);
            this.auto.TabIndex = 9;
            this.auto.TabStop = false;
            this.auto.Text = "Auto";
            this.auto.Click += new System.EventHandler(this.auto_Click);
            // 
            // ValdezoContentAlignmentUI
            // 
            this.BackColor = System.Drawing.Color.SlateGray;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.auto,
                                                                          this.bottomright,
                                                                          this.bottomcenter,
                                                                          this.bottomleft,
                                                                          this.middleright,
                                                                          this.middlecenter,
                                                                          this.middleleft,
                                                                          this.topright,
                                                                          this.topcenter,
                                                                          this.topleft});
            this.Name = "ValdezoContentAlignmentUI";
            this.Size = new System.Drawing.Size(136, 120);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Plain storage; the control keeps the service for its host and does nothing else with it.
        /// </summary>
        public IWindowsFormsEditorService EditorService {
            get {
                return edSvc;
            }
            set {
                edSvc = value;
            }
        }

        /// <summary>
        /// The setter only stores the value. It neither restyles buttons nor raises ValueChanged,
        /// so each click handler raises the event exactly once.
        /// </summary>
        public Valdezo.Glib.Styles.ValdezoContentAlignment CurrentSelection {
            get {
                return valdezoContentAlignment;
            }
            set {
                if(valdezoContentAlignment != value) {
                    valdezoContentAlignment = value;
                }
            }
        }

        /// <summary>
        /// Raised only by the click handlers after CurrentSelection already holds the new value, so
        /// subscribers that read it see the choice just made.
        /// </summary>
        protected virtual void OnValueChanged() {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Applies a flat style to the button for align and gives that button focus; values missing
        /// from the switch change nothing. Because the handlers clear the old button first and mark
        /// the new one second, focus ends on the new button.
        /// </summary>
        public void SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment align, FlatStyle style) {
            switch(align) {
                case Valdezo.Glib.Styles.ValdezoContentAlignment.Auto :
                    auto.FlatStyle = style;
                    auto.Select();                    
                    break;                
                case Valdezo.Glib.Styles.ValdezoContentAlignment.TopLeft :
                    topleft.FlatStyle = style;
                    topleft.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.TopCenter :
                    topcenter.FlatStyle = style;
                    topcenter.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.TopRight :
                    topright.FlatStyle = style;
                    topright.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleLeft :
                    middleleft.FlatStyle = style;
                    middleleft.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleCenter :
                    middlecenter.FlatStyle = style;
                    middlecenter.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleRight :
                    middleright.FlatStyle = style;
                    middleright.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.BottomLeft :
                    bottomleft.FlatStyle = style;
                    bottomleft.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.BottomCenter :
                    bottomcenter.FlatStyle = style;
                    bottomcenter.Select();
                    break;
                case Valdezo.Glib.Styles.ValdezoContentAlignment.BottomRight :
                    bottomright.FlatStyle = style;
                    bottomright.Select();
                    break;
            }
        }

        #region ValdezoContextAlign 클릭에 따른 이벤트 처리
        /// <summary>
        /// Clicking the button that is already selected does nothing, so no event fires. Otherwise
        /// the old button is reset to Standard before the new one gets Popup, and the value is
        /// stored before ValueChanged is raised; every handler below keeps this order for its own
        /// value.
        /// </summary>
        private void topleft_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.TopLeft) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.TopLeft , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.TopLeft;
                OnValueChanged();
            }
        }

        private void topcenter_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.TopCenter) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.TopCenter , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.TopCenter;
                OnValueChanged();
            }
        }

        private void topright_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.TopRight) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.TopRight , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.TopRight;
                OnValueChanged();
            }
        }

        private void middleleft_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleLeft) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleLeft , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleLeft;
                OnValueChanged();
            }
        }

        private void middlecenter_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleCenter) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleCenter , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleCenter;
                OnValueChanged();
            }
        }

        private void middleright_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleRight) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleRight , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleRight;
                OnValueChanged();
            }
        }

        private void bottomleft_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.BottomLeft) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.BottomLeft , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.BottomLeft;
                OnValueChanged();
            }
        }

        private void bottomcenter_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.BottomCenter) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.BottomCenter , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.BottomCenter;
                OnValueChanged();
            }
        }

        private void bottomright_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.BottomRight) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.BottomRight , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.BottomRight;
                OnValueChanged();
            }
        }

        /// <summary>
        /// Starting from TopLeft, a click here resets topleft to Standard, sets auto to Popup,
        /// stores Auto and raises ValueChanged once.
        /// </summary>
        private void auto_Click(object sender, EventArgs e) {
            if(CurrentSelection != Valdezo.Glib.Styles.ValdezoContentAlignment.Auto) {
                SetFlat(CurrentSelection , FlatStyle.Standard);
                SetFlat(Valdezo.Glib.Styles.ValdezoContentAlignment.Auto , FlatStyle.Popup);
                CurrentSelection = Valdezo.Glib.Styles.ValdezoContentAlignment.Auto;
                OnValueChanged();
            }
        }
        #endregion
    }
}
