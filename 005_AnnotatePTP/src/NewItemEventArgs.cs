/*
 * Carries a new item's location to NewItem handlers; the WIA gateway puts a WIA item ID here.
 */
namespace Annotate.PTP {
    using System;

    public class NewItemEventArgs : EventArgs {

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="Value")]
        public string FilePath {
            get; set;
        }

    }
}
