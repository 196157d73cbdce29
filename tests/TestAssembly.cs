using Xunit;

// The tests share one process-wide state: the stand-in device, the program folder's Log and
// Config, the global receiving card and the WinForms message loop. They run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
