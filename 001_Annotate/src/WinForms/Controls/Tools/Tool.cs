/*
 * Image button whose picture follows its state: plain, hover, active when selected, or disabled.
 * Tools sharing a Group act like radio buttons: each Tool subscribes to one static SelectedChanged
 * event, and a tool that becomes selected raises it so the others in its Group clear themselves.
 * Clicking sets IsSelected, which redraws the image and raises the instance Selected event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls.Tools
{
    public partial class Tool : UserControl
    {
        private bool isSelectable = true;
        private bool isSelected = false;
        private bool isEnabled = true;
        private Image image;
        private Image hoverImage;
        private Image activeImage;
        private Image disabledImage;
        /// <summary>
        /// Tools left at this default all share one group and deselect each other.
        /// </summary>
        private string group = "Default";

        [DefaultValue("Default")]
        [Category("ToolBehavior"), Browsable(true)]
        public string Group
        {
            get { return group; }
            set { group = value; }
        }
        [Category("ToolBehavior"), Browsable(true), DefaultValue(false)]
        public bool IsPersistentCommand { get; set; }
        [Category("ToolBehavior"), Browsable(true), DefaultValue(false)]
        public bool HoverIfSelected { get; set; }

        [DefaultValue(true)]
        [Category("ToolBehavior"), Browsable(true)]
        public bool IsSelectable
        {
            get { return isSelectable; }
            set { isSelectable = value; }
        }

        [Category("Visage"), Browsable(true)]
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                // The new image is shown at once, whatever the current selection or hover state.
                pictureBox1.Image = value;
            }
        }

        [Category("Visage"), Browsable(true)]
        public Image HoverImage { get { return hoverImage; } set { hoverImage = value; } }

        [Category("Visage"), Browsable(true)]
        public Image DisabledImage { get { return disabledImage; } set { disabledImage = value; } }

        [Category("Visage"), Browsable(true)]
        public Image ActiveImage { get { return activeImage; } set { activeImage = value; } }

        /// <summary>
        /// Static, so one event is shared by every Tool, and each constructor adds its own handler.
        /// </summary>
        private static event EventHandler SelectedChanged;

        public event EventHandler Selected;
        
        public Tool()
        {
            InitializeComponent();
            SelectedChanged += Tool_SelectedChanged;
        }

        void Tool_SelectedChanged(object sender, EventArgs e)
        {
            // Deselecting passes false, which never raises SelectedChanged again, so there is no
            // cascade.
            if (sender != this)
                if ((sender as Tool).Group == this.Group)
                {
                    IsSelected = false;
                }
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            if (IsEnabled)
            {
                // A selected tool keeps its active image on hover unless HoverIfSelected is set,
                // and disabled tools skip hover so their disabled image stays.
                if (!IsSelected || HoverIfSelected)
                {
                    pictureBox1.Image = HoverImage ?? ActiveImage ?? Image;
                }
            }
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            if (IsEnabled)
            {
                // Shows the active image, or the plain one if none is set, when selected, and the
                // plain image otherwise.
                pictureBox1.Image = IsSelected ? ActiveImage ?? Image : Image;
            }
        }
        
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            IsSelected = true;
        }

        [Browsable(true), Category("Behavior"), DefaultValue(true)]
        public bool IsEnabled
        {
            get { return isEnabled; }
            set 
            {
                isEnabled = value;
                if (!value)
                {
                    pictureBox1.Image = DisabledImage ?? Image;
                }
                else
                {
                    // Re-enabling redraws from the stored selection, which IsSelected cannot
                    // change while the tool is disabled.
                    SetImageBasedOnSelection(isSelected);
                }
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set 
            {
                // Taken before the update so Selected below can tell a new selection from a
                // repeat.
                bool selectionChanged = value != this.isSelected;
                // A disabled tool ignores every assignment, including false sent by group peers.
                if (IsEnabled)
                {
                    // Only selectable or persistent tools keep the state; others stay unselected,
                    // so every click counts as a change and raises Selected.
                    if (IsSelectable || IsPersistentCommand)
                    {
                        isSelected = value;
                        SetImageBasedOnSelection(value);
                        // Peers in the same Group clear themselves synchronously before Selected
                        // fires.
                        if (value)
                            if (SelectedChanged != null)
                                SelectedChanged(this, new EventArgs());
                    }

                    if (value) //if selection is not cleared
                    {
                        // Example: a persistent tool that is already selected is clicked;
                        // selectionChanged is false, yet Selected fires again.
                        if (IsPersistentCommand || selectionChanged)
                        {

                            if (Selected != null)
                                Selected(this, new EventArgs());
                        }
                    }
                }
            }
        }

        private void SetImageBasedOnSelection(bool value)
        {
            if (value)
            {
                pictureBox1.Image = ActiveImage ?? Image;
            }
            else
            {
                pictureBox1.Image = Image;
            }
        }
    }
}
