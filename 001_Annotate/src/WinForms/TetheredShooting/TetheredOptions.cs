/*
 * Holds the two user choices the controller reads: annotate each new picture, and delete files
 * from disk when removed.
 */
namespace Annotate.WinForms.TetheredShooting
{
    public class TetheredOptions
    {
        public bool Annotate { get; set; }

        public bool PhysicallyDelete { get; set; }

        public TetheredOptions(bool annotate, bool delete)
        {
            PhysicallyDelete = delete;
            Annotate = annotate;
        }
    }
}
