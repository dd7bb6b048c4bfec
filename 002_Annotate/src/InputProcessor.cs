/*
 * Static registry and base class for input modes. Each mode maps to one processor in a static
 * table, and setting InputMode swaps the current processor and raises ModeChanged. A processor
 * sends mouse events first to the global handlers, which are shared by all processors, and then to
 * its own handlers. It turns a clicked or dragged screen rectangle into an Annotation through the
 * subclass's DoCreateAnnotation, converting pixels through the static Transform.
 */
namespace Annotate {
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	using Annotate.Core;
	using Annotate.Core.Domain;

	public abstract class InputProcessor {

		/// <summary>
		/// The current processor, which stays null until InputMode is set or Instance is read.
		/// </summary>
		private static InputProcessor instance;

		public static event EventHandler ModeChanged;

		private static InputMode inputMode = InputMode.Null;

		public static InputMode InputMode {
			get {
				return inputMode;
			}

			set {
				// Aliases of DefineCrop share its value, so they keep the hint as well.
				if(value != InputMode.DefineCrop) {
					CropHint = CropHint.None;
				}

				bool valueChanged = inputMode != value;

				inputMode = value;
				InputProcessor processor = GetProcessor(value);
				if(processor == null) {
					throw new ArgumentOutOfRangeException("value");
				}
				instance = processor;

				// Only a real change raises the event here, and ChangeMode and ResetInputMode
				// raise it for a repeated mode.
				if(valueChanged) {
					OnModeChanged();
				}
			}
		}

		public static void ChangeMode(InputMode mode) {
			// Gives exactly one ModeChanged per successful call: the setter raises it when the
			// mode changes, and this method raises it when the mode repeats.
			bool sameMode = mode == inputMode;
			InputMode = mode;

			if(sameMode) {
				OnModeChanged();
			}
		}

		private static void OnModeChanged() {
			EventHandler handler = ModeChanged;
			if(handler != null) {
				// The sender is a new object and not a processor, so handlers cannot tell which
				// processor raised the event from it.
				handler(new object(), new EventArgs());
			}
		}

		private static InputProcessor GetProcessor(InputMode value) {
			InputProcessor processor;
			processors.TryGetValue(value, out processor);
			return processor;
		}

		private static readonly Dictionary<InputMode, InputProcessor> processors;
		/// <summary>
		/// Locked and LayoutExport each get their own Null processor. DefineMetadata has no entry,
		/// so GetProcessor returns null for it and the InputMode setter throws.
		/// </summary>
		static InputProcessor() {
			processors = new Dictionary<InputMode, InputProcessor>();
			processors[InputMode.AddNoteWithCoordinates] = new AddNote();
			processors[InputMode.DefineCrop] = new DefineCrop();
			processors[InputMode.Null] = new InputProcessor.Null();
			processors[InputMode.Locked] = new InputProcessor.Null();
			processors[InputMode.LayoutExport] = new InputProcessor.Null();
		}

		public static InputProcessor Instance {
			get {
				// Until InputMode is first set, this creates its own AddNote, separate from the
				// AddNote in the table.
				return instance ?? (instance = new AddNote());
			}
		}

		/// <summary>
		/// Creates no annotations, so CreateAnnotation returns null for every rectangle in these
		/// modes.
		/// </summary>
		private class Null : InputProcessor {
			protected override bool SupportsSingleClickAnnotations {
				get {
					return false;
				}
			}

			public override Annotation DoCreateAnnotation(Rectangle rect) {
				return null;
			}
		}

		public static InputProcessor Get(InputMode inputMode) {
			// Returns null for a mode without a processor instead of throwing.
			return GetProcessor(inputMode);
		}

		public static Size ClientAreaSize { get; set; }
		/// <summary>
		/// Shared by all processors. The ToRelative helpers dereference it, so it must be set
		/// before a non-empty rectangle reaches CreateAnnotation.
		/// </summary>
		public static ICoordinateTransform Transform { get; set; }

		private readonly List<MouseInputHandler> mouseHandlers = new List<MouseInputHandler>();
		/// <summary>
		/// Static, so the global handlers run for whichever processor is current, and they run
		/// before that processor's own handlers.
		/// </summary>
		private static readonly List<MouseInputHandler> globalMouseHandlers = new List<MouseInputHandler>();
		private List<KeyHandler> keyHandlers = new List<KeyHandler>();
		private bool enableGlobalHandlers = true;

		protected InputProcessor() {
		}

