/*
 * Holds one registry value as editable text for a form: the constructor copies its name, key path,
 * value and kind from a RegistryValue, converting the value to a string, and every property setter
 * raises PropertyChanged. Values supplies the fixed list of kinds the form offers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obtano.WP7.NativeAccess.Registry;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
	public class RegistryEntryEditViewModel : INotifyPropertyChanged
	{
        /// <summary>
        /// The four kinds offered for editing, in display order, shared by all instances.
        /// </summary>
        private static RegistryValueKind[] values = new RegistryValueKind[]
                                                        {
                                                            RegistryValueKind.DWord,
                                                            RegistryValueKind.String,
                                                            RegistryValueKind.Unknown,
                                                            RegistryValueKind.MultiString,
                                                        };
		private string keyPath;
        private string valueName;
        private RegistryValueKind valueType;
        private string value;

        /// <summary>
        /// A null argument leaves every field at its default. Name and path are set first so they
        /// survive a failed read; a NotSupportedException from Value only skips the value, while
        /// the other caught errors also skip reading ValueType, e.g. a KeyNotFoundException from
        /// Value leaves ValueType at its default.
        /// </summary>
        public RegistryEntryEditViewModel(RegistryValue currentValueEditing)
		{
            if (currentValueEditing != null)
            {
                ValueName = currentValueEditing.Name;
                KeyPath = currentValueEditing.KeyPath;
                try
                {
                    try
                    {
                        ValueObject = currentValueEditing.Value;
                    }
                    catch (NotSupportedException)
                    {
                    }
                    ValueType = currentValueEditing.ValueType;
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (ArgumentException)
                {
                }
            }
		}
		public string KeyPath
		{
			get { return keyPath; }
			set { keyPath = value; NotifyPropertyChanged("KeyPath"); }
		}

        public IEnumerable<RegistryValueKind> Values
        {
            get { return values; }
        }

        public string ValueName
        {
            get { return valueName; }
            set { valueName = value; NotifyPropertyChanged("ValueName"); }
        }

        public RegistryValueKind ValueType
        {
            get { return valueType; }
            set { valueType = value; NotifyPropertyChanged("ValueType"); }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; NotifyPropertyChanged("Value"); }
        }

        /// <summary>
        /// Write-only converter into Value: bytes become Base64, e.g. {1, 2, 3} gives "AQID";
        /// string arrays are joined with newlines, e.g. {"a", "b"} gives "a\nb"; anything else uses
        /// ToString.
        /// </summary>
        public object ValueObject
        {
            set
            {
                if (value is byte[])
                {
                    Value = Convert.ToBase64String((byte[])value);
                }
                else if (value is string[])
                {
                    Value = string.Join("\n", (string[])value);
                }
                else
                    Value = value.ToString();
            }
        }

		public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so callers can raise a change for any property name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
