/*
 * Holds a 24-bit register address as three bytes, R, G and B. When a setter changes a byte, it
 * looks up a builder in the shared dictionary by this instance's property name. It passes that
 * builder the new byte and its channel, and sends each resulting model to the notify action. It
 * then raises PropertyChanged. GetValue fills all three bytes from a Register, so it can fire up
 * to three such rounds.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Chip_ICND2163S_Pro.ExtendProperties
{
    public class RegisterAddress : INotifyPropertyChanged
    {
        #region field
        private byte _r;
        private byte _g;
        private byte _b;
        /// <summary>
        /// Key into the shared dictionary; it is fixed at construction, so R, G and B all use the
        /// same builder.
        /// </summary>
        private readonly string _propertyName;
        private readonly Dictionary<string, Func<byte, RGBType, List<UCPropertyNotifyModel>>> _uCPropertyNotifyModelDic;
		#endregion

		#region property
		/// <summary>
		/// Receives each notify model in its own single-item list; when it is null, models are
		/// built but dropped.
		/// </summary>
		public Action<List<UCPropertyNotifyModel>> _uCPropertyNotify { get; set; }

        public byte R
        {
            get => _r;
            set
            {
                // Assigning an equal value returns early, so no builder call and no
                // PropertyChanged happen.
                if (_r == value)
                    return;
                _r = value;			    
				// With no entry for the key, the byte is still stored and PropertyChanged still
				// fires.
				if (_uCPropertyNotifyModelDic.TryGetValue(_propertyName, out var UCPropertyNotifyModels))
                {
                    var list = UCPropertyNotifyModels(value, RGBType.R);
                    foreach (var item in list)
                    {
                        // One call per item rather than one call with the whole list, so the
                        // receiver sees each model on its own.
                        _uCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                    }
                }
                OnPropertyChanged(nameof(R));
            }
        }

        public byte G
        {
            get => _g;
            set
            {
                if (_g == value)
                    return;
                _g = value;
                if (_uCPropertyNotifyModelDic.TryGetValue(_propertyName, out var UCPropertyNotifyModels))
                {
                    var list = UCPropertyNotifyModels(value, RGBType.G);
                    foreach (var item in list)
                    {
                        _uCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                    }
                }
                OnPropertyChanged(nameof(G));
            }
        }

        public byte B
        {
            get => _b;
            set
            {
                if (_b == value)
                    return;
                _b = value;
                if (_uCPropertyNotifyModelDic.TryGetValue(_propertyName, out var UCPropertyNotifyModels))
                {
                    var list = UCPropertyNotifyModels(value, RGBType.B);
                    foreach (var item in list)
                    {
                        _uCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                    }
                }
                OnPropertyChanged(nameof(B));
            }
        }
		
		public uint FullAddress
        {
            // R is the high byte and B the low one: R=0x12, G=0x34, B=0x56 gives 0x123456, or
            // 1193046.
            get => (uint)R << 16 | (uint)G << 8 | B;
        }

		public string HexAddress
		{
			// X2 pads each byte to two digits, so R=5 shows as "05" and the text always has eight
			// characters.
			get => $"0x{R:X2}{G:X2}{B:X2}";
		}       
		#endregion

		#region event
		public event PropertyChangedEventHandler PropertyChanged;

		public RegisterAddress(Action<List<UCPropertyNotifyModel>> action, Dictionary<string, Func<byte, RGBType, List<UCPropertyNotifyModel>>> uCPropertyNotifyModelDic, string propertyName)
        {
            _uCPropertyNotify = action;
            _propertyName = propertyName;
            _uCPropertyNotifyModelDic = uCPropertyNotifyModelDic;
        }

        public void GetValue(Register register, byte index1, byte index2)
        {
            // The cast keeps only the low eight bits of the result. Assigning through the setters
            // triggers the notify path for every byte that changes.
            R = (byte)UIntOperation.GetBitsValue(register.R, index1, index2);
            G = (byte)UIntOperation.GetBitsValue(register.G, index1, index2);
            B = (byte)UIntOperation.GetBitsValue(register.B, index1, index2);
        }

        /// <summary>
        /// Raises the change event for all three bytes even when nothing changed, and skips the
        /// builders and notify action.
        /// </summary>
        public void RePropertyChanged()
        {
            OnPropertyChanged(nameof(R));
            OnPropertyChanged(nameof(G));
            OnPropertyChanged(nameof(B));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
		#endregion
	}
}
