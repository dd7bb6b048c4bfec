using EvmeLio.UI;

namespace EvmeLio
{
    /// <summary>
    /// Contains info about progress made so far.
    /// </summary>
    public class UploadProgress
    {
        private readonly Photo photo;
        private readonly int value;
        private readonly int maxValue;

        /// <summary>
        /// Gets the photo.
        /// </summary>
        /// <value>The photo.</value>
        public Photo Photo
        {
            get { return photo; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public int Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets the max value.
        /// </summary>
        /// <value>The max value.</value>
        public int MaxValue
        {
            get { return maxValue; }
        }

        /// <summary>
        /// Set by UploadController as a fraction from 0 to 1; null until then.
        /// </summary>
        public double? Percentage { get; set; }

        /// <summary>
        /// value is the zero-based index of the file about to be sent; maxValue is the file count.
        /// </summary>
        public UploadProgress(Photo photo, int value, int maxValue)
        {
            this.photo = photo;
            this.value = value;
            this.maxValue = maxValue;
        }

        public string GetProgressStatusMessage()
        {
            // Shown one-based: index 0 of 5 reads "1/5".
            return (value + 1) + "/" + maxValue;
        }
    }
}
