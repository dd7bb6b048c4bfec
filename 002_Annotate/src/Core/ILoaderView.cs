/*
 * View callbacks that report load progress and failed loads, optionally with the exception.
 */
using System;

namespace Annotate.Core {
	public interface ILoaderView {
		void ShowLoadProgress();
		void ShowLoadFailed(string location, Exception exception);
		void ShowLoadFailed(string location);
	}
}
