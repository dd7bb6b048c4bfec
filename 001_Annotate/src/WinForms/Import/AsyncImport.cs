/*
 * Runs an Import on its own thread and registers with AsyncOperations so it can be stopped. Stop
 * asks the import to end, waits up to 500 ms, and then aborts the thread. Stop needs RunAsync to
 * have started the thread.
 */
using System.Threading;
using Annotate.WinForms.Content.Thumbnails.Async;

namespace Annotate.WinForms.Import
{
	class AsyncImport : IStop
	{
		readonly Import import;
		Thread thread;
		public AsyncImport(Import import)
		{
			this.import = import;
			AsyncOperations.Register(this);
        }

		public void RunAsync()
		{
			thread = new Thread(Run);
			thread.Start();
		}

		void Run()
		{
			try
			{
			    import.Run();
			}
			catch (ThreadAbortException e)
			{
                System.Diagnostics.Trace.WriteLine("Thread was being aborted: " + e.ToString());
			}
		}

		public void Stop()
		{
			import.Stop();
			if (!thread.Join(500))
			{
				thread.Abort();
			}
		}

	}
}
