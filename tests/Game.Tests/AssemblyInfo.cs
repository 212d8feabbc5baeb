using Xunit;

// The engine and its stand-in keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
