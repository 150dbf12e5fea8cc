// Stand-in for the torneTec visualization host: attributes that describe an instrument type.
using System;
using torneTec.Common.VariableAccessLib;

namespace torneTec.Visualization.Instruments
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstrumentAttributesAttribute : Attribute
    {
        public InstrumentAttributesAttribute(Type instrumentType) { InstrumentType = instrumentType; }

        public Type InstrumentType { get; private set; }
        public bool CanRead { get; set; }
        public bool CanWrite { get; set; }
        public int DefaultWidth { get; set; }
        public int DefaultHeight { get; set; }
        public int DefaultPositionX { get; set; }
        public int DefaultPositionY { get; set; }
        public string DisplayNameResourceKey { get; set; }
        public string DescriptionResourceKey { get; set; }
        public bool Hidden { get; set; }
        public Type Icon { get; set; }
        public uint MaxConnections { get; set; }
        public string Name { get; set; }
        public bool NeedsOwnLayout { get; set; }
        public Type RequiredArrayInstrument { get; set; }
        public bool SupportsBitVariables { get; set; }
        public bool SupportsIncrements { get; set; }
        public string UniqName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstrumentSupportsConvertedAttribute : Attribute
    {
        public bool SupportsConverted { get; set; }
        public bool SupportsConvertedForVerbalConversion { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SupportedDataTypeAttribute : Attribute
    {
        public SupportedDataTypeAttribute(params DSTEnumSupportedDataType[] dataTypes) { DataTypes = dataTypes; }
        public DSTEnumSupportedDataType[] DataTypes { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SupportedDisplayFormatsAttribute : Attribute
    {
        public bool SupportsDisplayFormats { get; set; }
        public bool SupportsBin { get; set; }
        public bool SupportsDec { get; set; }
        public bool SupportsHex { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class VariableCharacteristicAttribute : Attribute
    {
        public VariableCharacteristicAttribute(params VaVariableCharacteristicsConstants[] characteristics) { Characteristics = characteristics; }
        public VaVariableCharacteristicsConstants[] Characteristics { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConversionTableSupportAttribute : Attribute
    {
        public bool SupportsSortedRepresentation { get; set; }
    }
}
