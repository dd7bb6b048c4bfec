/*
 * Sends mail with attachments asynchronously, taking a continuation and returning a CancelSend
 * handle.
 */
using System;
using Annotate.Core.Util;

namespace Annotate.WinForms {
    public interface IMailService {
        CancelSend SendMailAsync(string senderAddress, string recipientAddress, string subject, string body, string[] attachmentPaths, Core.Util.Action continuation);
    }
}
