using Xunit;

// The hosts listen to their pages' static events, so every host made by a test hears every page:
// tests that navigate must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
