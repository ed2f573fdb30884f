using Xunit;

// The engine stand-in's state is global to the process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
