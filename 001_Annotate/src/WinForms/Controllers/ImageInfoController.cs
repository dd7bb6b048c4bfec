/*
 * Manages the info button drawn over the main picture box and the floating image info form for the
 * current picture. SetPictureInfo loads picture info and, when asked, EXIF metadata, and picks a
 * paler button image when no EXIF value is present. A button click toggles the form. BeforeHide
 * and BeforeShow save and restore the form's visibility around hiding the host. The form is
 * fetched through the supplied function on each use and placed just left of the button near the
 * picture box's top-right corner; RecomputeBounds repositions both after size changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Controls.Util;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Drawing.ControlElements;
using Annotate.WinForms.Exif;
using Annotate.Core.View;

namespace Annotate.WinForms.Controllers
{
    using Annotate.Core.Util;
    public class ImageInfoController
    {
        private IExifProvider exifProvider;
        private IWin32Window parent;
        private Func<Picture> picture;
        private Func<ImageInfoForm> infoForm;
        private SmartPictureBox pictureBoxMain;
        private ImageButton infoButton;
        private bool wasInfoFormVisible;

        public ImageButton GetInfoButton()
        {
            return infoButton;
        }


        public bool InfoButtonVisible
        {
            get
            {
                return infoButton.Visible;
            }
            set
            {
                infoButton.Visible = value;
            }
        }

        public bool InfoFormVisible
        {
            get
            {
                return infoForm().Visible;
            }
            set
            {
                infoForm().Visible = value;
            }
        }

        public ImageInfoController(IWin32Window parent, Func<Picture> picture,  Func<ImageInfoForm> infoForm, SmartPictureBox pictureBoxMain)
        {
            exifProvider = ExifProvider.Instance;
            this.parent = parent;
            this.picture = picture;
            this.infoForm = infoForm;
            this.pictureBoxMain = pictureBoxMain;            
            // The button's location comes from the button and the picture box each time it is
            // computed, which RecomputeBounds repeats.
            infoButton = InfoButton.Create(button => InfoButton.GetInfoButtonLocation(button, pictureBoxMain));
            infoButton.Click += infoButton_Click;
        }

        public void BeforeShow()
        {
            infoForm().Visible = wasInfoFormVisible;
        }

        public void BeforeHide()
        {
            wasInfoFormVisible = infoForm().Visible;
            infoForm().Visible = false;
        }

        private void infoButton_Click(object sender, EventArgs e)
        {
            ToggleInfoForm(infoForm());
        }

        public void SetPictureInfo(PictureInfo info, bool reloadExif)
        {
            infoForm().LoadPictureInfo(info);

            if (reloadExif)
            {
                bool someValuesAvailable;
                ExifMetadata metadata = null;
                // This tests the delegate, not the picture it returns; with no delegate, LoadExif
                // receives null metadata.
                if (picture == null)
                    someValuesAvailable = false;
                else
                {
                    metadata = exifProvider.GetPictureMetadata(picture());
                    someValuesAvailable = metadata.Exif.AreSomeValuesAvailable();
                }
                // The paler image signals that the picture carries no EXIF values.
                infoButton.Image = someValuesAvailable ? Properties.Resources.infobutton24x24 : Properties.Resources.infobutton24x24Paler;
                infoForm().LoadExif(metadata);
                Relocate(infoForm());
                pictureBoxMain.Invalidate();
            }
        }

        public void RecomputeBounds()
        {
            Relocate(infoForm());
            infoButton.Location = InfoButton.GetInfoButtonLocation(infoButton, pictureBoxMain);
        }

        private void ToggleInfoForm(ImageInfoForm iif)
        {
            var form = iif;            
            Relocate(form);
            form.LoadExif(exifProvider.GetPictureMetadata(picture()));

            bool prevVisible = form.Visible;
            // The form is hidden and then shown with the parent as owner, and its visibility is
            // flipped from the earlier state: a visible form ends hidden, a hidden one ends
            // visible.
            form.Visible = false;
            form.Show(parent);
            form.Visible = !prevVisible;
            Relocate(form);
        }

        private void Relocate(Form form)
        {
            // The width is forced to 5 and that same value goes into the position formula.
            form.Width = 5;
            form.Location = GetInfoFormLocation(form.Width);            
        }

        private Point GetInfoFormLocation(int formWidth)
        {
            // Example: if the picture box's right edge is at screen X 800 and the button is 24
            // wide, the form goes to X = 800 − 5 − 24 − 16 = 755, at 8 pixels below the box's top.
            Point p = pictureBoxMain.PointToScreen(new Point(pictureBoxMain.Width, 8));
            return new Point(p.X - formWidth - infoButton.Size.Width - 16, p.Y);
        }
    }
}
