using EmbeddedHardwareRobotics.Tests;
using Xunit;

// The tests share one process-wide state: the stand-in device, the program folder's Log and
// Config, Mono's configuration system, whose first load is not safe from two threads at once
// (a racing first read leaves appSettings empty for the rest of the run), and Mono's list of
// open windows. They run one at a time, and each test's windows and UI threads end with it
// (TestIsolation.cs).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: EndUiThreads]
