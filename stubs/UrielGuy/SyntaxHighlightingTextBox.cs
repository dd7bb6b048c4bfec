// Stand-in for UrielGuy.SyntaxHighlightingTextBox (a keyword-colouring rich text box that no
// package registry serves). Written from this program's callers, with only the members they use:
// a RichTextBox that shows DefaultText as a grey hint while it is empty (Text stays what was
// typed), colours the words bound with BindKeywords, and offers those keywords in an
// auto-complete list under the caret (Up/Down choose, Enter or Tab insert, Escape closes).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UrielGuy.SyntaxHighlightingTextBox
{
    public class SyntaxHighlightingTextBox : RichTextBox
    {
        private static readonly Color KeywordColor = Color.Navy;

        private readonly Label hint = new Label();
        private readonly ListBox completion = new ListBox();
        private readonly List<string> keywords = new List<string>();
        private HashSet<string> keywordSet = new HashSet<string>();
        private bool caseSensitive;
        private bool colorizing;
        private bool resetting;

        public SyntaxHighlightingTextBox()
        {
            hint.AutoSize = true;
            hint.Location = new Point(1, 1);
            hint.Visible = false;
            hint.Click += delegate { Focus(); };
            Controls.Add(hint);

            completion.IntegralHeight = true;
            completion.Visible = false;
            completion.TabStop = false;
            completion.BackColor = SystemColors.Window;
            completion.ForeColor = SystemColors.WindowText;
            completion.DoubleClick += delegate { InsertCompletion(); };
        }

        /// <summary>
        /// Shown in grey while the box is empty.
        /// </summary>
        public string DefaultText
        {
            get { return hint.Text; }
            set
            {
                hint.Text = value;
                UpdateHint();
            }
        }

        /// <summary>
        /// What was typed; the hint is never part of it.
        /// </summary>
        public string UserText
        {
            get { return Text; }
            set { Text = value ?? ""; }
        }

        /// <summary>
        /// Whether keywords match only in the same case.
        /// </summary>
        public bool CaseSensitive
        {
            get { return caseSensitive; }
            set
            {
                caseSensitive = value;
                keywordSet = new HashSet<string>(keywords, Comparer);
            }
        }

        /// <summary>
        /// Whether the auto-complete list shows only the keywords that start with the word at the
        /// caret, rather than all of them.
        /// </summary>
        public bool FilterAutoComplete { get; set; }

        /// <summary>
        /// Kept for the designer; undo is the box's own.
        /// </summary>
        public int MaxUndoRedoSteps { get; set; }

        private StringComparer Comparer
        {
            get { return caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase; }
        }

        /// <summary>
        /// Empties the box so that the hint shows again.
        /// </summary>
        public void ResetDefaultText()
        {
            // The reset is not the user's edit, so it raises no TextChanged.
            resetting = true;
            Text = "";
            resetting = false;
            UpdateHint();
        }

        /// <summary>
        /// The words to colour and to offer for completion, replacing those bound before.
        /// </summary>
        public void BindKeywords(IEnumerable<string> words)
        {
            keywordSet = new HashSet<string>(Comparer);
            keywords.Clear();
            if (words != null)
                foreach (string word in words)
                    if (!string.IsNullOrEmpty(word) && keywordSet.Add(word.Trim()))
                        keywords.Add(word.Trim());
            keywords.Sort(StringComparer.CurrentCultureIgnoreCase);
            Colorize();
        }

        /// <summary>
        /// Colours every bound keyword in the text, whole words only.
        /// </summary>
        public void Colorize()
        {
            if (colorizing || !IsHandleCreated)
                return;
            colorizing = true;
            int start = SelectionStart, length = SelectionLength;
            try
            {
                string text = Text;
                Select(0, text.Length);
                SelectionColor = ForeColor;
                StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                foreach (string keyword in keywords)
                {
                    for (int at = text.IndexOf(keyword, comparison); at >= 0; at = text.IndexOf(keyword, at + keyword.Length, comparison))
                    {
                        if (IsWholeWord(text, at, keyword.Length))
                        {
                            Select(at, keyword.Length);
                            SelectionColor = KeywordColor;
                        }
                    }
                }
            }
            finally
            {
                Select(start, length);
                SelectionColor = ForeColor;
                colorizing = false;
            }
        }

        private static bool IsWholeWord(string text, int start, int length)
        {
            bool before = start == 0 || !char.IsLetterOrDigit(text[start - 1]);
            bool after = start + length >= text.Length || !char.IsLetterOrDigit(text[start + length]);
            return before && after;
        }

        /// <summary>
        /// Opens the list of keywords under the caret.
        /// </summary>
        public void ShowAutoComplete()
        {
            Form form = FindForm();
            if (form == null || keywords.Count == 0)
                return;
            if (completion.Parent != form)
                form.Controls.Add(completion);
            FillCompletion();
            if (completion.Items.Count == 0)
            {
                HideAutoComplete();
                return;
            }
            Point caret = GetPositionFromCharIndex(SelectionStart);
            caret.Y += Font.Height + 2;
            completion.Font = Font;
            completion.Width = 180;
            completion.Height = completion.ItemHeight * Math.Min(8, completion.Items.Count) + 4;
            completion.Location = form.PointToClient(PointToScreen(caret));
            completion.Visible = true;
            completion.BringToFront();
        }

        public void HideAutoComplete()
        {
            completion.Visible = false;
        }

        private string CurrentWord(out int start)
        {
            string text = Text;
            start = Math.Min(SelectionStart, text.Length);
            while (start > 0 && char.IsLetterOrDigit(text[start - 1]))
                start--;
            return text.Substring(start, Math.Min(SelectionStart, text.Length) - start);
        }

        private void FillCompletion()
        {
            int start;
            string word = CurrentWord(out start);
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            completion.BeginUpdate();
            completion.Items.Clear();
            foreach (string keyword in keywords)
                if (!FilterAutoComplete || keyword.StartsWith(word, comparison))
                    completion.Items.Add(keyword);
            completion.EndUpdate();
            if (completion.Items.Count > 0)
                completion.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts the chosen keyword in place of the word at the caret.
        /// </summary>
        private void InsertCompletion()
        {
            string keyword = completion.SelectedItem as string;
            HideAutoComplete();
            if (keyword == null)
                return;
            int start;
            string word = CurrentWord(out start);
            Select(start, word.Length);
            SelectedText = keyword;
            Focus();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (completion.Visible && (keyData == Keys.Tab || keyData == Keys.Enter || keyData == Keys.Escape))
                return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (completion.Visible)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        completion.SelectedIndex = Math.Max(0, completion.SelectedIndex - 1);
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                    case Keys.Down:
                        completion.SelectedIndex = Math.Min(completion.Items.Count - 1, completion.SelectedIndex + 1);
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                    case Keys.Enter:
                    case Keys.Tab:
                        InsertCompletion();
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                    case Keys.Escape:
                        HideAutoComplete();
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (colorizing || resetting)
                return;
            UpdateHint();
            Colorize();
            if (completion.Visible)
                ShowAutoComplete();
            base.OnTextChanged(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Colorize();
        }

        /// <summary>
        /// Shows the hint while the box is empty, in a colour halfway from the text's to the
        /// background's.
        /// </summary>
        private void UpdateHint()
        {
            hint.BackColor = BackColor;
            hint.ForeColor = Color.FromArgb((ForeColor.R + BackColor.R) / 2, (ForeColor.G + BackColor.G) / 2, (ForeColor.B + BackColor.B) / 2);
            hint.Font = Font;
            hint.Visible = TextLength == 0 && !string.IsNullOrEmpty(hint.Text);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            UpdateHint();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                completion.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Focus questions about window handles.
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Whether the window of the handle, or one inside it, has the keyboard focus.
        /// </summary>
        public static bool HasFocus(IntPtr handle)
        {
            Control control = Control.FromHandle(handle);
            return control != null && control.ContainsFocus;
        }
    }
}
