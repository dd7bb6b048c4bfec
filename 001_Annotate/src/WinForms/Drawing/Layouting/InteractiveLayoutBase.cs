/*
 * Builds, updates, draws and exports the overlay elements placed around a picture: crop, watermark
 * stamp, EXIF texts, author credentials, header metadata and annotation text/box pairs, all
 * positioned in relative coordinates. PerformLayout rebuilds the whole element list and sets
 * Enabled. After that, changes to options, font size, watermark or annotations either rebind the
 * texts below the picture or patch single elements. Each of these then recomputes margins in the
 * shared RenderOptions and raises Redraw, which is throttled to at most one event per interval.
 * Subclasses supply margin preparation and the placement of annotation texts.
 */
namespace Annotate.WinForms.Drawing.Layouting
{
    using Annotate.WinForms.Controls;
    using Annotate.WinForms.Controls.Util;
    using Core;
    using Core.Domain;
    using Core.Export;
    using Core.Util;
    using Export.Rendering.Layout.Interactive;
    using Export.Rendering.Layout.Interactive.Elements;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Threading;
    using DrawingEx;

    /// <summary>
    /// The constructor subscribes to option events and to static Watermark events. Dispose removes
    /// the Watermark handlers and stops the redraw timer.
    /// </summary>
    public abstract class InteractiveLayoutBase : IDisposable, ILayout
    {
        /// <summary>
        /// List order is both draw order and hit-test order. Draw paints later elements over
        /// earlier ones, and HighlightTest asks earlier elements first.
        /// </summary>
        private List<LayoutElement> elements = new List<LayoutElement>(); //layout
        private float fontSize = 10f;
        private readonly FontFamily fontFamily = new FontFamily("Tahoma");
        /// <summary>
        /// FontSize is divided by this value to get fontScale. For example, FontSize 150 gives a
        /// scale of 1.5, which is pushed to every text element.
        /// </summary>
        private float baseFontSize = 100;
        private double fontScale = 1;
        protected RenderOptions options;
        protected IAnnotationCoordinateTransform transform;
        /// <summary>
        /// Static and created lazily from the shared 1x1 bitmap, so every instance measures text
        /// with the same context. It is never drawn on visibly.
        /// </summary>
        private static Graphics tempGraphics = null;
        private ExifWrapper exif;
        private Layer layer;
        private Font normalFont;
        private Font biggerFont;
        private bool enabled = false;
        /// <summary>
        /// Time the last Redraw event was raised, used by InvokeRedraw's throttle.
        /// </summary>
        private DateTime lastRedraw = DateTime.MinValue;
        /// <summary>
        /// Set by UpdateAnnotation and consumed by the timer tick, which defers annotation-update
        /// redraws to the timer.
        /// </summary>
        private volatile bool redraw = false;
        private ColorPickerBase automaticColorPicker;
        protected IInvalidate invalidate;
        /// <summary>
        /// Minimum number of milliseconds between two raised Redraw events.
        /// </summary>
        private int interval = 50;
        private bool fillBox = true;
        private bool drawBoxBorders = true;
        private bool enableColorControls = true;
        public event EventHandler<TEventArgs<Annotation>> AnnotationSelected;
        /// <summary>
        /// The fonts are fixed at 20 px for normal text and 30 px for bigger text. Text elements
        /// then scale them through fontScale. The contrast colour picker is built from the picture
        /// delegate and later chooses annotation text colours.
        /// </summary>
        protected InteractiveLayoutBase(RenderOptions options, IAnnotationCoordinateTransform transform, IInvalidate invalidate, Core.Util.Func<Bitmap> image)
        {
            this.transform = transform;
            this.invalidate = invalidate;
            this.options = options;
            this.options.IncludeUserCredentialsChanged += options_IncludeUserCredentialsChanged;
            this.options.RenderExifChanged += options_RenderExifChanged;

            normalFont = new Font(fontFamily, 20, GraphicsUnit.Pixel);
            biggerFont = new Font(fontFamily, 30, GraphicsUnit.Pixel);
            automaticColorPicker = ColorPicker.GetColorPicker(image);
            Watermark.StampChanged += Watermark_StampChanged;
            Watermark.StampRatioChanged += Watermark_StampChanged;
        }

