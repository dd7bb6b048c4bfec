// Stand-in for the enums, event arguments and delegate of Manina.Windows.Forms (the ImageListView
// control library, which no package registry serves). Only the members this program uses; the
// numbers are the ones its designer files store.
using System;

namespace Manina.Windows.Forms
{
    /// <summary>
    /// How an ImageListView lays out its items.
    /// </summary>
    public enum View
    {
        /// <summary>Rows with one column per SetColumnHeader call.</summary>
        Details = 0,
        /// <summary>One row of large thumbnails, scrolled sideways.</summary>
        Gallery = 1,
        /// <summary>One row of thumbnails, scrolled sideways.</summary>
        HorizontalStrip = 2,
        /// <summary>The first selected picture large beside a grid of thumbnails.</summary>
        Pane = 3,
        /// <summary>A grid of thumbnails.</summary>
        Thumbnails = 4,
        /// <summary>Rows with a small picture and the file name.</summary>
        List = 5,
    }

    /// <summary>
    /// What a column of the Details view shows. Columns of any other value are not drawn.
    /// </summary>
    public enum ColumnType
    {
        Name = 0,
        EquipmentModel = 11,
        DateTaken = 12,
        UserComment = 20,
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(ImageListViewItem item)
        {
            Item = item;
        }

        public ImageListViewItem Item { get; private set; }
    }

    public delegate void ItemDoubleClickEventHandler(object sender, ItemClickEventArgs e);
}
