// The engine stand-in is one static world: the tests that boot the game must not run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