        /// <summary>
        /// The stamp element is replaced even when the layout is disabled, but a full relayout runs
        /// only when Enabled is true.
        /// </summary>
        void Watermark_StampChanged(object sender, EventArgs e)
        {
            ResetStamp();
            if (enabled)
            {
                PerformLayout();
            }
        }

        /// <summary>
        /// Removes and disposes any existing Stamp, then appends a new one only if the watermark
        /// has an image. Because it is appended last, it is drawn over the earlier elements.
        /// </summary>
        private void ResetStamp()
        {
            RemoveByType(typeof(Stamp));
            var image = Watermark.GetStamp();
            if (image != null)
            {
                var stamp = CreateStamp(image);
                AddElement(stamp);
            }
        }

        private void OnAnnotationSelected(Annotation a)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list.
            var h = AnnotationSelected;
            if (h != null)
                h(this, new TEventArgs<Annotation>(a));
        }

        void options_RenderExifChanged(object sender, EventArgs e)
        {
            if (Enabled) RedrawLayout();
        }

        void options_IncludeUserCredentialsChanged(object sender, EventArgs e)
        {
            if (Enabled) RedrawLayout();
        }

        /// <summary>
        /// NormalBold shares the normal font object, and any other value throws.
        /// </summary>
        private Font GetFont(FontType fontType)
        {
            switch (fontType)
            {
                case FontType.Normal:
                case FontType.NormalBold:
                    return normalFont;
                case FontType.Bigger:
                    return biggerFont;
                default:
                    throw new ArgumentOutOfRangeException("fontType");
            }
        }

        /// <summary>
        /// Called first in every RecomputeMargins, before the options measure element margin
        /// requirements.
        /// </summary>
        protected abstract void OnRecomputeMargins(RenderOptions renderOptions);

        /// <summary>
        /// This layouts the annotation text. Originally, elements are aligned in left - right manner. This one rewrites the origin alignment
        /// </summary>
        /// <param name="annotation"></param>
        /// <returns></returns>
        protected abstract DefaultLocation LayoutAnnotationText(Annotation annotation, double yCoordinate);
        /// <summary>
        /// Setting this does not rebind anything; the next RedrawLayout or PerformLayout reads it
        /// in BindExif.
        /// </summary>
        public ExifWrapper Exif
        {
            get { return exif; }
            set { exif = value; }
        }

        public Layer Layer { get => layer; set => layer = value; }

