using Xunit;

// The engine's scene, its time and the game's singletons are shared static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
