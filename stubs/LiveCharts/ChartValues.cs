// Stand-in for LiveCharts (the chart library 049's gray-curve view model names; not served by
// NuGet): the values of a series, an observable list.
using System.Collections.ObjectModel;

namespace LiveCharts
{
    public class ChartValues<T> : ObservableCollection<T>
    {
    }
}
