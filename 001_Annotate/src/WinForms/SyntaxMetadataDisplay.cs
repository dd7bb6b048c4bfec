/*
 * Connects a syntax-highlighting text box to the metadata view. It shows an annotation's text,
 * switches the box between read-only and editable, and passes every TextChanged on as a
 * TextUpdated event carrying the box's full current text.
 */
using System;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using UrielGuy.SyntaxHighlightingTextBox;

namespace Annotate.WinForms
{
    public class SyntaxMetadataDisplay : IViewMetadata
    {
        private SyntaxHighlightingTextBox textBoxImageData;

        public IViewLayer LayerView { get; set; }

        public bool Editable
        {
            get
            {
                // Editable is the inverse of the box's ReadOnly flag and is stored only there.
                return !textBoxImageData.ReadOnly;
            }
            set
            {
                textBoxImageData.ReadOnly = !value;
            }
        }

        public SyntaxMetadataDisplay(SyntaxHighlightingTextBox textBoxImageData)
        {
            this.textBoxImageData = textBoxImageData;
            textBoxImageData.TextChanged += textBoxImageData_UserTextChanged;
        }

        public void Clear()
        {
            // Clear removes every TextUpdated subscriber; it does not empty the text box.
            TextUpdated = null;
        }

        void textBoxImageData_UserTextChanged(object sender, System.EventArgs e)
        {
            // Copying the delegate first keeps a subscriber removed between the check and the call
            // from causing a null invocation.
            var handler = TextUpdated;
            if (handler != null) 
                handler(this, new TEventArgs<string>(textBoxImageData.Text));
        }

        public void DisplayMetadata(Annotation annotation)
        {
            // The annotation must not be null, because its Text is read directly.
            textBoxImageData.UserText = annotation.Text;
        }

        public event EventHandler<TEventArgs<string>> TextUpdated;
    }
}
