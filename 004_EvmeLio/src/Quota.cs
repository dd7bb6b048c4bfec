/*
 * Immutable pair of used and available amounts, set once in the constructor; GalleryInfo.GetQuota
 * builds one from constant values.
 */
namespace EvmeLio
{
    public class Quota
    {
        private readonly int used;
        private readonly int available;

        public int Used
        {
            get { return used; }            
        }

        public int Available
        {
            get { return available; }            
        }

        public Quota(int used, int available)
        {
            this.used = used;
            this.available = available;
        }
    }
}
