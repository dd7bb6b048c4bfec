namespace Annotate.Core.Instrumentation
{
    /// <summary>
    /// Whether something the program can do is available here.
    /// </summary>
    public class CapabilityCheckResult
    {
        private readonly bool available;

        public CapabilityCheckResult(bool available)
        {
            this.available = available;
        }

        public bool Available
        {
            get { return available; }
        }
    }
}
