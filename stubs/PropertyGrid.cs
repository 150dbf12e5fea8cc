// Stand-in for the torneTec visualization host: property grid attributes, list interfaces,
// value pair editor and custom context menus.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>Reads a string from a named resource base in a named assembly.</summary>
    internal static class LocalizedString
    {
        public static string Get(string key, string baseName, string assemblyName)
        {
            try
            {
                return new ResourceManager(baseName, Assembly.Load(assemblyName)).GetString(key) ?? key;
            }
            catch (Exception)
            {
                return key;
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizableDisplayNameAttribute(string key, string baseName, string assemblyName)
            : base(LocalizedString.Get(key, baseName, assemblyName))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string key, string baseName, string assemblyName)
            : base(LocalizedString.Get(key, baseName, assemblyName))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableCategoryAttribute : CategoryAttribute
    {
        private readonly string baseName;
        private readonly string assemblyName;

        public LocalizableCategoryAttribute(string key, string baseName, string assemblyName)
            : base(key)
        {
            this.baseName = baseName;
            this.assemblyName = assemblyName;
        }

        protected override string GetLocalizedString(string value)
        {
            return LocalizedString.Get(value, baseName, assemblyName);
        }
    }

    /// <summary>Help ID of a property or class.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class HelpIDAttribute : Attribute
    {
        public HelpIDAttribute(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
    }

    /// <summary>Help IDs shared between properties.</summary>
    public static class HelpID
    {
        public const int OffText = 503410693;
        public const int DisplayValue = 503410694;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SortOrderAttribute : Attribute
    {
        public SortOrderAttribute(int order) { Order = order; }
        public int Order { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertySynchronizationAttribute : Attribute
    {
        public PropertySynchronizationAttribute(string id) { ID = id; }
        public string ID { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UseGlobalSettingsAttribute : Attribute
    {
        public UseGlobalSettingsAttribute(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AlphaChannelSupportedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DependencyInvokeBindingAttribute : Attribute
    {
        public DependencyInvokeBindingAttribute(string propertyName, bool value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; private set; }
        public bool Value { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OwnerDrawCellAttribute : Attribute
    {
        public OwnerDrawCellAttribute(Type cellType) { CellType = cellType; }
        public Type CellType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EditControlCellAttribute : Attribute
    {
        public EditControlCellAttribute(Type controlType) { ControlType = controlType; }
        public Type ControlType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class TableCellDefaultWidthAttribute : Attribute
    {
        public TableCellDefaultWidthAttribute(int width) { Width = width; }
        public int Width { get; private set; }
    }

    public class ExportOwnerDrawButtonCell { }
    public class ImportOwnerDrawButtonCell { }
    public class NumericButtonCell { }
    public class NumericCellButtonControl { }

    public class ActiveStateChangedEventArgs : EventArgs
    {
        public ActiveStateChangedEventArgs(bool isActive) { IsActive = isActive; }
        public bool IsActive { get; private set; }
    }

    public interface IPropertyGridBaseList
    {
        int Count { get; }
        Type ListItemType { get; }
        object Item(int index);
    }

    public interface IPropertyGridSortableList
    {
        void MoveUp(int itemIndex);
        void MoveDown(int itemIndex);
        void MoveTo(int itemIndex, int newItemIndex);
        string GetSortModeName(int index);
        void SortByMode(int index);
    }

    public interface IImportExportProvider
    {
        string DefaultFileName { get; }
        string Description { get; }
        string FileFormat { get; }
        void Import(string path);
        void Export(string path);
    }

    public interface IProvideAdd
    {
        bool IsAddPossible { get; }
        void Add();
    }

    public interface IProvideAddEx
    {
        event EventHandler AddStateChanged;
    }

    public interface IProvideRemove
    {
        bool IsRemovePossible { get; }
        void Remove(int index);
    }

    public interface IProvideRemoveEx
    {
        event EventHandler RemoveStateChanged;
    }

    public interface INotifyListChanged
    {
        event EventHandler ListChanged;
    }
}

namespace torneTec.Visualization.PropertyGrid.ContextMenu
{
    public interface ISupportsCustomContextMenu
    {
        ICustomContextMenuItems GetContextMenuItems(string propertyName);
    }

    public interface ICustomContextMenuItems : IEnumerable<CustomContextMenuItem> { }

    public class CustomContextMenuItems : List<CustomContextMenuItem>, ICustomContextMenuItems { }

    public class CustomContextMenuItem
    {
        public CustomContextMenuItem()
        {
            ChildItems = new CustomContextMenuItems();
        }

        public event EventHandler ActionPerformed;

        public string Text { get; set; }
        public bool Enabled { get; set; }
        public bool SeperatorBefore { get; set; }
        public CustomContextMenuItems ChildItems { get; private set; }

        /// <summary>Runs the item's action, as a click on it in the property grid does.</summary>
        public void PerformAction()
        {
            if (ActionPerformed != null)
                ActionPerformed(this, EventArgs.Empty);
        }
    }
}

namespace torneTec.Common
{
    using torneTec.Visualization;

    /// <summary>Property grid editor of a source/converted value pair.</summary>
    public class ValuePairConfigProvider
    {
        public delegate void ValueChangedEventHandler(double value);
        public delegate void ConversionModeChangedEventHandler(ValueConversionMode newValueConversionMode);

        private double sourceValue;
        private double convertedValue;
        private ValueConversionMode conversionMode;

        public event ValueChangedEventHandler SourceValueChanged;
        public event ValueChangedEventHandler ConvertedValueChanged;
        public event ConversionModeChangedEventHandler ConversionModeChanged;

        public bool Active { get; set; }

        public double SourceValue
        {
            get { return sourceValue; }
            set
            {
                if (sourceValue.Equals(value))
                    return;
                sourceValue = value;
                if (SourceValueChanged != null)
                    SourceValueChanged(value);
            }
        }

        public double ConvertedValue
        {
            get { return convertedValue; }
            set
            {
                if (convertedValue.Equals(value))
                    return;
                convertedValue = value;
                if (ConvertedValueChanged != null)
                    ConvertedValueChanged(value);
            }
        }

        public ValueConversionMode ConversionMode
        {
            get { return conversionMode; }
            set
            {
                if (conversionMode == value)
                    return;
                conversionMode = value;
                if (ConversionModeChanged != null)
                    ConversionModeChanged(value);
            }
        }
    }
}
