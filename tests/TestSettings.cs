// Some tests point the user's data folder (XDG_DATA_HOME) at a folder of their own, which is
// process-wide: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