        /// <summary>
        /// The setter rescales every existing text element immediately. Elements added later get
        /// the same scale through AddElement.
        /// </summary>
        public float FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
                fontScale = value / baseFontSize;
                foreach (var e in elements)
                {
                    var textBase = e as ITextBase;
                    if (textBase != null)
                        textBase.FontScale = fontScale;
                }
                if (Enabled)
                    RedrawLayout();
            }
        }

        /// <summary>
        /// Measurement-only graphics used when sizing text elements in their base font.
        /// </summary>
        private Graphics Graphics
        {
            get
            {
                if (tempGraphics == null)
                    tempGraphics = Graphics.FromImage(bmp);
                return tempGraphics;
            }
        }

        /// <summary>
        /// The bitmap to draw on.
        /// </summary>
        private static readonly Image bmp = new Bitmap(1, 1);

        /// <summary>
        /// Lower texts are rebound first so their new sizes exist before annotation boxes realign
        /// to their default locations. Margins are recomputed last because they depend on the final
        /// element positions. The annotation elements themselves are not recreated here.
        /// </summary>
        private void RedrawLayout()
        {
            if (Enabled)
            {
                BindLowerElements();
                RelocateAnnotationBoxes();
                invalidate.Invalidate();
                RecomputeMargins(transform);
                InvokeRedraw();
            }
        }

        /// <summary>
        /// Throttle: if fewer than interval ms have passed since the last raised event, the call
        /// returns without raising. With interval 50, calls at 0 ms and 30 ms raise only once.
        /// lastRedraw is stamped after the handlers return.
        /// </summary>
        void InvokeRedraw()
        {
            if (!Enabled) return;
            var now = DateTime.Now;
            double milliseconds = now.Subtract(lastRedraw).TotalMilliseconds;

            Trace.WriteLine(milliseconds);
            if (milliseconds < interval) return;

            var h = Redraw;
            if (h != null) h(this, EventArgs.Empty);
            lastRedraw = DateTime.Now;
        }

        /// <summary>
        /// Requires layer to be set. Enabled is turned on first because the later InvokeRedraw
        /// returns early when disabled. The add order of crop, stamp, lower texts and then
        /// annotations fixes draw order. The lower-text Y returned by BindLowerElements is passed
        /// to annotation placement. A null stamp is ignored by AddElement.
        /// </summary>
        public void PerformLayout()
        {
            Enabled = true;
            Clear();
            var crop = layer.GetCrop();
            var stamp = CreateStamp(Watermark.GetStamp());
            AddElement(new Crop(crop));
            AddElement(stamp);

            var lowerYCoordinate = BindLowerElements();
            CreateAnnotations(layer.Annotations, lowerYCoordinate);
            RecomputeMargins(transform);
            InvokeRedraw();
        }
        //this switches to redraw layout for Autoredraw
        public bool Enabled { get => enabled; set => enabled = value; }

        /// <summary>
        /// Existing boxes are updated only while Enabled. Boxes created later take the value
        /// through AdjustAnnotationBox.
        /// </summary>
        public bool FillBox
        {
            get
            {
                return fillBox;
            }
            set
            {
                fillBox = value;
                if (Enabled)
                {
                    foreach (var e in elements)
                    {
                        var res = e as InteractiveAnnotation;
                        if (res != null)
                            res.Box.Fill = value;
                    }
                    InvokeRedraw();
                }
            }
        }
        /// <summary>
        /// Existing boxes are updated regardless of Enabled. The following InvokeRedraw does
        /// nothing when the layout is disabled.
        /// </summary>
        public bool DrawBoxBorders
        {
            get
            {
                return drawBoxBorders;
            }
            set
            {
                drawBoxBorders = value;
                foreach (var e in elements)
                {
                    var res = e as InteractiveAnnotation;
                    if (res != null)
                        res.Box.DrawBorder = value;
                }
                InvokeRedraw();
            }
        }

        /// <summary>
        /// Only toggles the colour-picker controls on existing annotations and raises no redraw.
        /// New annotations read the value in CreateAnnotationRepresentation.
        /// </summary>
        public bool EnableColorControls
        {
            get { return enableColorControls; }
            set
            {
                enableColorControls = value;
                foreach (var e in elements)
                {
                    var res = e as InteractiveAnnotation;
                    if (res != null)
                        res.ControlsEnabled = value;
                }
            }
        }
        public event EventHandler Redraw;

        /// <summary>
        /// Each element that has a default location snaps back to it under the current transform.
        /// </summary>
        private void RelocateAnnotationBoxes()
        {

            foreach (var element in elements)
            {
                var d = element as IDefaultLocation;
                if (d != null)
                {
                    d.AlignDefaultLocation(transform);
                }
            }
        }
        private double BindLowerElements()
        {
            double freeRelativeY = 1.0;
            double freeRelativeYLeft = 1.0;
            BindExif(ref freeRelativeY, ref freeRelativeYLeft);
            BindUserCredentials(ref freeRelativeY, freeRelativeYLeft);
            BindMetadata(ref freeRelativeY);

            return freeRelativeY;
        }

        /// <summary>
        /// The header text goes at the current main cursor, and the cursor then advances by its
        /// height plus padding. An old MetadataText is replaced only when a new one is created.
        /// </summary>
        private void BindMetadata(ref double freeRelativeY)
        {
            var metadata = CreateMetadata(freeRelativeY);
            if (metadata != null)
            {
                double shift = options.GetRelativeYPadding(transform);
                freeRelativeY += metadata.GetRenderedRectangleRelative(transform).RelativeHeight + shift;
                RemoveByType(typeof(MetadataText));
                AddElement(metadata);
            }
        }

        /// <summary>
        /// Credentials are placed at the left cursor. The main cursor grows by their height only
        /// while it is still below 1 + height. For example, with no EXIF the cursor goes from 1.0
        /// to 1.03 for a height of 0.03.
        /// </summary>
        private void BindUserCredentials(ref double freeRelativeY, double freeLeftY)
        {
            if (options.IncludeUserCredentials)
            {
                var userCredentials = CreateCredentials(layer, freeLeftY);
                if (userCredentials != null)
                {
                    double relativeHeight = userCredentials.GetRenderedRectangleRelative(transform).RelativeHeight;
                    if (freeRelativeY < 1 + relativeHeight)
                        freeRelativeY += relativeHeight;

                    RemoveUserCredentials();
                    AddElement(userCredentials);
                }
            }
            else RemoveUserCredentials();
        }

        private void RemoveUserCredentials()
        {
            RemoveByType(typeof(UserCredentials));
        }

        private void BindExif(ref double freeRelativeY, ref double freeLeftY)
        {
            if (options.RenderExif)
            {
                if (exif != null)
                {
                    RemoveExif();
                    double shift = options.GetRelativeYPadding(transform);
                    var cameraModel = CreateCameraModel(exif);
                    AddElement(cameraModel);
                    freeRelativeY += cameraModel.GetRenderedRectangleRelative(transform).RelativeHeight;

                    var exifControl = CreateExif(exif, freeRelativeY);
                    AddElement(exifControl);
                    freeRelativeY += exifControl.GetRenderedRectangleRelative(transform).RelativeHeight + shift;

                    var copyrightInfo = CreateCopyrightInfo(exif, freeRelativeY);
                    if (copyrightInfo != null)
                    {
                        AddElement(copyrightInfo);
                        freeLeftY += copyrightInfo.GetRenderedRectangleRelative(transform).RelativeHeight + shift;
                    }
                    invalidate.Invalidate();
                }
            }
            else RemoveExif();
        }

        /// <summary>
        /// Null is ignored. Text elements receive the current fontScale so they match a FontSize
        /// set earlier.
        /// </summary>
        private void AddElement(LayoutElement e)
        {
            if (e == null) return;
            elements.Add(e);
            var textBase = e as ITextBase;
            if (textBase != null)
                textBase.FontScale = fontScale;
        }

        private void RemoveExif()
        {
            RemoveByType(typeof(ShortExif));
            RemoveByType(typeof(CameraModel));
            RemoveByType(typeof(CopyrightInfo));
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses are not removed. Matches are collected
        /// with FindAll before removal so the list is not changed while it is being enumerated, and
        /// each removed element is disposed.
        /// </summary>
        void RemoveByType(Type type)
        {
            List<LayoutElement> removable = elements.FindAll((element) => element.GetType() == type);
            foreach (var r in removable)
            {
                elements.Remove(r);
                r.Dispose();
            }
        }

        /// <summary>
        /// Reads the layer's header annotation. The element is sized by measuring in base font and
        /// placed at the left edge (X 0) at the given Y. Empty or null header text yields null.
        /// </summary>
        MetadataText CreateMetadata(double freeRelativeY)
        {
            var annotation = layer.GetAnnotationByType(AnnotationType.Header);
            string text = annotation.Text;
            if (!string.IsNullOrEmpty(text))
            {
                MetadataText metadata = new MetadataText(text, invalidate, transform, GetFont(FontType.Normal), HandleMoving, HandleMoved, options);
                var relative = metadata.GetRelativeTextSizeInBaseFont(Graphics, transform);
                relative.RelativeX = 0;
                relative.RelativeY = freeRelativeY;
                metadata.Coordinate = relative;
                return metadata;
            }
            return null;
        }

        /// <summary>
        /// Only annotations of type Annotation get an element, and each receives the same lower Y
        /// for placement by the subclass.
        /// </summary>
        private void CreateAnnotations(List<Annotation> annotations, double y)
        {
            var renderables = annotations.FindAll(a => a.Type == AnnotationType.Annotation);
            foreach (var annotation in renderables)
            {
                var annotationRepresentation = CreateAnnotationRepresentation(annotation, y);
                AddElement(annotationRepresentation);
            }
        }

        /// <summary>
        /// this produces relative rect
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        private UserCredentials CreateCredentials(Layer layer, double yCoordinate)
        {
            // Returns null when there is no author or no real name, and then BindUserCredentials
            // adds nothing. Otherwise the text is measured and placed at X 0 and the given Y.
            if (layer.Author != null &&
                layer.Author.RealName != null)
            {
                string text = layer.Author.RealName;
                UserCredentials credentials = new UserCredentials(text, GetFont(FontType.Normal));
                var relative = credentials.GetRelativeTextSizeInBaseFont(Graphics, transform);
                relative.RelativeX = 0;
                relative.RelativeY = yCoordinate;
                credentials.Coordinate = relative;

                return credentials;
            }
            return null;
        }

        private Point GetInitialExifLocation(Size size)
        {
            int x = options.LeftMargin + options.ExportSize.Width - size.Width;
            int y = 00;
            return new Point(x, y);
        }
        /// <summary>
        /// Only Y is set here. AlignDefaultLocation then settles the final position using the
        /// measured size.
        /// </summary>
        private ShortExif CreateExif(ExifWrapper wrapper, double yCoordinate)
        {
            string text = wrapper.ShortExifText;
            ShortExif exif = new ShortExif(text, GetFont(FontType.Normal));
            var rect = exif.GetRelativeTextSizeInBaseFont(Graphics, transform);
            rect.RelativeY = yCoordinate;
            exif.Coordinate = rect;
            exif.AlignDefaultLocation(transform);
            return exif;
        }

        /// <summary>
        /// Uses the bigger font and is anchored at Y 1, directly under the picture, before aligning
        /// to its default location.
        /// </summary>
        private CameraModel CreateCameraModel(ExifWrapper wrapper)
        {
            string text = wrapper.CameraModel;

            var cameraModel = new CameraModel(text, GetFont(FontType.Bigger));
            var relative = cameraModel.GetRelativeTextSizeInBaseFont(Graphics, transform);
            relative.RelativeY = 1;
            cameraModel.Coordinate = relative;
            cameraModel.AlignDefaultLocation(transform);
            return cameraModel;
        }

        private CopyrightInfo CreateCopyrightInfo(ExifWrapper wrapper, double yCoordinate)
        {
            string text = wrapper.CopyrightText;
            if (text != null)
            {
                var copyrightInfo = new CopyrightInfo(text, GetFont(FontType.Normal));
                var relative = copyrightInfo.GetRelativeTextSizeInBaseFont(Graphics, transform);
                relative.RelativeY = 1;
                relative.RelativeX = 0;
                copyrightInfo.Coordinate = relative;
                return copyrightInfo;
            }
            return null;
        }

        /// <summary>
        /// The size ratio passed to the stamp is the inverse of the watermark ratio, so a ratio of
        /// 4 gives 0.25. Only the moving callback is wired, so dragging a stamp triggers a redraw
        /// only when margins change.
        /// </summary>
        private Stamp CreateStamp(Image image)
        {
            double ratio = 1d / Watermark.GetStampRatio();
            if (image != null)
            {
                var stamp = new Stamp(image, ratio, transform, invalidate, HandleMoving);
                return stamp;
            }
            return null;
        }

        /// <summary>
        /// The order matters: the text needs its Coordinate from CreateAnnotationText before
        /// AdjustAnnotationText samples the picture colour at that spot. Each pick handler captures
        /// res, so it edits only that annotation.
        /// </summary>
        InteractiveAnnotation CreateAnnotationRepresentation(Annotation annotation, double lowerYCoordinate)
        {
            string text = GetAnnotationText(annotation);
            var location = LayoutAnnotationText(annotation, lowerYCoordinate);
            var aText = CreateAnnotationText(text, location, annotation);
            var aBox = CreateAnnotationBox(annotation);
            AdjustAnnotationText(aText);
            AdjustAnnotationBox(aBox);
            var res = CreateInteractiveAnnotation(aText, aBox);
            res.ControlsEnabled = EnableColorControls;

            res.PickLineColor += (sender, e) => PickColor(() => res.LineColor, c => res.LineColor = c);
            res.PickTextColor += (sender, e) => PickColor(() => res.Text.TextColor, c => res.Text.TextColor = c);
            res.PickFillColor += (sender, e) => PickColor(() => res.Box.FillColor, c => res.Box.FillColor = c);
            res.PickBorderColor += (sender, e) => PickColor(() => res.Box.BorderColor, c => res.Box.BorderColor = c);
            return res;
        }

        /// <summary>
        /// Opens a modal dialog seeded with the current colour. The new colour is applied and the
        /// view invalidated only on OK, and the dialog is disposed afterwards.
        /// </summary>
        private void PickColor(Core.Util.Func<Color> getColor, Action<Color> setColor)
        {
            using (var pick = new ColorDialogEx())
            {
                pick.Color = getColor();
                if (pick.ShowDialog() == DialogResult.OK)
                {
                    setColor(pick.Color);
                    invalidate.Invalidate();
                }
            }
        }


        protected virtual InteractiveAnnotation CreateInteractiveAnnotation(AnnotationText aText, AnnotationBox aBox)
        {
            return new InteractiveAnnotation(aBox, aText);
        }

        protected virtual AnnotationBox CreateAnnotationBox(Annotation annotation)
        {
            return new AnnotationBox(annotation, invalidate, transform);
        }

        /// <summary>
        /// By default new boxes copy the current layout-wide border and fill flags.
        /// </summary>
        protected virtual void AdjustAnnotationBox(AnnotationBox box)
        {
            box.DrawBorder = DrawBoxBorders;
            box.Fill = FillBox;
        }

        /// <summary>
        /// The coordinate starts as the measured size in base font and is then moved to the default
        /// location chosen by the subclass. Both the moving and the moved callbacks are wired.
        /// </summary>
        AnnotationText CreateAnnotationText(string text, DefaultLocation dl, Annotation annotation)
        {
            Font font = GetFont(FontType.Normal);
            AnnotationText aText = new AnnotationText(text, invalidate, transform, font, HandleMoving, HandleMoved, options, dl, annotation);
            var relative = aText.GetRelativeTextSizeInBaseFont(Graphics, transform);
            aText.Coordinate = relative;
            aText.AlignDefaultLocation(transform);
            return aText;
        }

        /// <summary>
        /// While an element is being dragged, a redraw is raised only when the margins actually
        /// changed.
        /// </summary>
        private void HandleMoving(IHaveMarginRequirements sender)
        {
            bool forceRedraw = false;
            HandleMoved(forceRedraw);
        }
        /// <summary>
        /// On drop, a redraw is always requested. If an annotation text with an annotation was
        /// dropped, AnnotationSelected is raised for it.
        /// </summary>
        private void HandleMoved(IHaveMarginRequirements sender)
        {
            HandleMoved(true);
            var annotation = sender as AnnotationText;
            if (annotation != null)
            {
                var a = annotation.Annotation;
                if (a != null)
                    OnAnnotationSelected(a);
            }
        }

        /// <summary>
        /// Even a forced redraw still passes through InvokeRedraw's throttle.
        /// </summary>
        private void HandleMoved(bool forceRedraw)
        {
            var update = RecomputeMargins(transform);
            if (forceRedraw || update)
            {
                InvokeRedraw();
            }
        }

        /// <summary>
        /// Snapshots the option mementos before and after recomputing from elements with margin
        /// requirements, and returns true only if they differ. The parameter transform shadows the
        /// field, which lets Render use the export transform.
        /// </summary>
        public bool RecomputeMargins(IAnnotationCoordinateTransform transform)
        {
            OnRecomputeMargins(options);
            var elements = GetElementsWithMarginRequirements();
            var old = options.GetMemento();
            options.Recompute(elements, transform);
            var current = options.GetMemento();
            bool update = !old.Equals(current);
            return update;
        }

        private List<IHaveMarginRequirements> GetElementsWithMarginRequirements()
        {
            return elements.FindAll(element => element is IHaveMarginRequirements).ConvertAll(element => (IHaveMarginRequirements)element);
        }

        /// <summary>
        /// Null or empty text becomes a single space, and other text gets a trailing space; for
        /// example, "Door" becomes "Door ".
        /// </summary>
        private string GetAnnotationText(Annotation annotation)
        {
            string text;
            if (string.IsNullOrEmpty(annotation.Text)) text = " ";
            else text = annotation.Text + " ";
            return text;
        }

        #region RENDERING

        protected virtual void AdjustAnnotationText(AnnotationText text)
        {
            AutoAdjustColor(text);
        }

        /// <summary>
        /// Chooses a colour that contrasts with the picture under the text's current coordinate.
        /// </summary>
        private void AutoAdjustColor(AnnotationText text)
        {
            text.TextColor = automaticColorPicker.GetContrastColor(text.Coordinate);
        }

        /// <summary>
        /// Hides controls while rendering and then restores them. Margins are recomputed against
        /// the export transform, which updates the shared options. The output bitmap is the export
        /// size plus margins; the bordered picture is drawn first and the elements over it.
        /// </summary>
        public Bitmap Render(Image image)
        {
            options.DrawControls = false;
            var transform = GetExportTransform();
            RecomputeMargins(transform);
            var size = GetExportSize();
            var viewTransform = new ViewTransform(size);
            var viewport = new Viewport(options, viewTransform, () => Size.Empty);
            Bitmap bitmap = viewport.DrawWithBorder(image);
            using (var g = Graphics.FromImage(bitmap))
                Draw(g, transform);
            options.DrawControls = true;
            return bitmap;
        }

        /// <summary>
        /// The lambdas read options on every call, so later margin or size changes are reflected.
        /// </summary>
        private IAnnotationCoordinateTransform GetExportTransform()
        {
            return new AnnotationTransform(() => options.ExportSize, () => new Point(options.LeftMargin, options.TopMargin));
        }

        /// <summary>
        /// Export size plus total margins; for example, 800x600 with margins 40 and 100 gives
        /// 840x700.
        /// </summary>
        Size GetExportSize()
        {
            var s = options.ExportSize;
            return new Size(s.Width + options.HorizontalMargin, options.ExportSize.Height + options.VerticalMargin);
        }

        /// <summary>
        /// Each element converts itself to an annotation in export coordinates, and null results
        /// are skipped. Credentials are included only when the option is set.
        /// </summary>
        public Metadata GetMetadata()
        {
            IAnnotationCoordinateTransform transform = GetExportTransform();
            Size size = GetExportSize();
            var layer = new Layer { Name = "ExportLayer" };
            foreach (var element in elements)
            {
                var annotation = element.CreateAnnotation(transform, size);
                if (annotation != null)
                    layer.Add(annotation);
            }

            var metadata = new Metadata();
            metadata.BindParent(null);
            metadata.Version = "1.1";
            metadata.PictureData = new PictureData("", () => transform.GetSize(Annotation.FullCrop));
            Credentials userCredentials = null;
            if (options.IncludeUserCredentials)
                userCredentials = UserIdentity.Current.Credentials;
            metadata.ExportInfo = new ExportInfo(options.LoadedFileName, DateTime.Now, AssemblyUtil.GetAssemblyVersion(), userCredentials);
            metadata.AddLayer(layer);
            return metadata;
        }

        /// <summary>
        /// Elements are drawn in list order with high-quality smoothing, interpolation and
        /// antialiased text.
        /// </summary>
        public void Draw(Graphics g, IAnnotationCoordinateTransform transform)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            foreach (var element in elements)
            {
                element.Draw(g, transform, options);
            }
            Thread.Sleep(0);
        }

        /// <summary>
        /// Each element is cleared and disposed before the list is emptied.
        /// </summary>
        public void Clear()
        {
            foreach (var element in elements)
            {
                element.Clear();
                element.Dispose();
            }
            elements.Clear();
        }

        /// <summary>
        /// Stops at the first element that says not to continue, so earlier elements win. The view
        /// is invalidated if any tested element asked for a redraw.
        /// </summary>
        public void HighlightTest(Point mouseLocation)
        {
            //Wait for all of highlights or !:
            //-highlight wants not to redraw
            //-highlight wants not to test lower elements
            bool redraw = false;
            bool doNextHighlightTest = true;
            foreach (var element in elements)
            {
                var state = element.HighlightTest(mouseLocation);
                redraw |= state.Redraw;
                if (!state.Continue) break;
                doNextHighlightTest &= state.Continue;
            }
            if (redraw) invalidate.Invalidate();
        }

        #endregion

        public void Dispose()
        {
            Watermark.StampChanged -= Watermark_StampChanged;
            Watermark.StampRatioChanged -= Watermark_StampChanged;
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
            }
        }

        /// <summary>
        /// Created lazily by UpdateAnnotation.
        /// </summary>
        System.Windows.Forms.Timer timer;

        /// <summary>
        /// Starts a 100 ms WinForms timer only once; its ticks run on the UI message loop.
        /// </summary>
        private void SetupTimer()
        {
            if (timer == null)
            {
                timer = new System.Windows.Forms.Timer();
                timer.Interval = 100;
                timer.Tick += timer_Tick;
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// Raises a pending redraw. The flag is cleared in finally whether InvokeRedraw raised,
        /// skipped or threw.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (redraw)
                try
                {
                    InvokeRedraw();
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    redraw = false;
                }
        }

        /// <summary>
        /// Updating an annotation should invalidate its representation.
        /// </summary>
        /// <param name="annotation"></param>
        public void UpdateAnnotation(Annotation annotation)
        {
            // Finds the first annotation element holding this annotation, updates it, and
            // remeasures its text width and height without changing its position.
            var a = (InteractiveAnnotation)elements.Find(e => e is InteractiveAnnotation && ((InteractiveAnnotation)e).ContainsAnnotation(annotation));
            if (a != null)
            {
                a.Update(annotation);
                var text = a.Text;
                var textSize = text.GetRelativeTextSizeInBaseFont(Graphics, transform);
                var relative = text.Coordinate;
                relative.RelativeHeight = textSize.RelativeHeight;
                relative.RelativeWidth = textSize.RelativeWidth;
            }
            // The redraw is deferred to the timer, so several updates within one tick share a
            // single pending redraw.
            SetupTimer();
            redraw = true;
        }

        public LayoutMemento CreateMemento()
        {
            return new LayoutMemento(this);
        }

        /// <summary>
        /// A null memento is ignored.
        /// </summary>
        public void ApplyMemento(LayoutMemento m)
        {
            if (m != null) m.Apply(this);
        }
    }
}
