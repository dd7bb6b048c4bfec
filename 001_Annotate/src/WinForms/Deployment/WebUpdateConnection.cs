/*
 * Fetches release data with WebClient and hands the deserialized ReleaseInfo to a caller-supplied
 * continuation. The continuation is passed as the download's user state, and the completion
 * handler recovers it from e.UserState.
 */
using System;
using System.Net;
using Annotate.Core.Util;
using System.IO;
namespace Annotate.WinForms.Deployment
{
    public class WebUpdateConnection : IUpdateConnection
    {
        private readonly Uri address;

        public WebUpdateConnection(Uri address)
        {
            this.address = address;
        }

        #region IUpdateConnection Members

        public void GetReleaseInfoAsync(Action<ReleaseInfo> continuation)
        {
            WebClient client = new WebClient();
            client.DownloadStringCompleted += client_DownloadStringCompleted;
            // Each call uses its own WebClient, and the continuation is passed as the user token,
            // so each download carries its own callback.
            client.DownloadStringAsync(this.address, continuation);
        }

        #endregion

        #region
        void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // Reading Result throws TargetInvocationException when the download failed or was
                // cancelled; the catch below swallows it, so the continuation is not called.
                string content = e.Result;
                if(null != content)
                {
                    Action<ReleaseInfo> continuation = (Action<ReleaseInfo>)e.UserState;
                    GenericXmlSerializer<ReleaseInfo> info = new GenericXmlSerializer<ReleaseInfo>();
                    ReleaseInfo r = info.Load(new StringReader(content));
                    if (null != r)
                    {
                        continuation(r);
                    }
                }

            }
#pragma warning disable 168
            catch (System.Reflection.TargetInvocationException e1)
#pragma warning restore 168
            {
                //nosuch file. bah!
            }
        }
        #endregion
    }
}
