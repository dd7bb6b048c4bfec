/*
 * Holds the options handed to the Ghostscript wrapper: output device, page range, resolution and
 * page size. GhostscriptSettings groups them. GhostscriptPages and GhostscriptPageSize keep their
 * own fields consistent, because each setter clears the alternative it replaces. So the last
 * assignment decides which option applies.
 */
using System.Drawing;
using GhostscriptSharp.Settings;

namespace GhostscriptSharp
{
	public class GhostscriptSettings
    {

        #region Ghostscript variables

        /// <summary>
        /// Both sub-objects start non-null, so a caller can set Page.Start or Size.Native without
        /// creating them first. They only become null through an explicit null assignment to the
        /// properties.
        /// </summary>
        GhostscriptPages _pages = new GhostscriptPages();
        GhostscriptPageSize _size = new GhostscriptPageSize();
        GhostscriptDevices _device;
        /// <summary>
        /// Left unset, this is 0 by 0, and the device is the enum's default value.
        /// </summary>
        Size _resolution;

        #endregion

        #region Public properties

        public GhostscriptDevices Device
        {
            get { return _device; }
            set { _device = value; }
        }

        public GhostscriptPages Page
        {
            get { return _pages; }
            set { _pages = value; }
        }

        public Size Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        public GhostscriptPageSize Size
        {
            get { return _size; }
            set { _size = value; }
        }

        #endregion

    }
}

namespace GhostscriptSharp.Settings
{
    public class GhostscriptPages
    {
        #region Ghostscript variables

        /// <summary>
        /// Starts in all-pages mode with Start and End at 0. The renderer's initializer Start = 1,
        /// End = 1 leaves AllPages false and a one-page range.
        /// </summary>
        bool _allPages = true;
        int _start;
        int _end;

        #endregion

        #region Public properties

        public bool AllPages
        {
            get { return _allPages; }
            set
            {
                _start = -1;
                _end = -1;
                _allPages = true;
            }
        }

        public int Start
        {
            get { return _start; }
            set
            {
                // Assigning either bound switches off all-pages mode, whatever the other bound
                // holds.
                _allPages = false;
                _start = value;
            }
        }

        public int End
        {
            get { return _end; }
            set
            {
                _allPages = false;
                _end = value;
            }
        }

        #endregion
    }

    public class GhostscriptPageSize
    {
        #region Ghostscript variables

        /// <summary>
        /// Native and Manual exclude each other, because each setter resets the other field.
        /// </summary>
        GhostscriptPageSizes _fixed;
        Size _manual;

        #endregion

        #region Public properties

        public Size Manual
        {
            get { return _manual; }
            set
            {
                // Choosing a manual size marks the fixed size as UNDEFINED. For example, Manual =
                // 600x800 after Native = a4 leaves Native reading UNDEFINED.
                _fixed = GhostscriptPageSizes.UNDEFINED;
                _manual = value;
            }
        }

        public GhostscriptPageSizes Native
        {
            get { return _fixed; }
            set
            {
                _fixed = value;
                // Choosing a fixed size resets the manual size to 0 by 0.
                _manual = new Size(0, 0);
            }
        }

        #endregion
    }
}
