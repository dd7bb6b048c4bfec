using System;

namespace Annotate.WinForms
{
    /// <summary>
    /// No installed WIC codec decodes files with this extension.
    /// </summary>
    public class RawCodecNotFoundException : Exception
    {
        public string Extension { get; private set; }

        public RawCodecNotFoundException(string message, string extension) : base(message)
        {
            Extension = extension;
        }
    }
}
