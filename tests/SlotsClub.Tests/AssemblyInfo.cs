using Xunit;

// The engine stand-in, the bus and the container are process-wide, as in the game: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
