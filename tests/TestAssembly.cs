using EmbeddedHardwareRobotics.Tests;
using Xunit;

// The tests share one process-wide state: the stand-in device, the program folder's Log and
// Config, the global receiving card, Mono's configuration system and the WinForms message loop
// and list of open windows. They run one at a time, and each test's windows and UI threads end
// with it (TestIsolation.cs).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: EndUiThreads]
