/*
 * Wraps one non-null COM object so that a using block releases it with Marshal.ReleaseComObject on
 * exit. After the first Dispose the wrapper is marked disposed, Value throws
 * ObjectDisposedException and later Dispose calls do nothing; release errors are traced, not
 * thrown. The non-generic subclass fixes T to object and adds a static Release that ignores null
 * and swallows every exception.
 */
namespace Annotate.PTP {
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class COMReference<T> : IDisposable {
        
        private bool disposed = false;
        
        private T value;

        public bool Disposed {
            [DebuggerStepThrough]
            get {
                return this.disposed;
            }
        }
        
        public T Value {
            get {
                if (disposed) {
                    throw new ObjectDisposedException("COM reference has already been released");
                }
                return this.value;
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public COMReference(T value) {
            // The cast to object lets the null test compile for an unconstrained T; a value-type T
            // is boxed and is never null.
            if ((object)value == null) {
                throw new ArgumentNullException("value");
            }
            this.value = value;
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]
        public void Dispose() {
            if (!this.disposed && ((object)this.value) != null) {
                // Runs before the release while disposed is still false, so an override can still
                // read Value.
                OnDisposing();
                try {
                    Marshal.ReleaseComObject(this.value);
                }
#pragma warning disable 0168
                catch (Exception e) {
                    Trace.WriteLine("Error while releasing COMReference: " + e);
                }
#pragma warning restore 0168
                // disposed is set only here, after the release attempt, whether or not that
                // attempt threw.
                GC.SuppressFinalize(this);
                this.disposed = true;
            }
        }

        protected virtual void OnDisposing() {
        }
    }
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class COMReference : COMReference<object> {

        public COMReference(object value)
            : base(value) {
        }

        // NOTE: useful to release null values as well
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void Release(object item) {
            // Unlike Dispose, nothing is traced and every failure is ignored, so callers such as
            // finally blocks never get an exception from here.
            try {
                if (item != null) {
                    Marshal.ReleaseComObject(item);
                }
            }
            catch { }
        }
    }
}
