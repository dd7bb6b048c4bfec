/*
 * A WinForms user control that shows the Note annotations of one view layer as a column of editor
 * controls under a header, and passes their focus, edit and creation events on to listeners.
 * Setting LayerView clears the column, builds one AnnotationDisplay per Note and keeps the header
 * in step with the layer's name. AddAnnotation, Remove and Clear keep the displays list and the
 * flow panel's controls in step. A display gaining focus becomes the selection, marks the matching
 * displays and raises SelectedIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Instrumentation;
using Annotate.Core.Util;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Controllers.AutoCompletion;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Search;

namespace Annotate.WinForms.Controls
{
    public class AnnotationList : UserControl, IAnnotationList
    {
        /// <summary>
        /// Display that last received focus; null after Clear and before any display has been
        /// entered.
        /// </summary>
        private AnnotationDisplay selectedItem;
        /// <summary>
        /// Holds every display added, so Clear can detach handlers and Editable and keyword updates
        /// can reach each one.
        /// </summary>
        private readonly List<AnnotationDisplay> displays = new List<AnnotationDisplay>();
        /// <summary>
        /// Kept so displays created later get the same setting.
        /// </summary>
        private bool editable;

        public AnnotationList()
        {
            InitializeComponent();

            // The indexer is a shared instance, so this handler is removed again in Dispose.
            FileIndexer.Instance.IndexUpdated += Instance_IndexUpdated;
        }

        public string HeaderText
        {
            get { return paneHeader1.Text; }
            set { paneHeader1.Text = value; }
        }

        #region IAnnotationList Members

        /// <summary>
        /// Suspends only the inner flow panel, which holds the displays, rather than the whole
        /// control.
        /// </summary>
        void IAnnotationList.SuspendLayout()
        {
            flowLayoutPanel1.SuspendLayout();
        }

        void IAnnotationList.ResumeLayout()
        {
            flowLayoutPanel1.ResumeLayout();
        }

        public Annotation SelectedValue
        {
            get
            {
                if (selectedItem != null)
                {
                    return selectedItem.Annotation;
                }

                return null;
            }
        }

        public event EventHandler SelectedIndexChanged;

        public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;

        /// <summary>
        /// Autocompletion is hidden before the displays are disposed, and handlers are detached so
        /// disposed displays no longer raise events into this list.
        /// </summary>
        public void Clear()
        {
            HideAutocompletion();
            foreach (var display in displays)
            {
                display.Enter -= display_Enter;
                display.MouseWheel -= display_MouseWheel;
                display.Dispose();
            }
            flowLayoutPanel1.Controls.Clear();
            displays.Clear();
            selectedItem = null;
        }

        private void OnSelectedIndexChanged()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            EventHandler selectedIndexChanged = SelectedIndexChanged;
            if (selectedIndexChanged != null)
            {
                selectedIndexChanged(this, new EventArgs());
            }
        }

        private IViewLayer layerView;

        public IViewLayer LayerView
        {
            get { return layerView; }
            set
            {
                // The list is rebuilt only for a different, non-null layer. Assigning the same
                // layer keeps the current displays. Assigning null keeps them too, but still
                // unsubscribes from the old layer's name event below.
                if (!ReferenceEquals(layerView, value) && value != null)
                {
                    Clear();
                    UpdateHeaderText(value);
                    value.LayerNameChanged += LayerNameChanged;
                    // Passes false so no autocompletion opens during bulk loading; annotations
                    // that are not Notes get no display.
                    value.ForeachAnnotation(a => AddAnnotation(a, false));
                }

                // Detaches from the previous layer only after the new one has been loaded.
                if (layerView != null && !ReferenceEquals(layerView, value))
                {
                    layerView.LayerNameChanged -= LayerNameChanged;
                }
                layerView = value;
            }
        }

        private void LayerNameChanged(object sender, EventArgs e)
        {
            UpdateHeaderText(layerView);
        }

        /// <summary>
        /// The layer name is shown only when the layer has one and the layers capability is
        /// available. For a layer named Draft the header reads Annotations ('Draft'); otherwise it
        /// shows the generic resource text.
        /// </summary>
        private void UpdateHeaderText(IViewLayer value)
        {
            var layerName = value != null ? value.LayerName : null;
            if (layerName != null)
            {
                if (Annotate.Core.Instrumentation.ApplicationCapabilities.LayersEnabled.Available)
                {
                    HeaderText = string.Format("Annotations ('{0}')", layerName);
                } else
                {
                    HeaderText = Resources.CommentsSlashAnnotations;
                }
            }
            else
            {
                HeaderText = Resources.CommentsSlashAnnotations;
            }
        }

        public bool Editable
        {
            get { return editable; }
            set
            {
                // The new value is stored and pushed to every existing display.
                editable = value;
                foreach (var annotationDisplay in displays)
                {
                    annotationDisplay.Editable = value;
                }
            }
        }

        public Picture Picture { get; set; }

        public IViewAnnotation AddAnnotation(Annotation ann)
        {
            return AddAnnotation(ann, false);
        }

        /// <summary>
        /// Only Note annotations get a display; for any other type nothing is added and null is
        /// returned, so callers must handle null. NewAnnotationView is raised once the display is
        /// in both the panel and the list. Autocompletion opens only after that, and only when
        /// keyworded and expert features are available.
        /// </summary>
        public IViewAnnotation AddAnnotation(Annotation ann, bool keyworded)
        {
            bool isNote = ann.Type == AnnotationType.Note;
            if (isNote)
            {
                var display = new AnnotationDisplay(ann, flowLayoutPanel1);
                // The control is named after the annotation's ID.
                display.Name = ann.ID;
                display.Enter += display_Enter;
                display.MouseWheel += display_MouseWheel;
                display.LayerView = LayerView;
                display.Editable = Editable;
                display.AnnotationUpdated += view_AnnotationUpdated;
                
                if (TrialController.Instance.ExpertFeaturesAvailable)
                {
                    display.Keywords = Keywords.Instance.GetKeywords(Picture);
                }

                flowLayoutPanel1.Controls.Add(display);
                displays.Add(display);

                OnNewAnnotationView(display);

                if (TrialController.Instance.ExpertFeaturesAvailable)
                {
                    if (keyworded)
                    {
                        display.ShowAutoCompletion();
                    }
                }

                return display;
            }

            return null;
        }

        private void display_MouseWheel(object sender, MouseEventArgs e)
        {
            // Forwards a wheel event from a display to this control's own wheel handling.
            this.OnMouseWheel(e);
        }

        /// <summary>
        /// Reloads the keywords for the current Picture into every display, but only when expert
        /// features are available.
        /// </summary>
        void Instance_IndexUpdated(object sender, EventArgs e)
        {
            if (!TrialController.Instance.ExpertFeaturesAvailable)
            {
                return;
            }
            foreach (var annotationDisplay in displays)
            {
                annotationDisplay.Keywords = Keywords.Instance.GetKeywords(Picture);
            }
        }

        public event EventHandler<TEventArgs<IViewAnnotation>> NewAnnotationView;

        void view_AnnotationUpdated(object sender, TEventArgs<Annotation> e)
        {
            OnAnnotationUpdated(e);
        }

        void OnAnnotationUpdated(TEventArgs<Annotation> args)
        {
            EventHandler<TEventArgs<Annotation>> eh = AnnotationUpdated;
            if (eh != null)
            {
                eh(this, args);
            }
        }

        private void OnNewAnnotationView(IViewAnnotation ann)
        {
            EventHandler<TEventArgs<IViewAnnotation>> nav = NewAnnotationView;
            if (nav != null)
            {
                nav(this, new TEventArgs<IViewAnnotation>(ann));
            }
        }

        /// <summary>
        /// Matching is by annotation ID, so annotation must not be null. Each display decides for
        /// itself whether it holds that ID.
        /// </summary>
        public void BeginUpdate(Annotation annotation)
        {
            foreach (var display in displays)
            {
                display.SelectIfHasAnnotation(annotation.ID);
            }
        }

        #endregion END IAnnotationList

        public void Remove(Annotation annotation)
        {

            AnnotationDisplay display = null;
            // Only the first display holding the annotation is removed; if none holds it, nothing
            // happens.
            foreach (var d in displays)
            {
                if (d.HasAnnotation(annotation))
                {
                    display = d;
                    break;
                }
            }

            if (display != null)
            {
                flowLayoutPanel1.Controls.Remove(display);
                // Under Mono the focus would stay on the removed note's text box, and no key (Ctrl+Z)
                // would reach the form any more.
                if (display.ContainsFocus)
                    Focus();
                display.Dispose();
                displays.Remove(display);
            }
        }

        private void display_Enter(object sender, EventArgs e)
        {
            // Entering the display that is already selected does nothing, so SelectedIndexChanged
            // fires only on an actual change. selectedItem is set before the event, so handlers
            // reading SelectedValue see the new annotation.
            if (!Object.ReferenceEquals(selectedItem, sender))
            {
                selectedItem = (AnnotationDisplay)sender;
                BeginUpdate(selectedItem.Annotation);
                OnSelectedIndexChanged();
            }
        }

        /// <summary>
        /// Hides the extra window that contains autocompletion suggestions.
        /// </summary>
        public void HideAutocompletion()
        {
            foreach (var annotationDisplay in displays)
            {
                annotationDisplay.HideAutocompletion();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Unsubscribing here stops the shared indexer from calling into this disposed control.
            FileIndexer.Instance.IndexUpdated -= Instance_IndexUpdated;
        }

        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel panelMain;
        private PaneHeader paneHeader1;

        /// <summary>
        /// The header is docked at the top and panelMain fills the rest with AutoScroll. The flow
        /// panel auto-sizes from its top dock, so it grows as displays are added and panelMain
        /// provides the scrolling.
        /// </summary>
        private void InitializeComponent()
        {
            flowLayoutPanel1 = new FlowLayoutPanel();
            panelMain = new Panel();
            paneHeader1 = new PaneHeader();
            panelMain.SuspendLayout();
            SuspendLayout();

            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Dock = DockStyle.Top;
            flowLayoutPanel1.Location = new Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(198, 0);
            flowLayoutPanel1.TabIndex = 3;

            panelMain.AutoScroll = true;
            panelMain.Controls.Add(flowLayoutPanel1);
            panelMain.Dock = DockStyle.Fill;
            panelMain.Location = new Point(0, 25);
            panelMain.Name = "panelMain";
            panelMain.Size = new Size(198, 222);
            panelMain.TabIndex = 0;

            paneHeader1.Dock = DockStyle.Top;
            paneHeader1.Location = new Point(0, 0);
            paneHeader1.Margin = new Padding(4);
            paneHeader1.Name = "paneHeader1";
            paneHeader1.Size = new Size(198, 25);
            paneHeader1.TabIndex = 1;

            AutoScaleDimensions = new SizeF(9f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.DarkGray;
            Controls.Add(panelMain);
            Controls.Add(paneHeader1);
            Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            Margin = new Padding(4);
            Name = "AnnotationList";
            Size = new Size(198, 247);
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            ResumeLayout(false);
        }
    }
}
