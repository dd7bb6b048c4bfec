/*
 * Maps an image URL to a storage key. It looks up a canonizing function under the value
 * OnlineAccess.Util.ExtractTLD returns for the URL, and falls back to the URL's full string when
 * none is registered. One shared instance is reached through Instance and is created by the nested
 * class's static initializer.
 */
using System;
using System.Collections.Generic;
using Annotate.WinForms.OnlineAccess;

namespace Annotate.WinForms.Export.XMP.Storage
{
    using Annotate.Core.Util;

    public class UrlKeyMapping
    {
        private readonly Dictionary<string, Func<Uri, string>> mappers = new Dictionary<string, Func<Uri, string>>();

        #region Singleton

        public static UrlKeyMapping Instance
        {
            get
            {
                return NestedUrlKeyMapping.instance;
            }
        }

        public UrlKeyMapping()
        {
            // The constructor registers one canonizer, which replaces "/thumbs/" and "/medium/"
            // with "/". Thumbnail, medium and full-size URLs of the same image therefore share one
            // key; for example, …/thumbs/x.jpg becomes …/x.jpg.
            Register(new Uri("http://images.garnolio.org"), url =>
                                                                {
                                                                    return url.ToString().Replace("/thumbs/", "/").Replace(
                                                                        "/medium/", "/");
                                                                });
        }

        private class NestedUrlKeyMapping
        {
            /// <summary>
            /// The empty static constructor keeps the type from being marked beforefieldinit, so
            /// instance is created when Instance is first read.
            /// </summary>
            static NestedUrlKeyMapping()
            {
            }
            internal static readonly UrlKeyMapping instance = new UrlKeyMapping();
        }

        #endregion

        public void Register(Uri url, Func<Uri, string> canonizer)
        {
            string tld = OnlineAccess.Util.ExtractTLD(url);
            // Registering again under the same key replaces the earlier canonizer.
            mappers[tld] = canonizer;
        }

        public string GetKey(Uri imageUrl)
        {
            string tld = OnlineAccess.Util.ExtractTLD(imageUrl);

            Func<Uri, string> canonizer;
            if (mappers.TryGetValue(tld, out canonizer))
            {
                return canonizer(imageUrl);
            }

            return imageUrl.ToString();
        }
    }
}
