/*
 * A serializable record holding one feature's description text.
 */
using System;

namespace Annotate.WinForms.Deployment
{
    [Serializable]
    public class Feature
    {
        public string Description { get; set; }
    }
}