		protected int MinimalRectangleSize { get; set; }

		public bool EnableGlobalHandlers {
			get {
				return enableGlobalHandlers;
			}
			set {
				enableGlobalHandlers = value;
			}
		}

		public static void AddGlobalHandler(MouseInputHandler handler) {
			globalMouseHandlers.Add(handler);
		}

		public static void InsertGlobalHandler(MouseInputHandler handler) {
			// Used for rubberbanding.  All other handlers that need to work together with rubberbanding,
			// need to be added inside the constructor because they need to execute first
			globalMouseHandlers.Insert(0, handler);
		}

		public void AddMouseHandler(MouseInputHandler handler) {
			mouseHandlers.Add(handler);
		}

		public void InsertMouseHandler(MouseInputHandler handler) {
			mouseHandlers.Insert(0, handler);
		}

		public void AddKeyHandler(KeyHandler handler) {
			keyHandlers.Add(handler);
		}

		public void ProcessMouseDown(Point location) {
			if(EnableGlobalHandlers) {
				// A global handler that returns false stops dispatch, so this processor's own
				// handlers never see that press. The lists are copied so handlers can add or
				// remove handlers during dispatch.
				bool mouseHandled = ProcessMouseDownHandlers(location, Copy(globalMouseHandlers));
				if(!mouseHandled) {
					return;
				}
			}

			ProcessMouseDownHandlers(location, Copy(mouseHandlers));
		}

		private Point lastMouseMovePoint;
		public void ProcessMouseMove(Point location) {
			// Repeated moves to the same point are dropped. lastMouseMovePoint starts at (0,0), so
			// a first move to exactly (0,0) is also ignored.
			if(location != lastMouseMovePoint) {
				if(EnableGlobalHandlers) {
					ProcessMouseMoveHandlers(location, Copy(globalMouseHandlers));
				}

				ProcessMouseMoveHandlers(location, Copy(mouseHandlers));
				lastMouseMovePoint = location;
			}
		}

		public void ProcessMouseUp(Point location) {
			if(EnableGlobalHandlers) {
				// Dispatch stops at the first handler whose Pass is false after it handles the
				// release.
				bool mouseHandled = ProcessMouseUpHandlers(location, Copy(globalMouseHandlers));
				if(!mouseHandled) {
					return;
				}
			}

			ProcessMouseUpHandlers(location, Copy(mouseHandlers));
		}

		public Annotation CreateAnnotation(Rectangle rect, out bool isKeyworded) {
			isKeyworded = false;

			// An all-zero rectangle, the same as Rectangle.Empty, means there was no input.
			if(rect.Top == 0 && rect.Left == 0 && rect.Width == 0 && rect.Height == 0) {
				return null;
			}
			else if(rect.Width == 0 && rect.Height == 0) {

				// A click with zero size creates a single-click note only when the subclass
				// supports it and the static flag is set.
				if(SupportsSingleClickAnnotations && EnableSingleClickAnnotations) {
					// Note with hardcoded rectangle
					isKeyworded = true;

					const int handleWidth = 50;
					const int handleHeight = 50;

					// Centers a 50×50 box on the click, so a click at (100, 80) gives (75, 55, 50,
					// 50).
					Rectangle newRect = new Rectangle(rect.Left - handleWidth / 2, rect.Top - handleHeight / 2, handleWidth, handleHeight);

					return DoCreateAnnotation(newRect);
				}
				else {
					return null;
				}

			}
			else {
				// Sometimes the rectangle is too small, for example when dragging a zoomed out annotation with the handle loose
				// the width and height are too small to create a new annotation with.  This is caused by rounding errors.

				// The real minimal rectangle sizes are defined in the input processors (MinimalRectangleSize) since they depend
				// on which mode has been activated.
				if(rect.Width <= MinimalRectangleSize || rect.Height <= MinimalRectangleSize) {
					// Each side is raised to at least MinimalRectangleSize. For AddNote, a 10×40
					// or a 0×40 rectangle becomes 16×40, and a negative width such as -30 also
					// becomes 16 with X unchanged.
					rect.Width = Math.Max(MinimalRectangleSize, rect.Width);
					rect.Height = Math.Max(MinimalRectangleSize, rect.Height);
				}

				return DoCreateAnnotation(rect);
			}
		}

		public abstract Annotation DoCreateAnnotation(Rectangle rect);

		protected abstract bool SupportsSingleClickAnnotations { get; }

