// Stand-in for the torneTec visualization host: a measurement variable with its
// conversion (identity, linear, value-pair tables) and its connection to an instrument.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.DataTypes;
using torneTec.Common.VariableAccessLib;

namespace torneTec.Visualization
{
    /// <summary>Whether values are given on the source (raw) or the converted side.</summary>
    public enum ValueConversionMode
    {
        FromSource = 0,
        Converted = 1
    }
}

namespace torneTec.Common.DataTypes
{
    public enum BaseType { Float64, Float32, Int8, Int16, Int32, UInt8, UInt16, UInt32 }
}

namespace torneTec.Common.VariableAccessLib
{
    public enum VaVariableConversionTypeConstants
    {
        VA_CONVERSION_LINEAR,
        VA_CONVERSION_TAB_INTP,
        VA_CONVERSION_TAB_NOINTP,
        VA_CONVERSION_TAB_VERB
    }

    public enum VaVariableCharacteristicsConstants { VA_INPUT_ONLY, VA_INPUT_AND_OUTPUT, VA_OUTPUT_ONLY }

    public enum DSTEnumSupportedDataType { Complex, Real }
}

namespace torneTec.Visualization.Instruments
{
    public interface IValueAccessAsDouble
    {
        bool IsSupported { get; }
    }

    public interface IValueAccessAsString
    {
        string Value { get; }
    }

    /// <summary>One side of a value pair of a conversion table.</summary>
    [Serializable]
    public class ValuePairItem
    {
        public ValuePairItem(object value) { Value = value; }

        public object Value { get; private set; }

        public override string ToString()
        {
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A source value and its converted value (a number, or a text for a verbal table).</summary>
    [Serializable]
    public class ValuePair
    {
        public ValuePair(double source, object converted)
        {
            SourceItem = new ValuePairItem(source);
            ConvertedItem = new ValuePairItem(converted);
        }

        public ValuePairItem SourceItem { get; private set; }
        public ValuePairItem ConvertedItem { get; private set; }

        internal double Source { get { return Convert.ToDouble(SourceItem.Value, CultureInfo.InvariantCulture); } }
        internal double Converted { get { return Convert.ToDouble(ConvertedItem.Value, CultureInfo.InvariantCulture); } }
    }

    /// <summary>A measurement variable: raw (source) value, conversion and access state.</summary>
    [Serializable]
    public class VariableManagerBase
    {
        private double sourceValue;
        private ValueConversionMode valueConversionMode = ValueConversionMode.Converted;
        private bool readOnly;
        private bool enabled = true;
        private double factor = 1;
        private double offset;
        private ValuePair[] valuePairList = new ValuePair[0];
        [NonSerialized]
        private bool isDisconnected;

        [field: NonSerialized]
        public event EventHandler ValueChanged;
        [field: NonSerialized]
        public event EventHandler VariableChanged;
        [field: NonSerialized]
        public event Action<bool> ReadOnlyStateChanged;
        [field: NonSerialized]
        public event Action<ValueConversionMode> ValueConversionModeChanged;

        public VariableManagerBase(string name, BaseType dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; set; }
        public BaseType DataType { get; set; }
        /// <summary>Whether the variable is available; a change is a change of the variable.</summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                OnVariableChanged();
            }
        }
        public VaVariableConversionTypeConstants ConversionType { get; private set; }

        public ValuePair[] ValuePairList
        {
            get { return valuePairList; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                if (ReadOnlyStateChanged != null)
                    ReadOnlyStateChanged(value);
            }
        }

        public ValueConversionMode ValueConversionMode
        {
            get { return valueConversionMode; }
            set
            {
                valueConversionMode = value;
                if (ValueConversionModeChanged != null)
                    ValueConversionModeChanged(value);
            }
        }

        public bool IsSourceAndConvertedDataTypeNumeric
        {
            get { return ConversionType != VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB; }
        }

