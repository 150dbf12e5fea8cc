using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;
using torneTec.Common.DataTypes;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.Instruments.Properties;
using torneTec.Visualization.Local;
using torneTec.Visualization.Layouter;
using torneTec.Visualization.PropertyGrid;
using torneTec.Visualization.PropertyGrid.ContextMenu;

namespace torneTec.Visualization.Instruments
{
	/// <summary>
	/// This class represents all information related to items of a SelectionBoxOpElt- instrument  
	/// </summary>
	[
		ComVisible(true),
		ComDefaultInterface(typeof(IViSelectionBoxItems)),
		ClassInterface(ClassInterfaceType.None),
		Serializable(),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PropertyGrid.LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_TEXTCOLLECTION", "torneTec.Visualization.Instruments.Properties.Resources", "SelectionBoxInstrument")
	]
	public class SelectionBoxItemCollection : IPropertyGridBaseList, IDisposable, IViSelectionBoxItems, IImportExportProvider, ISelectionBoxItemsInternal, IProvideAdd, IProvideRemove, IPropertyGridSortableList, ISupportsCustomContextMenu, INotifyListChanged, IProvideAddEx, IProvideRemoveEx, ISerializable, IEnumerable<SelectionBoxItem>, IEnumerable
	{
		/// <summary>
		/// Items are kept in display order. isMonotone caches whether that order is ascending by
		/// text and is refreshed by CheckMonotony after every mutation that calls it.
		/// </summary>
		private bool isDisplayValueEnabled;
		private bool isMonotone;
		private List<SelectionBoxItem> itemCollection;
		private SelectionBoxOpElt selectionBoxOpElt;
		private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();


		public SelectionBoxItemCollection(SelectionBoxOpElt owner)
		{
			this.selectionBoxOpElt = owner;
			this.isDisplayValueEnabled = false;

			this.itemCollection = new List<SelectionBoxItem>();
		}

		/// <summary>
		/// Recreates a selection box item collection from serialized data.
		/// </summary>
		/// <param name="info">Contains all the information to build a SelectionBoxItemCollection object</param>
		/// <param name="context">Information about the source or destination of the serialized object</param>
		protected SelectionBoxItemCollection(SerializationInfo info, StreamingContext context)
		{
			// These keys must match those written in GetObjectData. Event subscriptions and
			// isMonotone are not restored here; InitCollection re-creates both.
			this.selectionBoxOpElt = (SelectionBoxOpElt)info.GetValue("Owner", typeof(SelectionBoxOpElt));
			this.isDisplayValueEnabled = info.GetBoolean("DisplayValue");
			this.itemCollection = (List<SelectionBoxItem>)info.GetValue("Items", typeof(List<SelectionBoxItem>));
		}


		#region Overriden members of IProvideAddRemove
		/// <summary>
		/// Fired when the add possiblility state has changed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler AddStateChanged;

		/// <summary>
		/// Fired when the remove state has changed.
		/// </summary>
		public event EventHandler RemoveStateChanged;
		#endregion


		/// <summary>
		/// Gets the number of SelectionBoxItems contained in the SelctionBoxItemCollection.
		/// </summary>
		public int Count
		{
			get
			{
				return this.itemCollection.Count;
			}
		}

		[Browsable(false)]
		public string DefaultFileName
		{
			get
			{
				return "*.csv";
			}
		}

		[Browsable(false)]
		public string Description
		{
			get
			{
				return "...";
			}
		}

		[Browsable(false)]
		public bool DisplayValue
		{
			get
			{
				return this.isDisplayValueEnabled;
			}
			set
			{
				this.isDisplayValueEnabled = value;
			}
		}

		[Browsable(false)]
		public string FileFormat
		{
			get
			{
				return "CSV-File (*.csv)|*.csv";
			}
		}

