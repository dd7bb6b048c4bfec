/*
 * Builds and manages a small grid of on-canvas buttons for choosing text and line colours, line
 * width and optionally font size, all forwarding their clicks to an IColorController. Initialize
 * creates every button, places it by horizontal and vertical index, and links buttons to one
 * another through sibling relations. Each created button goes through RegisterButton, so Draw,
 * HighlightTest, Enabled and Dispose all act on the same set. Colors and any custom buttons must
 * be supplied before Initialize, because it reads them only once.
 */
using System.Drawing;
using System.Collections.Generic;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.ControlElements;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements
{
    public class ColorControl : System.IDisposable
    {
        /// <summary>
        /// One swatch button per entry is created in each colour row; replacing the array after
        /// Initialize changes no existing buttons.
        /// </summary>
        private Color[] colors = new[] {Color.Black,Color.White,Color.Yellow,Color.LimeGreen};

        private readonly Size size;
        private Func<Rectangle> parentRectangle;
        private IColorController controller;
        /// <summary>
        /// Only read inside Initialize, so assignments made after it have no effect on the buttons
        /// already built.
        /// </summary>
        public Color[] Colors { get { return colors; } set { colors = value; } }
        private List<ButtonSpecification> addonButtons = new List<ButtonSpecification>();

        public bool Enabled
        {
            get { return enabled; }
            // Only buttons already registered are updated; buttons created by a later Initialize
            // keep whatever ReactToEvents value they start with.
            set
            {
                enabled = value;
                foreach (var button in buttons)
                {
                    button.ReactToEvents = value;
                }
            }
        }

        private bool enabled = true;

        /// <summary>
        /// parentRectangle is stored, not evaluated, so every button asks for the current parent
        /// bounds each time it needs them.
        /// </summary>
        public ColorControl(Size size, Func<Rectangle> parentRectangle)
        {
            this.size = size;
            this.parentRectangle = parentRectangle;
        }

        /// <summary>
        /// Specifications are consumed during Initialize, where each one is placed only in the row
        /// whose VIndex matches its own.
        /// </summary>
        public void AddCustomButton(ButtonSpecification value)
        {
            addonButtons.Add(value);
        }

        /// <summary>
        /// Row 1 holds the optional font size buttons at indexes -1 and 0, the text colour button
        /// at 1, then the colour swatches and custom buttons; row 2 holds width increase and
        /// decrease at -1 and 0, the line colour button at 1, then its swatches and custom buttons.
        /// </summary>
        public void Initialize(IColorController controller, bool includeFontSize,string button1Text, string button2Text)
        {
            this.controller = controller;

            var btnWidthInc = CreateButton(Resources.WidthIncrease, -1, 2, controller.IncreaseWidth);
            var btnWidthDec = CreateButton(Resources.WidthDecrease, 0, 2, controller.DecreaseWidth);

            var btnText = CreateButton(button1Text, 1, 1, controller.ShowTextColorPicker);
            var btnControl = CreateButton(button2Text, 1, 2, controller.ShowLineColorPicker);

            // With the default four colours the counter ends at 5, so swatches sit at indexes 2 to
            // 5 and the first custom button in the row takes index 6.
            var indexCounter = 1;
            var colorsText = CreateColorButtons(btnText, c =>controller.SetTextColor(c), 1, ref indexCounter);

            var indexCounter2 = 1;
            var controlText = CreateColorButtons(btnControl, c => controller.SetLineColor(c), 2, ref indexCounter2);

            // Both rows start their custom buttons from indexCounter; the two counters hold the
            // same value because both rows receive the same number of swatches.
            var specificButtonsText = CreateCustomButtons(btnText, indexCounter, colorsText);
            var specificButtonsControl = CreateCustomButtons(btnControl, indexCounter, controlText);

            SiblingOperations.MakeAllSiblings(specificButtonsText);
            SiblingOperations.MakeAllSiblings(specificButtonsControl);

            if (includeFontSize)
            {
                var fontSizeInc = CreateButton(Resources.FontSizeIncrease, -1, 1, controller.IncreaseFontSize);
                var fontSizeDec = CreateButton(Resources.FontSizeDecrease, 0, 1, controller.DecreaseFontSize);
                fontSizeInc.AddSibling(fontSizeDec);
                fontSizeDec.AddSibling(fontSizeInc);

                fontSizeInc.AddSiblingReflective(btnText);
                fontSizeDec.AddSiblingReflective(btnText);
            }

            btnText.AddSiblingReflective(btnControl);
            btnWidthDec.AddSiblingReflective(btnWidthInc);
            btnControl.AddSiblingReflective(btnWidthInc);
            btnControl.AddSiblingReflective(btnWidthDec);
        }

        /// <summary>
        /// hIndex is passed by value here but by reference into CreateButtonFromSpec, so successive
        /// custom buttons in one row get consecutive indexes.
        /// </summary>
        private List<InteractiveImageButton> CreateCustomButtons(InteractiveImageButton parentButton, int hIndex, List<InteractiveImageButton> rowColors)
        {
            var res = new List<InteractiveImageButton>();

            foreach (var spec in addonButtons)
            {
                if (spec.VIndex == parentButton.VIndex)
                {
                    var custButton = CreateButtonFromSpec(parentButton, ref hIndex, rowColors, spec);
                    
                    res.Add(custButton);
                }
            }

            return res;
        }

        private InteractiveImageButton CreateButton(string text, int hIndex, int vIndex, Action clickHandler)
        {
            var btn = new TextButton(text, GetParentRectangle, size);
            return Initialize(btn, hIndex, vIndex, clickHandler);
        }

        private InteractiveImageButton CreateButton(Bitmap image, int hIndex, int vIndex, Action clickHandler)
        {
            var btn = new InteractiveImageButton(image, GetParentRectangle, size, InputMode.Flexible);
            return Initialize(btn, hIndex, vIndex, clickHandler);
        }

        /// <summary>
        /// Every indexed button, text or image, goes through this path, so it is positioned, wired
        /// to its handler and registered for drawing and disposal.
        /// </summary>
        private InteractiveImageButton Initialize(InteractiveImageButton btn, int hIndex, int vIndex, Action clickHandler)
        {
            btn.Offset = Offset.Indexed;
            btn.HIndex = hIndex;
            btn.VIndex = vIndex;


            btn.Click += (sender, args) => clickHandler();

            RegisterButton(btn);
            return btn;
        }


        /// <summary>
        /// Each swatch is linked to its row's label button in both directions with two AddSibling
        /// calls, and the swatches of the row are then linked to one another.
        /// </summary>
        private List<InteractiveImageButton> CreateColorButtons(InteractiveImageButton parentButton, System.Action<Color> setColor, int vIndex, ref int hIndex)
        {
            var res = new List<InteractiveImageButton>();
            foreach (var colorEs in colors)
            {
                // Copying the loop variable gives each click lambda its own colour instead of
                // sharing one captured variable.
                var col = colorEs;

                var btn = new ColorButton(col, GetParentRectangle, size);

                btn.Click += (sender, args) =>
                    {
                        setColor(col);
                        // Invalidate runs after the colour has been set so the redraw shows the
                        // new colour.
                        controller.Invalidate();
                    };

                parentButton.AddSibling(btn);
                btn.AddSibling(parentButton);

                btn.Offset = Offset.Indexed;
                btn.HIndex = ++hIndex;
                btn.VIndex = vIndex;

                RegisterButton(btn);
                res.Add(btn);
            }

            SiblingOperations.MakeAllSiblings(res);
            return res;
        }

        /// <summary>
        /// The custom button is linked to the row's label button and to each swatch passed in; its
        /// vertical index is left as the specification created it.
        /// </summary>
        private InteractiveImageButton CreateButtonFromSpec(InteractiveImageButton parentButton, ref int hIndex, List<InteractiveImageButton> siblings, ButtonSpecification spec)
        {
            var custButton = spec.CreateButton(GetParentRectangle, size);

            custButton.HIndex = ++hIndex;
            custButton.AddSiblingReflective(parentButton);
            SiblingOperations.MakeSiblings(custButton, siblings);

            RegisterButton(custButton);
            return custButton;
        }

        private Rectangle GetParentRectangle()
        {
            return parentRectangle();
        }

        /// <summary>
        /// Adds the button to both lists, so everything drawn or hit-tested is also disposed by
        /// Dispose.
        /// </summary>
        private void RegisterButton(ImageButtonBase button)
        {
            RegisterDisposable(button);
            buttons.Add(button);
        }
        private readonly List<System.IDisposable> disposables = new List<System.IDisposable>();
        private List<ImageButtonBase> buttons = new List<ImageButtonBase>();

        private void RegisterDisposable(System.IDisposable d)
        {
            disposables.Add(d);
        }

        public void Draw(Graphics g)
        {
            foreach (var imageButtonBase in buttons)
            {
                imageButtonBase.DrawSelf(g, ViewState.Default, true);
            }
        }

        public void Dispose()
        {
            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// Redraw is true if any button asks for it; continue is true only if every button allows
        /// it. With no buttons it yields continue true and redraw false.
        /// </summary>
        public HT HighlightTest(Point mouseLocation)
        {
            bool redraw = false;

            bool cont = true;
            foreach (var imageButtonBase in buttons)
            {
                var ht = imageButtonBase.HighlightTest(mouseLocation);
                redraw|=ht.Redraw;
                cont &= ht.Continue;
            }
            return new HT(cont,redraw);
        }
    }

    public class SiblingOperations
    {

        /// <summary>
        /// Each button is passed to AddSiblingReflective on every member of the collection, itself
        /// included, so n buttons make n squared calls and the sequence is enumerated once per
        /// button.
        /// </summary>
        public static void MakeAllSiblings(IEnumerable<InteractiveImageButton> res)
        {
            foreach (var but in res)
            {
                MakeSiblings(but, res);
            }
        }

        public static void MakeSiblings(InteractiveImageButton button, IEnumerable<InteractiveImageButton> siblings)
        {
            foreach (var sibling in siblings)
            {
                sibling.AddSiblingReflective(button);
            }
        }
    }

}
