/*
 * Serialized pairing of a module ID with its on or off flag.
 */
namespace Annotate.WinForms.Export.Modules
{
    public class ModuleEntry
    {
        public string ModuleID { get; set; }
        public bool Enabled { get; set; }
    }
}
