/*
 * Runs activation on a thread-pool thread and hands the result to a callback on that thread. Any
 * exception, including one thrown by the callback, is shown in the error dialog, and the callback
 * is then called with a failed result.
 */
using System;
using System.Threading;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Activation.UI {
	class AsyncActivator {
		private IAnnotateActivator activator;

		public AsyncActivator() {
			this.activator = AnnotateActivatorFactory.GetActivator();
		}


		public void ActivateAsync(string fileName, Action<ActivationResult> continuation) {
			// WaitCallback takes one state object, so file name and callback travel in an array
			// that DoActivation unpacks in the same order.
			ThreadPool.QueueUserWorkItem(DoActivation, new object[] { fileName, continuation });
		}

		private void DoActivation(object state) {
			object[] os = ((object[])state);
			string fileName = (string)os[0];
			Action<ActivationResult> continuation = (Action<ActivationResult>)os[1];
			try {
				ActivationResult result = activator.Activate(fileName);
				continuation(result);
			} catch (Exception e) {
				ApplicationWorkflow.ShowErrorReportingDialog(e);
				continuation(new ActivationResult(false, null, false) { Error = e });
			}
		}
	}
}
