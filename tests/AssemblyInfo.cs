using Xunit;

// The engine stand-in is one player: its objects, scenes and clock are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
