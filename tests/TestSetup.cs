// Mono's Windows Forms drives all windows from one X connection: test classes that show forms
// must not run at the same time, or one class's dialog waits on another's message loop.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
