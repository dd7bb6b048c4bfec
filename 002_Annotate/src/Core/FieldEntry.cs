namespace Annotate.Core
{
    /// <summary>
    /// A named value of a picture for the search index; stored, indexed and tokenized unless
    /// told otherwise.
    /// </summary>
    public class FieldEntry
    {
        public string Name { get; private set; }
        public string Value { get; private set; }
        public bool Store { get; set; }
        public bool Index { get; set; }
        public bool Tokenize { get; set; }
        public bool TermVector { get; set; }

        public FieldEntry(string name, string value)
        {
            Name = name;
            Value = value;
            Store = true;
            Index = true;
            Tokenize = true;
        }
    }
}
