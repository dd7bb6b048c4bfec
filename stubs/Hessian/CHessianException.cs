// Stand-in for the hessiancsharp client library (Hessian 1.0 RPC over HTTP), which no package
// serves: the error that a Hessian call ends with when the server answers with a fault or with
// data that is not a Hessian reply.
using System;
using System.Runtime.Serialization;

namespace hessiancsharp.io
{
    // Serializable: the proxy's errors reach the caller through the remoting machinery.
    [Serializable]
    public class CHessianException : Exception
    {
        public CHessianException(string message) : base(message)
        {
        }

        public CHessianException(string message, Exception inner) : base(message, inner)
        {
        }

        protected CHessianException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
