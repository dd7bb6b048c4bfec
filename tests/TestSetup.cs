// Test classes run one after another: Mono's Windows Forms drives all windows from one X
// connection, so a class's dialog would wait on another's message loop, and some tests point the
// user's data folder (XDG_DATA_HOME, process-wide) at a folder of their own.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
