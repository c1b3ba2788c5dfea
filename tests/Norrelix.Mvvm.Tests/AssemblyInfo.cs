using Xunit;

// Ioc keeps its registrations in static dictionaries, so tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