        /// <summary>The value in the current conversion mode; writing converts it back to the raw value.</summary>
        public object Value
        {
            get
            {
                if (isDisconnected)
                    return double.NaN;
                if (valueConversionMode != ValueConversionMode.Converted)
                    return sourceValue;
                if (ConversionType == VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB)
                {
                    ValuePair pair = valuePairList.FirstOrDefault(p => p.Source == sourceValue);
                    return pair == null ? sourceValue.ToString(CultureInfo.InvariantCulture) : pair.ConvertedItem.ToString();
                }
                return ToConverted(sourceValue);
            }
            set
            {
                double source;
                if (valueConversionMode != ValueConversionMode.Converted)
                    source = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                else if (ConversionType == VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB)
                {
                    ValuePair pair = valuePairList.FirstOrDefault(p => p.ConvertedItem.ToString() == Convert.ToString(value, CultureInfo.InvariantCulture));
                    if (pair == null)
                        return;
                    source = pair.Source;
                }
                else
                    source = ToSource(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                sourceValue = Quantize(source);
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Sets a linear conversion (converted = factor * source + offset).</summary>
        public void SetLinearConversion(double factor, double offset)
        {
            this.factor = factor;
            this.offset = offset;
            SetConversion(VaVariableConversionTypeConstants.VA_CONVERSION_LINEAR, new ValuePair[0]);
        }

        /// <summary>Sets a value-pair table conversion (TAB_INTP, TAB_NOINTP or TAB_VERB).</summary>
        public void SetConversion(VaVariableConversionTypeConstants conversionType, params ValuePair[] pairs)
        {
            ConversionType = conversionType;
            valuePairList = pairs.OrderBy(p => p.Source).ToArray();
            OnVariableChanged();
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>Takes the variable's value away while its instrument is being made active.</summary>
        internal void Disconnect()
        {
            isDisconnected = true;
        }

        /// <summary>Connects the variable to a running instrument and announces it.</summary>
        internal void Connect()
        {
            isDisconnected = false;
            OnVariableChanged();
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        public bool IsValueConversionModePossible(ValueConversionMode mode, bool checkDataType)
        {
            return mode != ValueConversionMode.Converted || IsSourceAndConvertedDataTypeNumeric;
        }

        public double[] QuantizeSource(double[] values)
        {
            return values.Select(Quantize).ToArray();
        }

        public double[] QuantizeConverted(double[] values)
        {
            return values.Select(v => ToConverted(Quantize(ToSource(v)))).ToArray();
        }

        /// <summary>Converts converted values to source values, in place.</summary>
        public void CalculateSourceValues(double[] values)
        {
            for (int i = 0; i < values.Length; i++)
                values[i] = ToSource(values[i]);
        }

        /// <summary>Converts source values to converted values, in place.</summary>
        public void CalculateConvertedValues(double[] values)
        {
            for (int i = 0; i < values.Length; i++)
                values[i] = ToConverted(values[i]);
        }

        public ContextMenuStrip GetDisplayValueMenu()
        {
            return null;
        }

        public ContextMenuStrip GetWriteValueContextMenu()
        {
            return null;
        }

        public ContextMenuStrip VariablePropertiesMenu
        {
            get { return null; }
        }

        protected double SourceValue
        {
            get { return sourceValue; }
        }

        private void OnVariableChanged()
        {
            if (VariableChanged != null)
                VariableChanged(this, EventArgs.Empty);
        }

        private double Quantize(double value)
        {
            return DataType == BaseType.Float64 || DataType == BaseType.Float32 ? value : Math.Round(value);
        }

        private double ToConverted(double source)
        {
            switch (ConversionType)
            {
                case VaVariableConversionTypeConstants.VA_CONVERSION_LINEAR:
                    return factor * source + offset;
                case VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB:
                    return double.NaN;
                default:
                    return Lookup(source, p => p.Source, p => p.Converted);
            }
        }

        private double ToSource(double converted)
        {
            switch (ConversionType)
            {
                case VaVariableConversionTypeConstants.VA_CONVERSION_LINEAR:
                    return (converted - offset) / factor;
                case VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB:
                    return double.NaN;
                default:
                    return Lookup(converted, p => p.Converted, p => p.Source);
            }
        }

        /// <summary>Table lookup: interpolated for TAB_INTP, the nearest pair for TAB_NOINTP.</summary>
        private double Lookup(double value, Func<ValuePair, double> from, Func<ValuePair, double> to)
        {
            ValuePair[] pairs = valuePairList.OrderBy(from).ToArray();
            if (pairs.Length == 0 || double.IsNaN(value))
                return value;
            if (ConversionType == VaVariableConversionTypeConstants.VA_CONVERSION_TAB_NOINTP || pairs.Length == 1)
                return to(pairs.OrderBy(p => Math.Abs(from(p) - value)).First());
            int upper = Array.FindIndex(pairs, p => from(p) >= value);
            upper = upper <= 0 ? 1 : upper;
            ValuePair low = pairs[upper - 1], high = pairs[upper];
            double span = from(high) - from(low);
            return span == 0 ? to(low) : to(low) + (value - from(low)) * (to(high) - to(low)) / span;
        }
    }

    /// <summary>The variable as an instrument element sees it.</summary>
    [Serializable]
    public class VariableManager : VariableManagerBase, IValueAccessAsDouble, IValueAccessAsString
    {
        public VariableManager(string name, BaseType dataType)
            : base(name, dataType)
        {
        }

        bool IValueAccessAsDouble.IsSupported
        {
            get { return !double.IsNaN(SourceValue); }
        }

        string IValueAccessAsString.Value
        {
            get { return Convert.ToString(Value); }
        }
    }

    /// <summary>The connection of an instrument to its variables.</summary>
    [Serializable]
    public abstract class ConnectionObject
    {
        public abstract VariableManagerBase[] GetAllVariableManagersInternal();
    }

    /// <summary>The connection of an instrument to exactly one variable.</summary>
    [Serializable]
    public class ConnectionObjectSingle : ConnectionObject
    {
        public ConnectionObjectSingle(VariableManagerBase variableManager)
        {
            VariableManager = variableManager;
        }

        public VariableManagerBase VariableManager { get; set; }

        public override VariableManagerBase[] GetAllVariableManagersInternal()
        {
            return new[] { VariableManager };
        }
    }
}
