/*
 * Pairs a picture with an optional callback; Continue runs the callback if one was given and
 * otherwise does nothing.
 */
using System;
using Annotate.Core.Domain;

namespace Annotate.Search
{
    using Annotate.Core.Util;
    class UpdateItem
    {
        public Picture Picture { get; set; }
        Action continuation;

        public UpdateItem(Picture picture, Action continuation)
        {
            this.continuation = continuation;
            Picture = picture;
        }

        public void Continue()
        {
            if (continuation != null)
            {
                continuation();
            }
        }
    }
}
