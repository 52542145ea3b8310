using Xunit;

// The program keeps its open database and mode in process-wide settings, so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
