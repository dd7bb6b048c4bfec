/*
 * Adapts a text box to the metadata view: user edits raise TextUpdated with the box's current
 * text, and DisplayMetadata puts an annotation's text into the box through UserText. Editable is
 * the box's ReadOnly flag inverted.
 */
using System;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms
{
    public class MetadataDisplay : IViewMetadata
    {
        private TextBoxWithDefaultValue textBoxImageData;

        #region IViewMetadata Members

        public IViewLayer LayerView { get; set; }

        public event EventHandler<TEventArgs<string>> TextUpdated;

        public bool Editable
        {
            get { return !textBoxImageData.ReadOnly; }
            set { textBoxImageData.ReadOnly = !value; }
        }

        public void Clear()
        {
            // Drops every TextUpdated subscriber but keeps the box's UserTextChanged hookup, so
            // later edits are still caught and simply go nowhere.
            TextUpdated = null;
        }

        #endregion

        public MetadataDisplay(TextBoxWithDefaultValue textBoxImageData)
        {
            this.textBoxImageData = textBoxImageData;
            textBoxImageData.UserTextChanged += textBoxImageData_UserTextChanged;
        }

        void textBoxImageData_UserTextChanged(object sender, EventArgs e)
        {
            // Copying to a local first means a handler removed after the null check, for example
            // by Clear, cannot cause a null invocation.
            var @delegate = TextUpdated;
            if (@delegate != null)
                @delegate(this, new TEventArgs<string>(textBoxImageData.Text));
        }

        public void DisplayMetadata(Annotation annotation)
        {
            textBoxImageData.UserText = annotation.Text;
        }
    }
}
