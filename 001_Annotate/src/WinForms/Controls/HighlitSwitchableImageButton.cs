/*
 * A three-state image button (Selected, Unselected, Highlight) built on a picture box that fills
 * the control, showing one of three images depending on the state. Mouse enter, leave and click
 * move the state between values, with an optional balloon tooltip on hover. Every path that
 * changes the state or an image ends in SetImageBasedOnSelection, so the picture always matches
 * the current state. Assigning State raises StateChanged only when the value actually differs.
 * SetState writes the field directly and raises no event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
    public class HighlitSwitchableImageButton : UserControl
    {
        /// <summary>
        /// Backing fields for the three images. A null image leaves the picture box empty while its
        /// state is current.
        /// </summary>
        private Image selectedImage;
        private Image unSelectedImage;
        private Image highlightImage;

        /// <summary>
        /// Tooltip texts shown on mouse enter. A null text means no tooltip is shown for that state
        /// and none is hidden on leave.
        /// </summary>
        public string HighlightToolTipSelected { get; set; }
        public string HighlightToolTipUnselected { get; set; }

        /// <summary>
        /// When false, clicks leave the state untouched, although Click subscribers still fire.
        /// </summary>
        [Category("Visage")]
        public bool SwitchesOnclick { get; set; }

        [Category("Visage")]
        public bool RespondsToHighlight
        {
            get
            {
                return respondsToHighlight;
            }
            set
            {
                this.respondsToHighlight = value;
            }
        }

        [Category("Visage")]
        public Image SelectedImage
        {
            get { return selectedImage; }
            set
            {
                // Refreshes the picture at once, so an image set at design time or runtime appears
                // without waiting for a state change.
                selectedImage = value;
                SetImageBasedOnSelection();
            }
        }

        [Category("Visage")]
        public Image UnSelectedImage
        {
            get { return unSelectedImage; }
            set
            {
                unSelectedImage = value;
                SetImageBasedOnSelection(); 
            }
        }

        [Category("Visage")]
        public Image HighlightImage
        {
            get { return highlightImage; }
            set
            {
                highlightImage = value;
                SetImageBasedOnSelection() ;
            }
        }

        private bool respondsToHighlight = true;

        /// <summary>
        /// Subscribers attach to the inner picture box, which fills the control and so receives the
        /// clicks.
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                this.pictureBox1.Click += value; 
            }
            remove
            {
                this.pictureBox1.Click -= value;
            }
        }

        public event EventHandler<Core.Util.TEventArgs<State>> StateChanged;

        private void OnStateChanged()
        {
            // Copies the delegate to a local so a handler removed between the check and the call
            // cannot cause a null invocation.
            var handler = StateChanged;
            handler?.Invoke(this, new Core.Util.TEventArgs<State>(this.State));
        }

        public bool IsSelected
        {
            get
            {
                return this.state == State.Selected;
            }
        }

        public bool IsHighlit
        {
            get
            {
                return this.state == State.Highlight;
            }
        }

        public HighlitSwitchableImageButton()
        {
            InitializeComponent();
            // Sets the field directly, so no StateChanged is raised during construction.
            this.state = State.Unselected;
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            // Only Unselected moves to Highlight on enter. Selected keeps its state and image and
            // just shows its tooltip, shown for 5000 ms at the cursor position.
            switch (State)
            {
                case State.Selected:
                    if (HighlightToolTipSelected != null)
                    {
                        toolTip1.Show(HighlightToolTipSelected, pictureBox1, pictureBox1.PointToClient(Cursor.Position), 5000);
                    }
                    break;
                case State.Unselected:
                    if (HighlightToolTipUnselected != null)
                    {
                        toolTip1.Show(HighlightToolTipUnselected, pictureBox1, pictureBox1.PointToClient(Cursor.Position), 5000);
                    }
                    if (RespondsToHighlight)
                    {
                        State = State. Highlight;
                    }
                    break;
                case State.Highlight:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            SetImageBasedOnSelection();
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            // Reverses mouse enter: Highlight drops back to Unselected, and the other states only
            // hide their tooltip.
            switch (State)
            {
                case State.Selected:
                    if (HighlightToolTipSelected != null)
                    {
                        toolTip1.Hide(this.pictureBox1);
                    }
                    break;
                case State.Unselected:
                    if (HighlightToolTipUnselected != null)
                    {
                        toolTip1.Hide(this.pictureBox1);
                    }
                    break;
                case State.Highlight:
                    State = State.Unselected;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            SetImageBasedOnSelection();
        }

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            if (!SwitchesOnclick)
            {
                return;
            }
            // Highlight counts as unselected here, so clicking a hovered button selects it.
            // Clicking a selected button makes it Unselected, not Highlight, even though the
            // cursor is still over it, until the next mouse enter.
            switch (State)
            {
                case State.Selected:
                    State = State.Unselected;
                    break;
                case State.Unselected:
                    State = State.Selected;
                    break;
                case State.Highlight:
                    State = State.Selected;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            SetImageBasedOnSelection();
        }

        public State State
        {
            get { return state; }
            set
            {
                // The comparison is made before the assignment. Setting the same state again
                // refreshes the image but raises no event.
                var recalc = state != value;
                state = value;
                if (recalc)
                {
                    OnStateChanged();
                }
                SetImageBasedOnSelection();
            }
        }

        private void SetImageBasedOnSelection()
        {
            // Each state maps to exactly one image. A value outside the three states throws.
            switch (State)
            {
                case State.Selected:
                    pictureBox1.Image = this.SelectedImage;
                    break;
                case State.Unselected:
                    pictureBox1.Image = this.UnSelectedImage;
                    break;
                case State.Highlight:
                    pictureBox1.Image = this.HighlightImage;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Lets code in the same assembly change the state without raising StateChanged, for
        /// example to mirror state from elsewhere without the change echoing back.
        /// </summary>
        internal void SetState(State state)
        {
            this.state = state;
            SetImageBasedOnSelection();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns toolTip1. The picture box, as a child control, is
            // disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(151, 138);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseClick);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // HighlitSwitchableImageButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Name = "HighlitSwitchableImageButton";
            this.Size = new System.Drawing.Size(151, 138);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;
        private ToolTip toolTip1;
        /// <summary>
        /// Read through State. Written by the constructor, the State setter and SetState.
        /// </summary>
        private State state;
    }
}
