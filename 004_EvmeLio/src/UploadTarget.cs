/*
 * One category or album choice; for display, ToString gives its label, or "NULL" when the label is
 * missing.
 */
namespace EvmeLio 
{
    public class UploadTarget
    {
        public TargetType Type { get; set; }

        public string Label { get; set; }

        public string ID { get; set; }

        public override string ToString()
        {
            return Label ?? "NULL";
        }
    }
}
