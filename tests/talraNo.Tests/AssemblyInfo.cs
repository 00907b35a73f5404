// The tests start stand-in PBXs, engines and timers of their own; run side by side on a loaded machine their
// waits time out now and then, so the collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
