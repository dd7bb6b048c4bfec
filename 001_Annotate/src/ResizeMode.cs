/*
 * Enumerates three resize directions: horizontal, vertical and diagonal.
 */
namespace Annotate {
    public enum ResizeMode
    {
        Horizontal,
        Vertical,
        Diagonal
    }
}
