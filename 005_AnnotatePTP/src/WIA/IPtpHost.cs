/*
 * Declares a host callback that maps a file name to a string.
 */
namespace Annotate.PTP.WIA {
    public interface IPtpHost {
        string GetLocalFile(string fileName);
    }
}
