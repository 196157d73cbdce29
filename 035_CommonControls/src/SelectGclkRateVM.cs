/*
 * View model for the gclk rate dialog. It keeps the full list in gclkTuple and exposes a filtered
 * ManufacturerList that the view binds to. FilterManufacture replaces that list with
 * case-insensitive substring matches. GetFirstItemStartingWith finds a letter's first position
 * within the filtered list.
 */
using GalaSoft.MvvmLight;
using Nova.SampleFrameWork.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Common.Public.Interfaces;
using GclkRateMode = Nova.SampleFrameWork.Utilities.NcfPackageUtils.GclkRateMode;

namespace Common.Controls
{
    public class SelectGclkRateVM : ViewModelBase, IHaveChildPage
    {
        private string _searchContent;
        public string SearchContent
        {
            get => _searchContent;
            set
            {
                // The filter runs with the new text before the text is stored and announced.
                FilterManufacture(value);
                _searchContent = value;
                RaisePropertyChanged(nameof(SearchContent));
            }
        }

        public List<GclkRateMode> gclkTuple { get; set; } = new List<GclkRateMode>();
        private List<GclkRateMode> manufacturerList = new List<GclkRateMode>();
		public SelectGclkRateVM(List<GclkRateMode> gclkTupleLis, string fromula)
        {
            InitManufacture(gclkTupleLis);
			FormulaPMW = fromula;
		}
		public Tuple<bool, string, JumpPage> VerifyIsJump(bool isClearAllBindings = true)
		{
			return null;
		}

		public Action<UserControl> JumpChildPage { get; set; }

		public void RevertChanges()
		{
			
		}

		public void InitManufacture(List<GclkRateMode> gclkTupleList)
		{
            this.gclkTuple = gclkTupleList;
            // When unfiltered, ManufacturerList is the same list instance as gclkTuple.
            ManufacturerList = gclkTuple;
		}

        private string _FormulaPMW;
        public string FormulaPMW
        {
            get
            {
                return _FormulaPMW;
            }
            set
            {
                _FormulaPMW = value;
                RaisePropertyChanged(nameof(FormulaPMW));
            }
        }



        public void FilterManufacture(string filterStr)
        {
            // Surrounding spaces are ignored, and a blank filter restores the full list.
            filterStr = filterStr.Trim();
            if (string.IsNullOrEmpty(filterStr))
            {
                ManufacturerList = gclkTuple;
            }
            else {
                // The match is a case-insensitive substring: "ab" matches "xABy". Entries with
                // null or empty names are always dropped.
                ManufacturerList = gclkTuple
                   .Where(x => !string.IsNullOrEmpty(x.gclkRatename) && !(x.gclkRatename.IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) < 0))
                   .ToList();
            }
		}
		/// <summary>
		/// Returns the zero-based position of the first name that starts with letter, ignoring
		/// case, or -1. For example, with names b1, a1, a2 and the letter "a", the result is 1.
		/// </summary>
		public int GetFirstItemStartingWith(string letter)
		{
			int index = -1;
			bool f = false;
			foreach (var item in ManufacturerList)
			{
				index++;
				if (item.gclkRatename.StartsWith(letter, StringComparison.OrdinalIgnoreCase))
				{
					f = true;
					break;
				}
			}
            return f ? index : - 1;
		}

		public List<GclkRateMode> ManufacturerList
        {
            get => manufacturerList;
            set
            {
                manufacturerList = value;
                RaisePropertyChanged(nameof(ManufacturerList));
            }
        }
    }
}
