/*
 * A WinForms base control for tool boxes that turns clicks on its child Tool controls into either
 * a ToolSelected or a CommandInvoked event, depending on which enum the tool's Tag string names.
 * Subclasses call Register with their ToolTip after adding children. That hooks each Tool's
 * Selected event and copies its tooltip down to nested controls. Background painting can add a
 * dark vertical gradient and a bevel line along the bottom and right edges. SetUIMode shows or
 * hides the whole box per UI mode.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.WinForms.Controls.Tools;
using System.Runtime.CompilerServices;

namespace Annotate.WinForms.Controls
{
    public class ToolBoxBase : UserControl
    {
        private bool drawGradient;
        private bool drawBevelBorder = true;

        public ToolBoxBase()
        {
        }

        public event EventHandler<TEventArgs<ToolName>> ToolSelected;

        public event EventHandler<TEventArgs<Command>> CommandInvoked;

        /// <summary>
        /// Only direct children are scanned, so Tools nested inside other containers are not
        /// hooked. Calling this twice subscribes t_Selected twice, and each selection then raises
        /// its event twice.
        /// </summary>
        protected void Register(ToolTip tip)
        {
            foreach (Control c in this.Controls)
            {
                Tool t = c as Tool;
                if (t != null)
                {
                    t.Selected += new EventHandler(t_Selected);
                    string tipText = tip.GetToolTip(c);
                    if (!string.IsNullOrEmpty(tipText))
                    {
                        SetTooltipsToChildren(c, tipText, tip);
                    }
                }
            }
        }

        /// <summary>
        /// Recurses so that hovering over any descendant of a tool shows the tool's tip, not only
        /// its own uncovered surface.
        /// </summary>
        private void SetTooltipsToChildren(Control control, string tip, ToolTip toolTip)
        {
            foreach (Control child in control.Controls)
            {
                toolTip.SetToolTip(child, tip);
                SetTooltipsToChildren(child, tip, toolTip);
            }
        }

        private bool OnCommandSelected(Tool tool)
        {
            // The cast requires Tag to be a string, and the enum name match is case sensitive, so
            // a Tag of "pen" does not match a member named Pen.
            if (Enum.IsDefined(typeof(Command), (string)tool.Tag))
            {
                Command command = (Command)Enum.Parse(typeof(Command), (string)tool.Tag);
                // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it
                // between the check and the call.
                EventHandler<TEventArgs<Command>> handler = CommandInvoked;
                if (handler != null)
                    handler(this, new TEventArgs<Command>(command));

                return true;
            }

            return false;
        }

        private bool OnToolSelected(Tool tool)
        {
            if (Enum.IsDefined(typeof(ToolName), (string)tool.Tag))
            {
                ToolName command = (ToolName)Enum.Parse(typeof(ToolName), (string)tool.Tag);
                EventHandler<TEventArgs<ToolName>> handler = ToolSelected;
                if (handler != null)
                    handler(this, new TEventArgs<ToolName>(command));

                return true;
            }

            return false;
        }

        private void t_Selected(object sender, EventArgs e)
        {
            Tool t = (Tool)sender;

            // ToolName is tried first, so a Tag naming a member of both enums raises only
            // ToolSelected. A Tag naming neither raises nothing.
            if (!OnToolSelected(t))
            {
                OnCommandSelected(t);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (DrawGradient)
            {
                e.Graphics.Clear(Color.Black);

                Color top = Color.Black;
                Color bottom = Color.FromArgb(30, 30, 30);

                // The brush and fill use the clip rectangle, so the gradient spans only the area
                // being repainted.
                using (Brush b = new LinearGradientBrush(e.ClipRectangle, top, bottom, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(b, e.ClipRectangle);
                }
            }

            if (DrawBevelBorder)
            {
                using (Pen p = new Pen(Color.FromArgb(40, 40, 40), 2.5f))
                {
                    p.LineJoin = LineJoin.Bevel;
                    // Both lines are inset by the 2.5-pixel pen width to keep the stroke inside
                    // the control. For example, with Height 40 the bottom line is drawn at y 37.5.
                    e.Graphics.DrawLine(p, 0, Height - p.Width, Width - p.Width, Height - p.Width);
                    e.Graphics.DrawLine(p, Width - p.Width, 0, Width - p.Width, Height - p.Width);
                }
            }
        }

        protected bool DrawGradient
        {
            get { return drawGradient; }
            set { drawGradient = value; }
        }

        protected bool DrawBevelBorder
        {
            get { return drawBevelBorder; }
            set { drawBevelBorder = value; }
        }

        /// <summary>
        /// Any mode not listed here throws ArgumentOutOfRangeException, so adding a UIMode member
        /// requires a case here or in an override.
        /// </summary>
        public virtual void SetUIMode(UIMode value)
        {
            switch (value)
            {
                case UIMode.Browse:
                case UIMode.Annotate:
                case UIMode.Export:
                    Visible = true;
                    break;

                case UIMode.Preferences:
                case UIMode.Help:
                    Visible = false;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }

        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "ToolBoxBase";
            this.ResumeLayout(false);
        }
    }
}
