/*
 * A WinForms user control that shows one Annotation in a syntax-highlighting text box and lets the
 * user edit it in place. Assigning Annotation loads its text into the box and calls Colorize. Each
 * later text change is written back into the annotation, and AnnotationUpdated is raised only when
 * the text really differs. Pressing Delete in an empty box raises AnnotationDeleted and sets a
 * flag that stops further write-backs. SelectIfHasAnnotation switches the control and the box
 * between two background colors by comparing annotation IDs.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;

#endregion

namespace Annotate.WinForms.Controls
{
	public class AnnotationDisplay : UserControl, IViewAnnotation
	{
		private readonly System.ComponentModel.IContainer components;
		private Color background = Color.LightGray;
		/// <summary>
		/// Applied to both the control and the text box when SelectIfHasAnnotation gets this
		/// annotation's ID.
		/// </summary>
		private Color backgroundIfSelected = Color.FromArgb(202, 216, 197);

		private Annotation annotation;
		private TextBoxCue cue;
		/// <summary>
		/// Set after the Delete key raises AnnotationDeleted and never cleared, so text changes
		/// after that leave the annotation untouched.
		/// </summary>
		private bool deleted;
		private bool editable;
		private Set<string> keywords;
		private EventHandler<TEventArgs<Annotation>> annotationUpdated;
		private EventHandler<TEventArgs<Annotation>> annotationDeleted;
		private AutoRichTextBoxResizer resizer;
	    private UrielGuy.SyntaxHighlightingTextBox.SyntaxHighlightingTextBox syntaxHighlightingTextBox1;

		public AnnotationDisplay(Annotation annotation, Control parent)
		{
			InitializeComponent();
			syntaxHighlightingTextBox1.DefaultText = Properties.Resources.MessagePutAnnotationTextHere;
			// The Annotation setter reads value.Text, so passing a null annotation throws here in
			// the constructor.
			Annotation = annotation;
			BackColor = Background;
			syntaxHighlightingTextBox1.BackColor = Background;
			resizer = new AutoRichTextBoxResizer(parent, syntaxHighlightingTextBox1);
			syntaxHighlightingTextBox1.FilterAutoComplete = true;

			cue = new TextBoxCue(Properties.Resources.MessagePutAnnotationTextHere, syntaxHighlightingTextBox1);
			// Forwards wheel events from the inner box to OnMouseWheel, so handlers on this
			// control also see scrolling over the text box.
			syntaxHighlightingTextBox1.MouseWheel += syntaxHighlightingTextBox1_MouseWheel;
		}

	    public Color Background
	    {
			get { return background; }
			set { background = value; }
	    }

		public Color BackgroundIfSelected
		{
			get { return backgroundIfSelected; }
			set { backgroundIfSelected = value; }
		}

		#region IViewAnnotation Members

		public Annotation Annotation
		{
			get { return annotation; }
			set
			{
				annotation = value;
				syntaxHighlightingTextBox1.UserText = value.Text;
				syntaxHighlightingTextBox1.Colorize();
			}
		}

		public IViewLayer LayerView { get; set; }

		public bool Editable
		{
			get { return editable; }
			set
			{
				editable = value;
				syntaxHighlightingTextBox1.ReadOnly = !value;
			}
		}

		public IEnumerable<string> Keywords
		{
			// Returns the Set built by the setter, and null until Keywords has been assigned.
			get { return keywords; }
			set
			{
				keywords = new Set<string>(value);
                syntaxHighlightingTextBox1.BindKeywords(keywords);
			}
		}

		public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated
		{
			// Handlers are kept in private delegate fields so that OnAnnotationUpdated and
			// OnAnnotationDeleted can invoke them directly.
			add { annotationUpdated = (EventHandler<TEventArgs<Annotation>>) Delegate.Combine(annotationUpdated, value); }
			remove { annotationUpdated = (EventHandler<TEventArgs<Annotation>>) Delegate.Remove(annotationUpdated, value); }
		}

		public event EventHandler<TEventArgs<Annotation>> AnnotationDeleted
		{
			add { annotationDeleted = (EventHandler<TEventArgs<Annotation>>) Delegate.Combine(annotationDeleted, value); }
			remove { annotationDeleted = (EventHandler<TEventArgs<Annotation>>) Delegate.Remove(annotationDeleted, value); }
		}

		private void syntaxHighlightingTextBox1_MouseWheel(object sender, MouseEventArgs e)
		{
			OnMouseWheel(e);
		}

		private void OnAnnotationUpdated()
		{
			// Copying the delegate to a local means a handler removed between the null check and
			// the call cannot cause a null invocation.
			var eh = annotationUpdated;
			if (eh != null)
			{
				eh(this, new TEventArgs<Annotation>(annotation));
			}
		}

		private void OnAnnotationDeleted()
		{
			var eh = annotationDeleted;
			if (eh != null)
			{
				eh(this, new TEventArgs<Annotation>(annotation));
			}
		}

		public void SelectIfHasAnnotation(string key)
		{
			// A null key returns at once and leaves the current colors as they are.
			if (key == null)
			{
				return;
			}
			// A matching ID highlights and focuses the control, and any other key restores the
			// normal background. For example, with IDs "a" and "b" on screen, key "a" highlights
			// the first and resets the second.
			if (key == annotation.ID)
			{
				BackColor = BackgroundIfSelected;
				syntaxHighlightingTextBox1.BackColor = BackgroundIfSelected;
				Focus();
			}
			else
			{
				BackColor = Background;
				syntaxHighlightingTextBox1.BackColor = Background;
			}
		}

		public bool HasAnnotation(Annotation annotation)
		{
			// Equality is by ID only, so two distinct Annotation objects with the same ID count as
			// a match. A null argument throws.
			return this.annotation.ID.Equals(annotation.ID);
		}

		#endregion

		private void AnnotationDisplay_UserTextChanged(object sender, EventArgs e)
		{
			if (deleted)
			{
				return;
			}
			// Comparing first keeps AnnotationUpdated from firing when the box reports a change
			// but the text is still the same as the annotation's.
			bool updated = annotation.Text != syntaxHighlightingTextBox1.UserText;
			if (updated)
			{
				annotation.Text = syntaxHighlightingTextBox1.UserText;
				OnAnnotationUpdated();
			}
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			// This checks the raw Text of the box, while the update handler compares UserText.
			if (syntaxHighlightingTextBox1.Text == "" && e.KeyCode == Keys.Delete)
			{
				// The event is raised before the flag is set, so handlers run while the control
				// still counts as not deleted.
				OnAnnotationDeleted();
				deleted = true;
			}
		}

		public void ShowAutoCompletion()
		{
			syntaxHighlightingTextBox1.ShowAutoComplete();
		}

		public void HideAutocompletion()
		{
			syntaxHighlightingTextBox1.HideAutoComplete();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// base.Dispose runs whether disposing is true or false, so the base cleanup always
			// happens.
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.syntaxHighlightingTextBox1 = new UrielGuy.SyntaxHighlightingTextBox.SyntaxHighlightingTextBox();
			this.SuspendLayout();
			// 
			// syntaxHighlightingTextBox1
			//
            this.syntaxHighlightingTextBox1.BackColor = System.Drawing.Color.Gray;
            this.syntaxHighlightingTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.syntaxHighlightingTextBox1.CaseSensitive = false;
            this.syntaxHighlightingTextBox1.DefaultText = null;
            this.syntaxHighlightingTextBox1.FilterAutoComplete = false;
            this.syntaxHighlightingTextBox1.Font = new System.Drawing.Font("Tahoma", 9F,
                                                                            System.Drawing.FontStyle.Bold,
                                                                            System.Drawing.GraphicsUnit.Point,
                                                                            ((byte) (0)));
            this.syntaxHighlightingTextBox1.ForeColor = System.Drawing.Color.Black;
            this.syntaxHighlightingTextBox1.Location = new System.Drawing.Point(0, 0);
            this.syntaxHighlightingTextBox1.MaxUndoRedoSteps = 50;
            this.syntaxHighlightingTextBox1.Name = "syntaxHighlightingTextBox1";
            this.syntaxHighlightingTextBox1.Size = new System.Drawing.Size(142, 38);
            this.syntaxHighlightingTextBox1.TabIndex = 0;
            this.syntaxHighlightingTextBox1.Text = "";
            this.syntaxHighlightingTextBox1.UserText = "";
            this.syntaxHighlightingTextBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.syntaxHighlightingTextBox1.TextChanged += new System.EventHandler(this.AnnotationDisplay_UserTextChanged);
			// 
			// AnnotationDisplay
			//
			 this.AutoSize = true;
			 this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			 this.Controls.Add(this.syntaxHighlightingTextBox1);
			 this.Name = "AnnotationDisplay";
			 this.Size = new System.Drawing.Size(145, 41);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
