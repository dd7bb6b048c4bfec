// Stand-in for the hessiancsharp client library: makes an object of a service interface whose
// methods are Hessian 1.0 calls, each an HTTP POST of the call to the service's URL; the reply's
// value comes back as the method's result, a fault as a CHessianException. Errors of the network
// itself (WebException) go up unchanged.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using hessiancsharp.io;

namespace hessiancsharp.client
{
    public class CHessianProxyFactory
    {
        public object Create(Type type, string url)
        {
            if (!type.IsInterface)
                throw new CHessianException(type.FullName + " is not an interface");
            return new HessianProxy(type, new Uri(url)).GetTransparentProxy();
        }

        class HessianProxy : RealProxy
        {
            readonly Uri url;

            public HessianProxy(Type type, Uri url) : base(type)
            {
                this.url = url;
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                try
                {
                    var method = (MethodInfo)call.MethodBase;
                    var result = Call(method.Name, call.InArgs);
                    return new ReturnMessage(Convert(result, method.ReturnType), null, 0, call.LogicalCallContext, call);
                }
                catch (Exception e)
                {
                    return new ReturnMessage(e, call);
                }
            }

            object Call(string method, object[] arguments)
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "x-application/hessian";
                var body = new MemoryStream();
                new HessianWriter(body).WriteCall(method, arguments);
                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                    body.WriteTo(stream);

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e)
                {
                    // A server may send its fault with an error status: read it when it is one.
                    response = e.Response as HttpWebResponse;
                    if (response == null || !(response.ContentType ?? "").Contains("hessian"))
                        throw;
                }
                using (response)
                using (var stream = response.GetResponseStream())
                {
                    var reply = new MemoryStream();
                    stream.CopyTo(reply);
                    reply.Position = 0;
                    var result = new HessianReader(reply).ReadReply();
                    var fault = result as HessianFault;
                    if (fault != null)
                        throw new CHessianException(fault.Code + ": " + fault.Message);
                    return result;
                }
            }

            static object Convert(object value, Type type)
            {
                if (type == typeof(void) || value == null)
                    return null;
                if (type.IsInstanceOfType(value))
                    return value;
                try
                {
                    return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException e)
                {
                    throw new CHessianException("the reply is no " + type.Name, e);
                }
            }
        }
    }
}