		/// <summary>
		/// Gets a value indicating whether adding selection box items is possible.
		/// </summary>
		[Browsable(false)]
		public bool IsAddPossible
		{
			get
			{
				// Both add and remove are disabled while the owner's variable is a CompuTab.
				// FireAddRemoveStateChanged tells the property grid to re-query these flags.
				return !this.Owner.VariableIsCompuTab;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the selection box items are sorted by their texts in an ascending order.
		/// </summary>
		[Browsable(false)]
		public bool IsMonotone
		{
			get
			{
				return this.isMonotone;
			}
			set
			{
				this.isMonotone = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether removing selection box items is possible.
		/// </summary>
		[Browsable(false)]
		public bool IsRemovePossible
		{
			get
			{
				return !this.Owner.VariableIsCompuTab;
			}
		}

		[Browsable(false)]
		public Type ListItemType
		{
			get
			{
				return typeof(SelectionBoxItem);
			}
		}

		/// <summary>
		/// Gets the selection box instrument which owns the selection box item collection.
		/// </summary>
		[Browsable(false)]
		public SelectionBoxOpElt Owner
		{
			get
			{
				return this.selectionBoxOpElt;
			}
			set
			{
				this.selectionBoxOpElt = value;
			}
		}

		#region Explicit implementation of IViSelectionBoxItems
		int IViSelectionBoxItems.Count
		{
			get
			{
                // Calls from outside the STA thread re-dispatch this same member through the
                // invoker. The re-entered call then runs on the STA thread and takes the path
                // below.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<System.Int32> deleg = new torneTec.Common.Automation.STAInvoker.STACallWrapper<System.Int32>(() => ((IViSelectionBoxItems)this).Count);
                    return this.m_STAInvoker.Call<System.Int32>(deleg);
                }
                // The flag stays set for the whole call. Access is refused with a COMException
                // once the instrument's owner is no longer valid.
                using (AutomationFlag flag = new AutomationFlag(true))
                {
                    if (this.Owner.Owner.IsValid)
                    {
                        return ((ISelectionBoxItemsInternal)this).Count;
                    }
                    throw new COMException("Object is invalid.");
                }
			}
		}

		IViSelectionBoxItem IViSelectionBoxItems.Add()
		{
            if (this.m_STAInvoker.InvokeRequired)
            {
                torneTec.Common.Automation.STAInvoker.STACallWrapper<IViSelectionBoxItem> deleg = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IViSelectionBoxItem>(((IViSelectionBoxItems)this).Add);
                return this.m_STAInvoker.Call<IViSelectionBoxItem>(deleg);
            }
            using (AutomationFlag flag = new AutomationFlag(true))
            {
                if (this.Owner.Owner.IsValid)
                {
                    return ((ISelectionBoxItemsInternal)this).Add();
                }
                throw new COMException("Object is invalid.");
            }
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Item")]
		IViSelectionBoxItem IViSelectionBoxItems.Item(int Index)
		{
            if (this.m_STAInvoker.InvokeRequired)
            {
                torneTec.Common.Automation.STAInvoker.STACallWrapper<IViSelectionBoxItem,System.Int32> deleg = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IViSelectionBoxItem, System.Int32>(((IViSelectionBoxItems)this).Item);
                return this.m_STAInvoker.Call<IViSelectionBoxItem, System.Int32>(deleg, Index);
            }
            using (AutomationFlag flag = new AutomationFlag(true))
            {
                if (this.Owner.Owner.IsValid)
                {
                    return ((ISelectionBoxItemsInternal)this).Item(Index);
                }
                throw new COMException("Object is invalid.");
            }
		}

		IEnumerator IViSelectionBoxItems.GetEnumerator()
		{
            if (this.m_STAInvoker.InvokeRequired)
            {
                torneTec.Common.Automation.STAInvoker.STACallWrapper<IEnumerator> deleg = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IEnumerator>(((IViSelectionBoxItems)this).GetEnumerator);
                return this.m_STAInvoker.Call<IEnumerator>(deleg);
            }
            using (AutomationFlag flag = new AutomationFlag(true))
            {
                if (this.Owner.Owner.IsValid)
                {
                    return ((ISelectionBoxItemsInternal)this).GetEnumerator();
                }
                throw new COMException("Object is invalid.");
            }
		}

		void IViSelectionBoxItems.Sort(SelectionBoxSortModeConstants Mode)
		{
            if (this.m_STAInvoker.InvokeRequired)
            {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<SelectionBoxSortModeConstants> deleg = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<SelectionBoxSortModeConstants>(((IViSelectionBoxItems)this).Sort);
                this.m_STAInvoker.Call<SelectionBoxSortModeConstants>(deleg, Mode);
                return;
            }
            using (AutomationFlag flag = new AutomationFlag(true))
            {
                if (this.Owner.Owner.IsValid)
                {
                    ((ISelectionBoxItemsInternal)this).Sort(Mode);
                    return;
                }
                throw new COMException("Object is invalid.");
            }
		}
		#endregion
		
		/// <summary>
		/// Adds a new SelectionBoxItem.
		/// </summary>
		public void Add()
		{
			SelectionBoxItem newItem = new SelectionBoxItem(this);
			// The conversion mode is set before the source value is derived, so ConvertValue works
			// in the owner's current mode.
			newItem.Value.ConversionMode = this.Owner.VariableManager.ValueConversionMode;

			newItem.SelectionBoxItemTextChanged += this.SelectionBoxItem_TextChanged;

			// calculate source value
			newItem.ValueSource = newItem.ConvertValue(ValueConversionMode.FromSource, newItem.ValueConverted);

			this.itemCollection.Add(newItem);

			// Monotony is updated before the owner is notified, so listeners see the current
			// IsMonotone.
			this.CheckMonotony();
			this.Owner.SetModified();

			this.Owner.SetSelectedItem();

			this.FirePropertyChanged();
		}

		/// <summary>
		/// Adds several SelectionBoxItems.
		/// </summary>
		/// <param name="selectionBoxItems">array of SelectionBoxItems (can be empty)</param>
		public void AddRange(SelectionBoxItem[] selectionBoxItems)
		{
			this.itemCollection.AddRange(selectionBoxItems);

			this.Owner.SetModified();

			this.Owner.SetSelectedItem();

			this.FirePropertyChanged();
		}

		/// <summary>
		/// Recalculates the converted values of the selection box items
		/// </summary>
		public void CalculateConvertedValues()
		{
			// Nothing is recalculated when the variable manager reports that the Converted mode is
			// not possible. Existing values are then left as they are.
			if (this.Owner.VariableManager.IsValueConversionModePossible(ValueConversionMode.Converted, true))
			{
				foreach (SelectionBoxItem item in this.itemCollection)
				{
					item.ValueConverted = item.ConvertValue(ValueConversionMode.Converted, item.ValueSource);
				}
			}
		}

		/// <summary>
		/// Recalculates the source values of the selection box items.
		/// </summary>
		public void CalculateSourceValues()
		{
			// As above: nothing is recalculated unless FromSource conversion is possible.
			if (this.Owner.VariableManager.IsValueConversionModePossible(ValueConversionMode.FromSource, true))
			{
				foreach (SelectionBoxItem item in this.itemCollection)
				{
					item.ValueSource = item.ConvertValue(ValueConversionMode.FromSource, item.ValueConverted);
				}
			}
		}

		/// <summary>
		/// Removes all selection box items from the collection.
		/// </summary>
		public void Clear()
		{
			this.itemCollection.Clear();
			// The owner's selection is cleared so that it does not keep pointing at a removed
			// item.
			this.Owner.SelectedItem = null;
		}

		/// <summary>
		/// Disposes this SelectionBoxItemCollection instance.
		/// </summary>
		public void Dispose()
		{
			// Handlers are detached before each item is disposed, so disposed items stop calling
			// back into this collection.
			foreach (SelectionBoxItem item in this.itemCollection)
			{
				item.SelectionBoxItemTextChanged -= this.SelectionBoxItem_TextChanged;
				item.Dispose();
			}
		}

		/// <summary>
		/// Exports the selection box item collection to a CSV file.
		/// </summary>
		/// <param name="path">complete path of the CSV file</param>
		public void Export(string path)
		{
			try
			{
				SelectionBoxCSVAccess.Export(this.itemCollection, path);
			}
			catch (Exception ex)
			{
				// As with Import, failures are reported and never rethrown.
				VisualizationErrorManager errorManager = this.Owner.Owner.VisualizationErrorManager;
				if (errorManager != null)
				{
					errorManager.NotifyError(ex);
				}
			}
		}

		/// <summary>
		/// Fires the AddRemoveStateChanged event.
		/// </summary>
		public void FireAddRemoveStateChanged()
		{
			if (this.AddStateChanged != null)
			{
				this.AddStateChanged(this, new EventArgs());
			}

			if (this.RemoveStateChanged != null)
			{
				this.RemoveStateChanged(this, new EventArgs());
			}
		}

		// Returns an enumerator that iterates through the ItemCollection.
		/// <returns>An IEnumerator instance that can be used to iterate through the ItemCollection.</returns>
		[Browsable(false)]
		public IEnumerator<SelectionBoxItem> GetEnumerator()
		{
			return this.itemCollection.GetEnumerator();
		}

		/// <summary>
		/// Returns the first selection box item with the specified text.
		/// </summary>
		/// <param name="value">text of the SelectionBoxItem</param>
		/// <returns>value of the SelectionBoxItem</returns>
		public SelectionBoxItem GetItemByText(string value)
		{
			// Text comparison here is ordinal equality, unlike the culture-sensitive comparison
			// used for sorting. Only the first match is returned, or null if none matches.
			return this.itemCollection.FirstOrDefault((item) => item.Text == value);
		}

		/// <summary>
		/// Returns the first selection box item with the specified value.
		/// </summary>
		/// <param name="value">value of the SelectionBoxItem</param>
		/// <param name="mode">ValueConversionMode</param>
		/// <returns>SelectionBoxItem reference or NULL if not found</returns>
		public SelectionBoxItem GetItemByValue(double value, ValueConversionMode mode)
		{
			SelectionBoxItem selectionBoxItem = null;
			foreach (SelectionBoxItem item in this.itemCollection)
			{
				// Converted mode compares against ValueConverted. Every other mode compares
				// against ValueSource. The first item within tolerance wins.
				if (mode == ValueConversionMode.Converted)
				{
					if (this.CompareValues(item.ValueConverted, value) == true)
					{
						selectionBoxItem = item;
						break;
					}
				}
				else if (this.CompareValues(item.ValueSource, value) == true)
				{
					selectionBoxItem = item;
					break;
				}
			}
			return selectionBoxItem;
		}

		/// <summary>
		/// Puts all data needed to recreate this OBJECT in to a SerializationInfo!!!!.
		/// </summary>
		/// <param name="info">Contains all the information to build a SelectionBoxItem Object</param>
		/// <param name="context">Information about the source or destination of the serialized object</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{	
			// The version entry is written for readers of the stream but is not read back by the
			// deserialization constructor.
			info.AddValue("SelectionBoxItemCollectionVERSION", 1, typeof(int));
			
			info.AddValue("Owner", this.selectionBoxOpElt);
			info.AddValue("DisplayValue", this.isDisplayValueEnabled);
			info.AddValue("Items", this.itemCollection);
		}

		/// <summary>
		/// Gets the sort mode name.
		/// </summary>
		/// <param name="index">index with respect to the context menu entry, index has to be >= 0 </param>
		/// <returns>localized ui name of the sortmode based on the indexed context menu entry</returns>
		public string GetSortModeName(int index)
		{
			string name = String.Empty;
			// Indices outside 0..3 return String.Empty.
			switch (index)
			{
					case 0:
					{
						name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYTEXT_NAME;
						break;
					}
					case 1:
					{
						name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYTEXT_NAME;
						break;
					}
					case 2:
					{
						name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYVALUE_NAME;
						break;
					}
					case 3:
					{
						name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYVALUE_NAME;
						break;
					}
			}
			return name;
		}

		/// <summary>
		/// Imports a csv-file into a selection box instrument by overwriting the existing selection box items.
		/// </summary>
		/// <param name="path">complete path of the csv file</param>
		public void Import(string path)
		{
			try
			{
				List<SelectionBoxItem> tempItems = SelectionBoxCSVAccess.Import(this, path);
				if (tempItems != null)
				{
					// The list is replaced as a whole. A null result from the import leaves the
					// existing items untouched.
					this.itemCollection = tempItems;
					FirePropertyChanged();
					this.Owner.SetModified();
					// The selection is cleared first so that SetSelectedItem picks from the
					// imported items rather than keeping a reference to a replaced one.
					this.Owner.SelectedItem = null;
					this.Owner.SetSelectedItem();
					this.Owner.Invalidate();
					this.CheckMonotony();
					FirePropertyChanged();
				}
			}
			catch (Exception exc)
			{
				// Import errors are reported to the error manager and never rethrown. If there is
				// no error manager, they are dropped silently.
				VisualizationErrorManager errorManager = this.Owner.Owner.VisualizationErrorManager;
				if (errorManager != null)
				{
					errorManager.NotifyError(exc);
				}
			}
		}

		/// <summary>
		/// Gets the index of the specified SelectionBoxItem.
		/// </summary>
		/// <param name="item">The SelectionBoxItem to locate.</param>
		/// <returns>The index of the SelectionBoxItem, if it is found in the SelectionBoxItemCollection; otherwise, -1.</returns>
		public int IndexOf(SelectionBoxItem item)
		{
			return this.itemCollection.IndexOf(item);
		}

		/// <summary>
		/// The entry at the given index (implementation of <see cref="IPropertyGridBaseList"/>).
		/// </summary>
		[Browsable(false)]
		public object Item(int index)
		{
			return this.itemCollection[index];
		}

		/// <summary>
		/// Shifts the position of the selection box item one position downwards.
		/// </summary>
		/// <param name="itemIndex">Index of the selection box item.</param>
		public void MoveDown(int itemIndex)
		{
			SelectionBoxItem selectionBoxItem = this.itemCollection[itemIndex];
			this.itemCollection.RemoveAt(itemIndex);
			// itemIndex must be in 0..Count-2. For the last item, Insert at Count+1 (measured
			// after the removal) throws ArgumentOutOfRangeException.
			this.itemCollection.Insert(itemIndex + 1, selectionBoxItem);

			this.Owner.SetModified();
			this.CheckMonotony();
			this.FirePropertyChanged();
		}

		/// <summary>
		/// Shifts the position of the selection box item to the specified index.
		/// </summary>
		/// <param name="itemIndex">Index of the item.</param>
		/// <param name="newItemIndex">index of new item position</param>
		public void MoveTo(int itemIndex, int newItemIndex)
		{
			SelectionBoxItem selectionBoxItem = this.itemCollection[itemIndex];
			this.itemCollection.RemoveAt(itemIndex);
			// newItemIndex is applied after the removal, so it must lie in 0..Count-1. Example:
			// [A,B,C] with MoveTo(0, 2) gives [B,C,A].
			this.itemCollection.Insert(newItemIndex, selectionBoxItem);

			this.Owner.SetModified();
			this.CheckMonotony();
			this.FirePropertyChanged();
		}

		/// <summary>
		/// Shifts the position of the selection box item one position upwards.
		/// </summary>
		/// <param name="itemIndex">Index of the selection box item.</param>
		public void MoveUp(int itemIndex)
		{
			SelectionBoxItem selectionBoxItem = this.itemCollection[itemIndex];
			this.itemCollection.RemoveAt(itemIndex);
			// itemIndex must be at least 1. At 0 the insert position is -1, which throws.
			this.itemCollection.Insert(itemIndex - 1, selectionBoxItem);

			this.Owner.SetModified();
			this.CheckMonotony();
			this.FirePropertyChanged();
		}

		/// <summary>
		/// Removes the selection box item at the specified index.
		/// </summary>
		/// <param name="index">index of item</param>
		public void Remove(int index)
		{
			SelectionBoxItem item = this.itemCollection[index];
			// The item is unsubscribed and disposed before leaving the list, so it no longer
			// triggers CheckMonotony.
			item.SelectionBoxItemTextChanged -= this.SelectionBoxItem_TextChanged;
			item.Dispose();

			// The selection is compared while the item is still in the list. It is cleared before
			// removal so that SetSelectedItem, called after removal, picks from the remaining
			// items.
			if (this.Owner.SelectedItem == this.itemCollection[index])
			{
				this.Owner.SelectedItem = null;
				this.itemCollection.RemoveAt(index);
				this.Owner.SetSelectedItem();
			}
			else 
			{
				this.itemCollection.RemoveAt(index);
			}

			this.CheckMonotony();
			this.Owner.SetModified();
			this.FirePropertyChanged();
		}

		/// <summary>
		/// Sets the conversion mode of the selection box items.
		/// </summary>
		/// <param name="newMode">new conversion mode</param>
		public void SetConversionMode(ValueConversionMode newMode)
		{
			foreach (SelectionBoxItem item in this.itemCollection)
			{
				item.Value.ConversionMode = newMode;
			}
			
			// Only ListChanged is raised here, not CountChanged, because the number of items does
			// not change.
			if (this.ListChanged != null)
			{
				this.ListChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Sorts the selection box item collection.
		/// </summary>
		/// <param name="mode">SortMode</param>
		public void Sort(SelectionBoxSortMode mode)
		{
			// An unknown mode leaves the order unchanged but still re-checks monotony and fires
			// events. List.Sort is not stable, so items with equal texts may swap places under the
			// text modes.
			switch (mode)
			{
					case SelectionBoxSortMode.AscendingByText:
					{
						this.itemCollection.Sort(this.SortByTextAscending);
						break;
					}
					case SelectionBoxSortMode.DescendingByText:
					{
						this.itemCollection.Sort(this.SortByTextDescending);
						break;
					}
					case SelectionBoxSortMode.AscendingByValue:
					{
						this.itemCollection.Sort(this.SortByValueAscending);
						break;
					}
					case SelectionBoxSortMode.DescendingByValue:
					{
						this.itemCollection.Sort(this.SortByValueDescending);
						break;
					}
			}

			this.CheckMonotony();
			this.FirePropertyChanged();
		}

		/// <summary>
		/// Sorts the selection box item collection in the way depending on the mode.
		/// </summary>
		/// <param name="mode">SortMode</param>
#pragma warning disable 1591
		public void Sort(SelectionBoxSortModeConstants mode)
#pragma warning restore 1591
		{
			switch (mode)
			{
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_AscendingByText:
					{
						this.itemCollection.Sort(this.SortByTextAscending);
						break;
					}
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_DescendingByText:
					{
						this.itemCollection.Sort(this.SortByTextDescending);
						break;
					}
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_AscendingByValue:
					{
						this.itemCollection.Sort(this.SortByValueAscending);
						break;
					}
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_DescendingByValue:
					{
						this.itemCollection.Sort(this.SortByValueDescending);
						break;
					}
			}

			this.CheckMonotony();
			this.FirePropertyChanged();
		}

		/// <summary>
		/// Sorts the collection by the sort mode of the given context menu index.
		/// </summary>
		/// <param name="index">index</param>
		public void SortByMode(int index)
		{
			// Indices 0..3 must stay aligned with GetSortModeName and the context menu order.
			// Other indices sort nothing but still raise the change events.
			switch (index)
			{
					case 0:
					{
						this.Sort(SelectionBoxSortMode.AscendingByText);
						break;
					}
					case 1:
					{
						this.Sort(SelectionBoxSortMode.DescendingByText);
						break;
					}
					case 2:
					{
						this.Sort(SelectionBoxSortMode.AscendingByValue);
						break;
					}
					case 3:
					{
						this.Sort(SelectionBoxSortMode.DescendingByValue);
						break;
					}
			}

			this.FirePropertyChanged();
		}

		[Browsable(false)]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.itemCollection.GetEnumerator();
		}

		#region IViSelectionBoxItems interface
		int ISelectionBoxItemsInternal.Count
		{
			get 
			{ 
				return this.Count;
			}
		}

		IViSelectionBoxItem ISelectionBoxItemsInternal.Add()
		{
			IViSelectionBoxItem result = null;
			// Adding is refused for CompuTab variables, matching IsAddPossible, and null is
			// returned to the automation caller. The count check ensures only an item that was
			// actually appended is returned.
			if (!this.Owner.VariableIsCompuTab)
            {
                int oldCount = this.Count;
				this.Add();
				if (this.Count > oldCount)
				{
					result = this.itemCollection[this.itemCollection.Count - 1];
					this.FirePropertyChanged();
				}
			}
			return (result);
		}

		IEnumerator ISelectionBoxItemsInternal.GetEnumerator()
		{
			return new ItemCollectionAutomationEnumerator(this);
		}

		IViSelectionBoxItem ISelectionBoxItemsInternal.Item(int index)
		{
			return this.Item(index) as IViSelectionBoxItem;
		}

		/// <summary>
		/// Sorts the selection box item collection in the way depending on the mode.
		/// </summary>
		/// <param name="mode">SortMode</param>
		void ISelectionBoxItemsInternal.Sort(SelectionBoxSortModeConstants mode)
		{
			switch (mode)
			{
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_AscendingByText:
					{
						this.itemCollection.Sort(this.SortByTextAscending);
						break;
					}
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_DescendingByText:
					{
						this.itemCollection.Sort(this.SortByTextDescending);
						break;
					}
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_AscendingByValue:
					{
						this.itemCollection.Sort(this.SortByValueAscending);
						break;
					}
					case SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_DescendingByValue:
					{
						this.itemCollection.Sort(this.SortByValueDescending);
						break;
					}
			}

			this.CheckMonotony();
			this.FirePropertyChanged();
		}

		#endregion

		/// <summary>
		/// Determines whether the collection contains the specified item.
		/// </summary>
		/// <param name="item">The SelectionBoxItem to locate.</param>
		protected internal bool Contains(SelectionBoxItem item)
		{
			return this.itemCollection.Contains(item);
		}

		#region ISupportsCustomContextMenu Member
		ICustomContextMenuItems ISupportsCustomContextMenu.GetContextMenuItems(string propertyName)
		{
			CustomContextMenuItems contextMenuItems = new CustomContextMenuItems();
			CustomContextMenuItem sortModeItem = new CustomContextMenuItem() { Text = Resources.MenuEntry_SortItems_Name, SeperatorBefore = true, Enabled = true };

			//TextAscending SubMenu
			CustomContextMenuItem sortmodeSubMenuItem = new CustomContextMenuItem() { Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYTEXT_NAME };
			sortmodeSubMenuItem.ActionPerformed += this.contextMenuItem_ActionPerformed_TextAscending;
			sortmodeSubMenuItem.Enabled = true;
			sortModeItem.ChildItems.Add(sortmodeSubMenuItem);

			//TextDescending SubMenu
			sortmodeSubMenuItem = new CustomContextMenuItem() { Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYTEXT_NAME };
			sortmodeSubMenuItem.ActionPerformed += this.contextMenuItem_ActionPerformed_TextDescending;
			sortmodeSubMenuItem.Enabled = true;
			sortModeItem.ChildItems.Add(sortmodeSubMenuItem);

			//ValueAscending SubMenu
			sortmodeSubMenuItem = new CustomContextMenuItem();
			sortmodeSubMenuItem.Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYVALUE_NAME;
			sortmodeSubMenuItem.ActionPerformed += this.contextMenuItem_ActionPerformed_ValueAscending;
			sortmodeSubMenuItem.Enabled = true;
			sortModeItem.ChildItems.Add(sortmodeSubMenuItem);

			//ValueDescending SubMenu
			sortmodeSubMenuItem = new CustomContextMenuItem();
			sortmodeSubMenuItem.Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYVALUE_NAME;
			sortmodeSubMenuItem.ActionPerformed += this.contextMenuItem_ActionPerformed_ValueDescending;
			sortmodeSubMenuItem.Enabled = true;
			sortModeItem.ChildItems.Add(sortmodeSubMenuItem);

			contextMenuItems.Add(sortModeItem);
			return contextMenuItems;
		}
		#endregion		

		internal void CheckMonotony()
		{
			this.isMonotone = true;

			for (int i = 0; i < this.itemCollection.Count - 1; i++)
			{
				// The check uses culture-sensitive string.Compare, the same comparison
				// SortByTextAscending uses, so an ascending text sort always leaves isMonotone
				// true. Empty and single-item lists count as monotone.
				if (string.Compare(this.itemCollection[i].Text, this.itemCollection[i + 1].Text) > 0)
				{
					this.isMonotone = false;
					break;
				}
			}
		}

		/// <summary>
		/// Fires the ListChanged event and updates the selection box graphically.
		/// </summary>
		internal void FirePropertyChanged()
		{
			if (this.ListChanged != null)
			{
				this.ListChanged(this, new EventArgs());
			}
			// CountChanged is invoked without a null check, so a handler must be attached before
			// any method that reaches here is called.
			this.CountChanged();
		}

		internal void InitCollection()
		{
			// Items coming from deserialization have no TextChanged handler yet. Without this
			// subscription, text edits would not update IsMonotone.
			foreach (SelectionBoxItem item in this.itemCollection)
			{
				item.SelectionBoxItemTextChanged += this.SelectionBoxItem_TextChanged;
			}

			this.CheckMonotony();

			//values are internally stored as source values, convert it if necessary
			this.SetConversionMode(this.Owner.VariableManager.ValueConversionMode);
		}

		internal void InitializeFromReader(SelectionBoxItemsReader itemsReader)
		{
			// The list is emptied before repopulating. Each reader entry goes through Add, so
			// every item gets the conversion mode, the text handler and a source value before the
			// reader overwrites its data. Each Add also marks the owner modified and fires change
			// events.
			this.itemCollection.RemoveRange(0, this.Count);
			foreach (SelectionBoxItemReader selectionBoxItemReader in itemsReader.ItemReaderList)
			{
				this.Add();
				SelectionBoxItem item = this.itemCollection[this.Count - 1];
				item.InitializeFromReader(selectionBoxItemReader);
			}
		}

		internal void OnActiveStateChanged(ActiveStateChangedEventArgs e)
		{
			foreach (SelectionBoxItem item in this.itemCollection)
			{
				item.Value.Active = e.IsActive;
			}
		}


		/// <summary>
		/// Compares two values (double).
		/// </summary>
		/// <param name="value">value 1 (ValueConverted)</param>
		/// <param name="compareValue">value 2 (ValueSource)</param>
		private bool CompareValues(double value, double compareValue)
		{
			bool result = false;
			double tolerance = 0.0;

			if (this.Owner.VariableManager.DataType == BaseType.Float64 || this.Owner.VariableManager.DataType == BaseType.Float32)
			{
				// The tolerance is relative: the factor times the larger of the two values, with
				// its sign removed at the comparison. For 100 and 100.00001 on a non-float type,
				// the tolerance is 0.00000015 * 100.00001, about 1.5e-5, and the difference of
				// 1e-5 is within it, so they match. Two zeros give a tolerance of 0 and still
				// match.
				tolerance = 0.0000000000000005 * this.GetMaxValue(compareValue, value);
			}
			else
			{
				// The f suffix makes this factor a float, which is widened to double before the
				// multiply. Float64 and Float32 variables use the much tighter factor above.
				tolerance = 0.00000015f * this.GetMaxValue(compareValue, value);
			}

			if (Math.Abs(tolerance) >= Math.Abs(compareValue - value))
			{
				result = true;
			}

			return result;
		}

		private double GetMaxValue(double value1, double value2)
		{
			double result = value1;

			// This picks the larger signed value, not the larger magnitude. For -5 and -3 it
			// returns -3, and Math.Abs below turns that into a tolerance based on 3.
			if (value1.CompareTo(value2) < 0)
			{
				result = value2;
			}

			return result;
		}


		private void SelectionBoxItem_TextChanged()
		{
			this.CheckMonotony();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Minor Code Smell", "S2223", Justification = "Suppress Warning SonarQube S2223 - Economy Of Expressions")]
		private int SortByTextAscending(SelectionBoxItem v1, SelectionBoxItem v2)
		{
			return String.Compare(v1.Text, v2.Text);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Minor Code Smell", "S2223", Justification = "Suppress Warning SonarQube S2223 - Economy Of Expressions")]
		private int SortByTextDescending(SelectionBoxItem v1, SelectionBoxItem v2)
		{
			return String.Compare(v2.Text, v1.Text);
		}

		// Suppressed to keep the code readable for the most without a loss in the code quality.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Suppress warning Figure: If Else statements")]
#pragma warning disable S1066 // Suppress Warning "Mergable If Statements"  
		private int SortByValueAscending(SelectionBoxItem v1, SelectionBoxItem v2)
		{
			// The default of -1 means "v1 first" whenever v1 is not greater and not equal. Equal
			// source values fall back to text order, so ties are ordered predictably. Sorting
			// always uses ValueSource, whatever the current conversion mode.
			int result = -1;

			if (v1.ValueSource > v2.ValueSource)
			{
				result = 1;
			}
			else if (v2.ValueSource == v1.ValueSource)
			{
				result = String.Compare(v1.Text, v2.Text);
			}

			return result;
		}
#pragma warning restore S1066 // Suppress Warning "Mergable If Statements"

		// Suppressed to keep the code readable for the most without a loss in the code quality.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Suppress warning Figure: If Else statements")]
#pragma warning disable S1066 // Suppress Warning "Mergable If Statements"
		private int SortByValueDescending(SelectionBoxItem v1, SelectionBoxItem v2)
		{
			int result = -1;

			if (v1.ValueSource < v2.ValueSource)
			{
				result = 1;
			}
			else if (v2.ValueSource == v1.ValueSource)
			{
				// The operands are swapped so that equal source values are also ordered by
				// descending text.
				result = String.Compare(v2.Text, v1.Text);
			}

			return result;
		}
#pragma warning restore S1066 // Suppress Warning "Mergable If Statements"

		private void contextMenuItem_ActionPerformed_TextAscending(object sender, EventArgs e)
		{
			this.Sort(SelectionBoxSortMode.AscendingByText);
		}

		private void contextMenuItem_ActionPerformed_TextDescending(object sender, EventArgs e)
		{
			this.Sort(SelectionBoxSortMode.DescendingByText);
		}

		private void contextMenuItem_ActionPerformed_ValueAscending(object sender, EventArgs e)
		{
			this.Sort(SelectionBoxSortMode.AscendingByValue);
		}

		private void contextMenuItem_ActionPerformed_ValueDescending(object sender, EventArgs e)
		{
			this.Sort(SelectionBoxSortMode.DescendingByValue);
		}

		public delegate void CountChangedEventHandler();
		public event EventHandler ListChanged;
		public event CountChangedEventHandler CountChanged;

		/// <summary>
		/// Provides the nested ItemEnumerator class which implements the IEnumerator.
		/// </summary>
		[
		ComVisible(true), ClassInterface(ClassInterfaceType.None)
		]
		public  class ItemCollectionAutomationEnumerator : IEnumerator
		{
			/// <summary>
			/// Elements are reached through IViSelectionBoxItems rather than the list, so every
			/// access follows the STA and validity rules of the automation members.
			/// </summary>
			private readonly IViSelectionBoxItems collection;
			/// <summary>
			/// -1 is the position before the first element. Current must not be read until MoveNext
			/// has returned true.
			/// </summary>
			private int index = -1;

			public ItemCollectionAutomationEnumerator(IViSelectionBoxItems collection)
			{
				this.collection = collection;
			}

			#region IEnumerator
			public object Current 
			{
				get
				{
					return this.collection.Item(this.index);
				}
			}

			public bool MoveNext()
			{
				bool result = false;
				// Count is read through the automation interface on every step, so each step is
				// marshaled and validity-checked. If the collection shrinks during enumeration,
				// iteration ends early.
				if (this.index < this.collection.Count - 1)
				{
					this.index++;
					result = true;
				}
				return (result);
			}

			public void Reset()
			{
				this.index = -1;
			}
			#endregion
		}
	}
}
