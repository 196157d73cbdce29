using Xunit;

// The tests share one process-wide state: the stand-in device, the program folder's Log and
// Config, and Mono's configuration system, whose first load is not safe from two threads at once
// (a racing first read leaves appSettings empty for the rest of the run). They run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