		/// <summary>
		/// Static, so this switch affects every processor at once.
		/// </summary>
		private static bool enableSingleClickAnnotations = true;

		public static bool EnableSingleClickAnnotations {
			get {
				return enableSingleClickAnnotations;
			}
			set {
				enableSingleClickAnnotations = value;
			}
		}

		public static CropHint CropHint { get; set; }

		public Annotation UpdateMetadataAnnotation(string value) {
			return DoUpdateMetadataAnnotation(value);
		}

		/// <summary>
		/// AddNote and DefineCrop do not override this, so it returns null for them.
		/// </summary>
		protected virtual Annotation DoUpdateMetadataAnnotation(string text) {
			return null;
		}

		private bool ProcessMouseDownHandlers(Point location, List<MouseInputHandler> list) {
			foreach(MouseInputHandler handler in list) {
				// The first handler that returns false ends the loop, and the later handlers are
				// skipped.
				bool handled = handler.ProcessMouseDown(location);
				if(!handled) {
					return false;
				}
			}
			return true;
		}

		private void ProcessMouseMoveHandlers(Point location, List<MouseInputHandler> list) {
			foreach(MouseInputHandler handler in list) {
				// Every handler receives every move, with no early exit.
				handler.ProcessMouseMove(location);
			}
		}

		private bool ProcessMouseUpHandlers(Point location, List<MouseInputHandler> list) {
			foreach(MouseInputHandler handler in list) {
				handler.ProcessMouseUp(location);
				if(!handler.Pass) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// For example, (100, 50, -30, -20) becomes (70, 30, 30, 20), which covers the same area
		/// with a positive size.
		/// </summary>
		public static Rectangle DoNegativeCorrection(Rectangle rectangle) {
			// Update top left coordinate in case of negative width and height
			int x = rectangle.X;
			int y = rectangle.Y;
			int width = Math.Abs(rectangle.Width);
			int height = Math.Abs(rectangle.Height);

			if(rectangle.Width < 0) {
				x -= width;
			}

			if(rectangle.Height < 0) {
				y -= height;
			}

			return new Rectangle(x, y, width, height);
		}

		protected static double ToRelativeXCoordinate(int coordinate) {
			return Transform.ToRelativeXCoordinate(coordinate);
		}

		protected static double ToRelativeYCoordinate(int coordinate) {
			return Transform.ToRelativeYCoordinate(coordinate);
		}

		protected static double ToRelativeWidth(int width) {
			return Transform.ToRelativeWidth(width);
		}

		protected static double ToRelativeHeight(int height) {
			return Transform.ToRelativeHeight(height);
		}

		public void ProcessKeyDown(char keychar) {
			// Every key handler receives every key, in the order the handlers were added.
			foreach(KeyHandler handler in keyHandlers) {
				handler.HandleKey(keychar);
			}
		}

		private List<MouseInputHandler> Copy(List<MouseInputHandler> handlers) {
			return new List<MouseInputHandler>(handlers);
		}

		public static void RemoveGlobalHandler(MouseInputHandler handler) {
			globalMouseHandlers.Remove(handler);
		}

		public void RemoveInputHandler(MouseInputHandler handler) {
			mouseHandlers.Remove(handler);
		}

		public static void RemoveInputHandlerRecursive(MouseInputHandler handler) {
			// Only the table's processors are searched, and List.Remove drops one occurrence per
			// processor. Global handlers are left alone.
			foreach(InputProcessor processor in processors.Values) {
				if(processor.ContainsHandler(handler)) {
					processor.RemoveInputHandler(handler);
				}
			}
		}

		private bool ContainsHandler(MouseInputHandler handler) {
			return mouseHandlers.Contains(handler);
		}

		private static void RemoveAllGlobal() {
			globalMouseHandlers.Clear();
		}

		private void RemoveAll() {
			mouseHandlers.Clear();
			keyHandlers.Clear();
		}

		public static void ClearAllHandlers() {
			// Clears the global list and, for each processor in the table, both its mouse handlers
			// and its key handlers.
			RemoveAllGlobal();

			foreach(InputProcessor processor in processors.Values) {
				processor.RemoveAll();
			}
		}

		public static void ResetInputMode() {
			// Works like ChangeMode with AddNoteWithCoordinates, so ModeChanged fires once whether
			// or not the mode changed.
			bool sameMode = InputMode == InputMode.AddNoteWithCoordinates;
			InputMode = InputMode.AddNoteWithCoordinates;

			if(sameMode) {
				OnModeChanged();
			}
		}
	}
}
