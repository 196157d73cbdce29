/*
 * Holds one list entry's tick state, nullable completion result, progress value and progress
 * maximum, and raises PropertyChanged each time any of these four properties is set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Common.ImageQuality.CommonData;
using Newtonsoft.Json;

namespace ImageQualityEngine
{
    /// <summary>
    /// A mode and frame rate of the collection list: whether it is ticked, whether its result is
    /// complete (null: none), its progress, and its right-hand panel.
    /// </summary>
    public class CollectModel : CollectModelParent, INotifyPropertyChanged
    {
        private bool _isCheck;
        /// <summary>
        /// Public field behind IsComplete; writing it directly skips the setter, so no change
        /// notification is raised.
        /// </summary>
        public bool? isComplete;
        private float _valueProgress;
        private float _maxProgressValue;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Json.NET skips this panel, so a model read back from JSON has it null.
        /// </summary>
        [JsonIgnore]
        public ImageQualityRight UserControl { get; set; }

        public bool IsCheck
        {
            get { return _isCheck; }
            // Setters notify even when the new value equals the old one.
            set { _isCheck = value; OnPropertyChanged(); }
        }

        public override bool? IsComplete
        {
            get { return isComplete; }
            set { isComplete = value; OnPropertyChanged(); }
        }

        public float ValueProgress
        {
            get { return _valueProgress; }
            set { _valueProgress = value; OnPropertyChanged(); }
        }

        public float MaxProgressValue
        {
            get { return _maxProgressValue; }
            set { _maxProgressValue = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, e.g. "ValueProgress" from that
        /// setter.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
