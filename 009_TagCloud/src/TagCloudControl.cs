using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TagCloud
{
    public delegate void TagClickHandler(string text, double occurrence);

    /// <summary>
    /// Shows words sized by how often they occur: the size follows how many standard deviations a
    /// word's count lies from the mean count, within two either way. Clicking a word raises
    /// clickHandler with the word and its count.
    /// </summary>
    public class TagCloudControl : FlowLayoutPanel
    {
        private readonly List<double> occurrences = new List<double>();

        public event TagClickHandler clickHandler;

        public TagCloudControl()
        {
            AutoScroll = true;
            WrapContents = true;
        }

        public void ClearAllItems()
        {
            occurrences.Clear();
            while (Controls.Count > 0)
            {
                Controls[0].Dispose();
            }
        }

        public void AddItem(string text, int occurrence)
        {
            occurrences.Add(occurrence);
            var label = new LinkLabel { Text = text, AutoSize = true, Tag = (double)occurrence, LinkBehavior = LinkBehavior.HoverUnderline };
            label.LinkClicked += label_LinkClicked;
            Controls.Add(label);
            Rescale();
        }

        private void Rescale()
        {
            double mean;
            var deviation = Statistics.StandardDeviation(occurrences, out mean);
            SuspendLayout();
            foreach (Control label in Controls)
            {
                var weight = deviation == 0.0 ? 0.0 : ((double)label.Tag - mean) / deviation;
                weight = Math.Max(-2.0, Math.Min(2.0, weight));
                label.Font = new Font(Font.FontFamily, (float)(Font.Size * (1.5 + weight / 2.0)));
            }
            ResumeLayout();
        }

        private void label_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var label = (LinkLabel)sender;
            var handler = clickHandler;
            if (handler != null) handler(label.Text, (double)label.Tag);
        }
    }
}
