using Xunit;

// The engine stand-in keeps one world of objects and one clock, as Unity does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
