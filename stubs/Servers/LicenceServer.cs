// Stand-in for the licence server (resource ActivationServerUrl + "LicenseChecker") that the
// program activates key files against, over Hessian 1.0 RPC. It knows no key: like the real
// server with a key it has never issued, it answers every call of the licence checker with a
// Hessian fault (ServiceException, "unknown licence key"), and any other call with a
// NoSuchMethodException fault. It never grants an activation.
using System.IO;
using System.Net;
using hessiancsharp.io;

namespace Stubs.Servers
{
    public class LicenceServer : StandInServer
    {
        static readonly string[] checkerMethods = {
            "isExpired", "getExpirationDate", "getTotalDevicesCount", "getAvailableDevicesCount",
            "getRegisteredDevicesCount", "consumeLicense", "getExpirationDateAsString"
        };

        public LicenceServer(int port) : base(port)
        {
        }

        protected override byte[] Answer(Request request, HttpListenerResponse response)
        {
            if (request.Method != "POST" || !request.Path.EndsWith("/LicenseChecker"))
            {
                response.StatusCode = 404;
                return new byte[0];
            }
            HessianFault fault;
            try
            {
                var call = new HessianReader(new MemoryStream(request.Body)).ReadCall();
                if (System.Array.IndexOf(checkerMethods, call.Method) < 0)
                    fault = new HessianFault { Code = "NoSuchMethodException", Message = "The service has no method named: " + call.Method };
                else if (call.Arguments.Count == 0 || !(call.Arguments[0] is string))
                    fault = new HessianFault { Code = "ServiceException", Message = call.Method + ": a licence key is expected" };
                else
                    fault = new HessianFault { Code = "ServiceException", Message = "unknown licence key" };
            }
            catch (CHessianException e)
            {
                fault = new HessianFault { Code = "ProtocolException", Message = e.Message };
            }
            response.ContentType = "x-application/hessian";
            var body = new MemoryStream();
            new HessianWriter(body).WriteFault(fault);
            return body.ToArray();
        }
    }
}
