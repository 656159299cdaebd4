// Plain stand-in for the vendor's grid control (RadGrid and its table view, columns, items and event
// arguments), written from the WebForms pages' calls. It renders a plain HTML table, binds the DataSource the
// pages hand it in NeedDataSource, keeps its rows across postbacks in view state, raises the item and command
// events the pages handle, and ExportToExcel writes the rows to the response as an HTML table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Shows a data source as an HTML table with paging, sorting, column filters, edit and insert
    /// forms, selection check boxes and an Excel export, through RadGrid and its single
    /// GridTableView. RadGrid.Rebind raises NeedDataSource and hands the DataSource to BindData,
    /// which filters, sorts and pages the rows in memory, stores the page's data keys and row count
    /// in view state, and builds the items while raising ItemCreated and ItemDataBound. On a
    /// postback, CreateChildControls rebuilds that many empty rows from view state so their buttons
    /// can raise events. Those events bubble up through GridItem as GridCommandEventArgs, while
    /// header, pager, command bar and filter links post back through RaisePostBackEvent, and both
    /// routes end in HandleCommand, which raises ItemCommand before acting on the command.
    /// </summary>
    public enum GridCommandItemDisplay { None, Top, Bottom, TopAndBottom }

    public enum GridSortOrder { None, Ascending, Descending }

    public enum GridItemType { Item, AlternatingItem, Header, CommandItem, Pager, EditFormItem }

    public enum GridKnownFunction
    {
        NoFilter, Contains, DoesNotContain, StartsWith, EndsWith, EqualTo, NotEqualTo,
        GreaterThan, LessThan, GreaterThanOrEqualTo, LessThanOrEqualTo
    }

    public enum GridButtonColumnType { LinkButton, PushButton, ImageButton }

    // ---------------------------------------------------------------- event arguments

    public class GridNeedDataSourceEventArgs : EventArgs
    {
    }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }
        public GridItem Item { get; private set; }
    }

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, object commandSource, CommandEventArgs originalArgs)
            : base(originalArgs)
        {
            Item = item;
            CommandSource = commandSource;
        }

        public GridItem Item { get; private set; }
        public object CommandSource { get; private set; }
        public bool Canceled { get; set; }
    }

    public class GridSortCommandEventArgs : GridCommandEventArgs
    {
        public GridSortCommandEventArgs(GridItem item, object commandSource, CommandEventArgs originalArgs)
            : base(item, commandSource, originalArgs) { }

        public string SortExpression { get { return Convert.ToString(CommandArgument); } }
        public GridSortOrder NewSortOrder { get; internal set; }
    }

    // ---------------------------------------------------------------- settings

    public class GridExportSettings
    {
        public bool IgnorePaging { get; set; }
        public bool ExportOnlyData { get; set; }
        public bool OpenInNewWindow { get; set; }
        public string FileName { get; set; }
    }

    public class GridCommandItemSettings
    {
        public GridCommandItemSettings() { ShowAddNewRecordButton = true; }

        public bool ShowAddNewRecordButton { get; set; }
        public bool ShowExportToExcelButton { get; set; }
    }

    [ParseChildren(true)]
    public class GridEditFormSettings
    {
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridEditFormItem))]
        public ITemplate FormTemplate { get; set; }
    }

    public class GridSortExpression
    {
        public string FieldName { get; set; }
        public GridSortOrder SortOrder { get; set; }
    }

    public class GridSortExpressionCollection : Collection<GridSortExpression>
    {
        public GridSortExpression Find(string fieldName)
        {
            return this.FirstOrDefault(s => string.Equals(s.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        public string GetSortString()
        {
            return string.Join(", ", this.Where(s => s.SortOrder != GridSortOrder.None)
                .Select(s => s.FieldName + (s.SortOrder == GridSortOrder.Descending ? " DESC" : " ASC")));
        }
    }

    public class GridPagingManager
    {
        internal GridPagingManager(GridTableView view)
        {
            DataSourceCount = view.DataSourceCount;
            PageSize = view.PageSize;
            CurrentPageIndex = view.CurrentPageIndex;
            PageCount = view.PageCount;
        }

        public int DataSourceCount { get; private set; }
        public int PageSize { get; private set; }
        public int CurrentPageIndex { get; private set; }
        public int PageCount { get; private set; }
    }

    /// <summary>The data key values of the rows on the current page, one Hashtable per row.</summary>
    public class GridDataKeyArray : IEnumerable<Hashtable>
    {
        private readonly ArrayList _keys;
        internal GridDataKeyArray(ArrayList keys) { _keys = keys ?? new ArrayList(); }

        public Hashtable this[int index]
        {
            get { return index >= 0 && index < _keys.Count ? (Hashtable)_keys[index] : null; }
        }

        public int Count { get { return _keys.Count; } }

        public IEnumerator<Hashtable> GetEnumerator() { return _keys.Cast<Hashtable>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // ---------------------------------------------------------------- items

    public class GridItem : TableRow, INamingContainer, IDataItemContainer
    {
        internal GridItem(GridTableView owner, GridItemType itemType, int itemIndex)
        {
            OwnerTableView = owner;
            ItemType = itemType;
            ItemIndex = itemIndex;
        }

        public GridTableView OwnerTableView { get; private set; }
        public GridItemType ItemType { get; private set; }
        public int ItemIndex { get; private set; }
        public object DataItem { get; set; }

        int IDataItemContainer.DataItemIndex { get { return ItemIndex; } }
        int IDataItemContainer.DisplayIndex { get { return ItemIndex; } }

        internal CheckBox SelectCheckBox { get; set; }

        public virtual bool IsInEditMode { get { return false; } }

        /// <summary>Whether the row is selected; rows with a select column follow their check box.</summary>
        public bool Selected
        {
            get
            {
                if (SelectCheckBox != null)
                    return SelectCheckBox.Checked;
                object o = ViewState["Selected"];
                return o != null && (bool)o;
            }
            set
            {
                ViewState["Selected"] = value;
                if (SelectCheckBox != null)
                    SelectCheckBox.Checked = value;
            }
        }

        /// <summary>Puts the row in (or takes it out of) edit mode; the form shows after the next Rebind.</summary>
        public bool Edit
        {
            get { return ItemIndex >= 0 && OwnerTableView.EditIndex == ItemIndex; }
            set
            {
                if (value)
                    OwnerTableView.EditIndex = ItemIndex;
                else if (OwnerTableView.EditIndex == ItemIndex)
                    OwnerTableView.EditIndex = -1;
            }
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs ce = args as CommandEventArgs;
            if (ce != null && !(args is GridCommandEventArgs))
            {
                RaiseBubbleEvent(this, new GridCommandEventArgs(this, source, ce));
                return true;
            }
            return false;
        }
    }

    public class GridEditableItem : GridItem
    {
        internal GridEditableItem(GridTableView owner, GridItemType itemType, int itemIndex)
            : base(owner, itemType, itemIndex) { }

        /// <summary>The cell of the column with the given UniqueName.</summary>
        public TableCell this[string columnUniqueName]
        {
            get
            {
                int index = OwnerTableView.IndexOfRenderColumn(columnUniqueName);
                if (index < 0 || index >= Cells.Count)
                    throw new ArgumentException("The grid has no column with UniqueName '" + columnUniqueName + "'.");
                return Cells[index];
            }
        }

        public TableCell this[GridColumn column] { get { return this[column.UniqueName]; } }
    }

    public class GridDataItem : GridEditableItem
    {
        internal GridDataItem(GridTableView owner, int itemIndex)
            : base(owner, itemIndex % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem, itemIndex) { }

        public override bool IsInEditMode { get { return Edit; } }

        public object GetDataKeyValue(string keyName)
        {
            Hashtable keys = OwnerTableView.DataKeyValues[ItemIndex];
            return keys == null ? null : keys[keyName];
        }
    }

    public class GridEditFormItem : GridEditableItem
    {
        internal GridEditFormItem(GridTableView owner, int itemIndex)
            : base(owner, GridItemType.EditFormItem, itemIndex) { }

        public override bool IsInEditMode { get { return true; } }
    }

    /// <summary>The form shown for a new record (InitInsert); its ItemIndex is -1.</summary>
    public class GridEditFormInsertItem : GridEditFormItem
    {
        internal GridEditFormInsertItem(GridTableView owner) : base(owner, -1) { }
    }

    public class GridHeaderItem : GridItem
    {
        internal GridHeaderItem(GridTableView owner) : base(owner, GridItemType.Header, -1) { }
    }

    public class GridCommandItem : GridItem
    {
        internal GridCommandItem(GridTableView owner) : base(owner, GridItemType.CommandItem, -1) { }
    }

    public class GridPagerItem : GridItem
    {
        internal GridPagerItem(GridTableView owner) : base(owner, GridItemType.Pager, -1) { }

        public GridPagingManager Paging { get { return new GridPagingManager(OwnerTableView); } }
    }

    // ---------------------------------------------------------------- columns

    [ParseChildren(true)]
    public abstract class GridColumn : IStateManager
    {
        private readonly StateBag _viewState = new StateBag();
        private bool _tracking;

        protected StateBag ViewState { get { return _viewState; } }

        public GridTableView Owner { get; internal set; }

        public virtual string UniqueName
        {
            get
            {
                string name = (string)ViewState["UniqueName"];
                if (!string.IsNullOrEmpty(name))
                    return name;
                if (!string.IsNullOrEmpty(DataFieldName))
                    return DataFieldName;
                int index = Owner == null ? -1 : Owner.IndexOfRenderColumn(this);
                return GetType().Name + index.ToString(CultureInfo.InvariantCulture);
            }
            set { ViewState["UniqueName"] = value; }
        }

        public string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? ""; }
            set { ViewState["HeaderText"] = value; }
        }

        public virtual string SortExpression
        {
            get { return (string)ViewState["SortExpression"] ?? DataFieldName ?? ""; }
            set { ViewState["SortExpression"] = value; }
        }

        public bool Visible
        {
            get { object o = ViewState["Visible"]; return o == null || (bool)o; }
            set { ViewState["Visible"] = value; }
        }

        /// <summary>False keeps the column in the page (and the export) but hides it.</summary>
        public bool Display
        {
            get { object o = ViewState["Display"]; return o == null || (bool)o; }
            set { ViewState["Display"] = value; }
        }

        public bool AllowFiltering
        {
            get { object o = ViewState["AllowFiltering"]; return o == null || (bool)o; }
            set { ViewState["AllowFiltering"] = value; }
        }

        public bool AllowSorting
        {
            get { object o = ViewState["AllowSorting"]; return o == null || (bool)o; }
            set { ViewState["AllowSorting"] = value; }
        }

        public GridKnownFunction CurrentFilterFunction
        {
            get { object o = ViewState["CurrentFilterFunction"]; return o == null ? GridKnownFunction.NoFilter : (GridKnownFunction)o; }
            set { ViewState["CurrentFilterFunction"] = value; }
        }

        public string CurrentFilterValue
        {
            get { return (string)ViewState["CurrentFilterValue"] ?? ""; }
            set { ViewState["CurrentFilterValue"] = value; }
        }

        /// <summary>The data field the column shows, sorts and filters on (null when it has none).</summary>
        internal virtual string DataFieldName { get { return null; } }

        /// <summary>Columns holding buttons or check boxes for selection are left out of the export.</summary>
        internal virtual bool IsDataColumn { get { return true; } }

        internal virtual void InitializeCell(TableCell cell, GridItem item) { }

        internal virtual void PopulateCell(TableCell cell, GridItem item, object dataItem) { }

        internal static object Eval(object dataItem, string field)
        {
            if (dataItem == null || string.IsNullOrEmpty(field))
                return null;
            object value = DataBinder.Eval(dataItem, field);
            return value == DBNull.Value ? null : value;
        }

        internal static string Format(object value, string format)
        {
            if (value == null)
                return "";
            if (!string.IsNullOrEmpty(format))
                return string.Format(CultureInfo.CurrentCulture, format, value);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        bool IStateManager.IsTrackingViewState { get { return _tracking; } }
        void IStateManager.LoadViewState(object state) { if (state != null) ((IStateManager)_viewState).LoadViewState(state); }
        object IStateManager.SaveViewState() { return ((IStateManager)_viewState).SaveViewState(); }
        void IStateManager.TrackViewState() { _tracking = true; ((IStateManager)_viewState).TrackViewState(); }
    }

    public class GridBoundColumn : GridColumn
    {
        public string DataField { get { return (string)ViewState["DataField"] ?? ""; } set { ViewState["DataField"] = value; } }
        public string DataFormatString { get; set; }

        internal override string DataFieldName { get { return string.IsNullOrEmpty(DataField) ? null : DataField; } }

        internal override void PopulateCell(TableCell cell, GridItem item, object dataItem)
        {
            cell.Text = Format(Eval(dataItem, DataField), DataFormatString);
        }
    }

    public class GridCheckBoxColumn : GridColumn
    {
        public string DataField { get { return (string)ViewState["DataField"] ?? ""; } set { ViewState["DataField"] = value; } }

        internal override string DataFieldName { get { return string.IsNullOrEmpty(DataField) ? null : DataField; } }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            cell.Controls.Add(new CheckBox { Enabled = false });
        }

        internal override void PopulateCell(TableCell cell, GridItem item, object dataItem)
        {
            object value = Eval(dataItem, DataField);
            bool isChecked = false;
            if (value is bool)
                isChecked = (bool)value;
            else if (value is string)
                isChecked = ((string)value).Trim() == "1" || string.Equals(((string)value).Trim(), "true", StringComparison.OrdinalIgnoreCase);
            else if (value != null)
                isChecked = Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0m;
            ((CheckBox)cell.Controls[0]).Checked = isChecked;
        }
    }

    /// <summary>A link per row; the page sets its NavigateUrl when the row is created.</summary>
    public class GridHyperLinkColumn : GridColumn
    {
        public string Text { get; set; }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            cell.Controls.Add(new HyperLink { Text = Text ?? "" });
        }
    }

    public class GridTemplateColumn : GridColumn
    {
        /// <summary>Field used for sorting and filtering the column.</summary>
        public string DataField { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem))]
        public ITemplate ItemTemplate { get; set; }

        internal override string DataFieldName { get { return string.IsNullOrEmpty(DataField) ? null : DataField; } }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            if (ItemTemplate != null)
                ItemTemplate.InstantiateIn(cell);
        }
    }

    /// <summary>A button per row that raises the grid's ItemCommand with its CommandName (Delete, Select...).</summary>
    public class GridButtonColumn : GridColumn
    {
        public string CommandName { get; set; }
        public string Text { get; set; }
        public string ImageUrl { get; set; }
        public string ConfirmText { get; set; }
        public GridButtonColumnType ButtonType { get; set; }

        internal override bool IsDataColumn { get { return false; } }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            // A fixed id: an automatic one can come out differently when the row is rebuilt on the postback (template
            // cells before it), and then the click does not find its button.
            Control button = CreateButton(ButtonType, CommandName, Text ?? CommandName, ImageUrl, ConfirmText);
            button.ID = UniqueName;
            cell.Controls.Add(button);
        }

        internal static Control CreateButton(GridButtonColumnType type, string commandName, string text, string imageUrl, string confirmText)
        {
            string onClick = string.IsNullOrEmpty(confirmText) ? null
                : "if(!confirm('" + HttpUtility.JavaScriptStringEncode(confirmText) + "')) return false;";
            switch (type)
            {
                case GridButtonColumnType.ImageButton:
                    return new ImageButton { CommandName = commandName ?? "", ImageUrl = imageUrl ?? "", AlternateText = text ?? "", ToolTip = text ?? "", OnClientClick = onClick, CausesValidation = false };
                case GridButtonColumnType.PushButton:
                    return new Button { CommandName = commandName ?? "", Text = text ?? "", OnClientClick = onClick, CausesValidation = false };
                default:
                    return new LinkButton { CommandName = commandName ?? "", Text = text ?? "", OnClientClick = onClick, CausesValidation = false };
            }
        }
    }

    /// <summary>A button per row that opens the row's edit form (command "Edit").</summary>
    public class GridEditCommandColumn : GridColumn
    {
        public string EditImageUrl { get; set; }
        public GridButtonColumnType ButtonType { get; set; }

        internal override bool IsDataColumn { get { return false; } }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            cell.Controls.Add(GridButtonColumn.CreateButton(ButtonType, "Edit", "Edit", EditImageUrl, null));
        }
    }

    /// <summary>A check box per row; the checked rows make up RadGrid.SelectedItems.</summary>
    public class GridClientSelectColumn : GridColumn
    {
        internal override bool IsDataColumn { get { return false; } }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            CheckBox box = new CheckBox { ID = "SelectCheckBox" };
            box.InputAttributes["data-rowselect"] = "1";
            cell.Controls.Add(box);
            item.SelectCheckBox = box;
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridTableView _owner;
        internal GridColumnCollection(GridTableView owner) { _owner = owner; }

        public GridColumn FindByUniqueName(string uniqueName)
        {
            return this.FirstOrDefault(c => string.Equals(c.UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase));
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
            if (_owner.IsTracking)
                ((IStateManager)item).TrackViewState();
        }

        internal void TrackViewState()
        {
            foreach (GridColumn column in this)
                ((IStateManager)column).TrackViewState();
        }

        internal object SaveViewState()
        {
            object[] states = this.Select(c => ((IStateManager)c).SaveViewState()).ToArray();
            return states.Any(s => s != null) ? states : null;
        }

        internal void LoadViewState(object state)
        {
            object[] states = state as object[];
            if (states == null)
                return;
            for (int i = 0; i < states.Length && i < Count; i++)
                ((IStateManager)this[i]).LoadViewState(states[i]);
        }
    }

    public class GridItemCollection : List<GridItem>
    {
        internal GridItemCollection(IEnumerable<GridItem> items) : base(items) { }
    }

    public class GridDataItemCollection : List<GridDataItem>
    {
        internal GridDataItemCollection(IEnumerable<GridDataItem> items) : base(items) { }
    }

    // ---------------------------------------------------------------- table view

    /// <summary>The grid's table: columns, keys, paging, sorting, filtering, edit forms and the rows themselves.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class GridTableView : WebControl, INamingContainer, IPostBackEventHandler
    {
        private GridColumnCollection _columns;
        private readonly GridSortExpressionCollection _sortExpressions = new GridSortExpressionCollection();
        private List<GridColumn> _autoColumns = new List<GridColumn>();
        private readonly GridCommandItemSettings _commandItemSettings = new GridCommandItemSettings();
        private readonly GridEditFormSettings _editFormSettings = new GridEditFormSettings();

        internal GridTableView(RadGrid owner) : base(HtmlTextWriterTag.Table)
        {
            OwnerGrid = owner;
            _columns = new GridColumnCollection(this);
        }

        public RadGrid OwnerGrid { get; private set; }

        internal bool IsTracking { get { return IsTrackingViewState; } }

        [PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false)]
        public GridColumnCollection Columns { get { return _columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridCommandItemSettings CommandItemSettings { get { return _commandItemSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEditFormSettings EditFormSettings { get { return _editFormSettings; } }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridCommandItem))]
        public ITemplate CommandItemTemplate { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridPagerItem))]
        public ITemplate PagerTemplate { get; set; }

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames
        {
            get { return (string[])ViewState["DataKeyNames"] ?? new string[0]; }
            set { ViewState["DataKeyNames"] = value; }
        }

        public GridDataKeyArray DataKeyValues { get { return new GridDataKeyArray((ArrayList)ViewState["_keys"]); } }

        public GridCommandItemDisplay CommandItemDisplay
        {
            get { object o = ViewState["CommandItemDisplay"]; return o == null ? GridCommandItemDisplay.None : (GridCommandItemDisplay)o; }
            set { ViewState["CommandItemDisplay"] = value; }
        }

        public bool AllowPaging { get { return GetBool("AllowPaging", false); } set { ViewState["AllowPaging"] = value; } }
        public bool AllowCustomPaging { get { return GetBool("AllowCustomPaging", false); } set { ViewState["AllowCustomPaging"] = value; } }
        public bool AllowSorting { get { return GetBool("AllowSorting", false); } set { ViewState["AllowSorting"] = value; } }
        public bool AllowFilteringByColumn { get { return GetBool("AllowFilteringByColumn", false); } set { ViewState["AllowFilteringByColumn"] = value; } }
        public bool AutoGenerateColumns { get { return GetBool("AutoGenerateColumns", true); } set { ViewState["AutoGenerateColumns"] = value; } }

        public int PageSize
        {
            get { object o = ViewState["PageSize"]; return o == null ? 10 : (int)o; }
            set { ViewState["PageSize"] = value > 0 ? value : 10; }
        }

        public int CurrentPageIndex
        {
            get { object o = ViewState["CurrentPageIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["CurrentPageIndex"] = Math.Max(0, value); }
        }

        /// <summary>Total record count when the page supplies one page at a time (AllowCustomPaging).</summary>
        public int VirtualItemCount
        {
            get { object o = ViewState["VirtualItemCount"]; return o == null ? 0 : (int)o; }
            set { ViewState["VirtualItemCount"] = value; }
        }

        /// <summary>The column filters as a where-clause fragment, e.g. "(EmployeeCode LIKE '%12%')".</summary>
        public string FilterExpression
        {
            get { return (string)ViewState["FilterExpression"] ?? ""; }
            set { ViewState["FilterExpression"] = value; }
        }

        public GridSortExpressionCollection SortExpressions { get { return _sortExpressions; } }

        public bool IsItemInserted
        {
            get { return GetBool("_inserted", false); }
            set { ViewState["_inserted"] = value; }
        }

        internal int EditIndex
        {
            get { object o = ViewState["_edit"]; return o == null ? -1 : (int)o; }
            set { ViewState["_edit"] = value; }
        }

        /// <summary>Rows in the data source after filtering (or VirtualItemCount with custom paging).</summary>
        internal int DataSourceCount
        {
            get { object o = ViewState["_count"]; return o == null ? 0 : (int)o; }
            set { ViewState["_count"] = value; }
        }

        internal int PageCount
        {
            get { return AllowPaging ? Math.Max(1, (DataSourceCount + PageSize - 1) / PageSize) : 1; }
        }

        internal bool HasBound { get { return ViewState["_rows"] != null; } }

        public GridColumn[] RenderColumns { get { return _columns.Concat(_autoColumns).ToArray(); } }

        public GridColumn GetColumn(string uniqueName)
        {
            return RenderColumns.FirstOrDefault(c => string.Equals(c.UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase));
        }

        internal int IndexOfRenderColumn(string uniqueName)
        {
            GridColumn[] columns = RenderColumns;
            for (int i = 0; i < columns.Length; i++)
                if (string.Equals(columns[i].UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        internal int IndexOfRenderColumn(GridColumn column)
        {
            return Array.IndexOf(RenderColumns, column);
        }

        public GridDataItemCollection Items
        {
            get
            {
                EnsureChildControls();
                return new GridDataItemCollection(Controls.OfType<GridDataItem>());
            }
        }

        public GridItem[] GetItems(params GridItemType[] itemTypes)
        {
            EnsureChildControls();
            return Controls.OfType<GridItem>().Where(i => itemTypes.Contains(i.ItemType)).ToArray();
        }

        public void Rebind() { OwnerGrid.Rebind(); }

        private bool GetBool(string key, bool defaultValue)
        {
            object o = ViewState[key];
            return o == null ? defaultValue : (bool)o;
        }

        // ------------------------------------------------------------ state

        protected override void TrackViewState()
        {
            base.TrackViewState();
            _columns.TrackViewState();
        }

        protected override object SaveViewState()
        {
            ViewState["_sort"] = _sortExpressions.GetSortString();
            ViewState["_auto"] = _autoColumns.Select(c => ((GridBoundColumn)c).DataField).ToArray();
            object baseState = base.SaveViewState();
            object columnState = _columns.SaveViewState();
            return baseState == null && columnState == null ? null : new object[] { baseState, columnState };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = savedState as object[];
            if (state == null)
                return;
            base.LoadViewState(state[0]);
            _columns.LoadViewState(state[1]);

            _sortExpressions.Clear();
            foreach (string part in ((string)ViewState["_sort"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] words = part.Trim().Split(' ');
                _sortExpressions.Add(new GridSortExpression
                {
                    FieldName = words[0],
                    SortOrder = words.Length > 1 && words[1] == "DESC" ? GridSortOrder.Descending : GridSortOrder.Ascending
                });
            }
            _autoColumns = ((string[])ViewState["_auto"] ?? new string[0])
                .Select(f => (GridColumn)new GridBoundColumn { DataField = f, HeaderText = f, Owner = this }).ToList();
        }

        /// <summary>On a postback the rows are rebuilt from view state, so their controls raise their events.</summary>
        protected override void CreateChildControls()
        {
            Controls.Clear();
            object rows = ViewState["_rows"];
            if (rows != null)
                CreateItems(Enumerable.Repeat<object>(null, (int)rows).ToList(), false);
        }

        // ------------------------------------------------------------ binding

        internal void BindData(object dataSource, bool ignorePaging)
        {
            List<object> rows = ToRows(dataSource);

            if (AutoGenerateColumns)
            {
                string[] fields = FieldNames(dataSource, rows);
                _autoColumns = fields.Where(f => _columns.All(c => !string.Equals(c.UniqueName, f, StringComparison.OrdinalIgnoreCase)))
                    .Select(f => (GridColumn)new GridBoundColumn { DataField = f, HeaderText = f, Owner = this }).ToList();
            }
            else
                _autoColumns = new List<GridColumn>();

            rows = ApplyFilters(rows);
            rows = ApplySort(rows);

            if (AllowPaging && AllowCustomPaging && !ignorePaging)
                DataSourceCount = VirtualItemCount;
            else
            {
                DataSourceCount = rows.Count;
                if (AllowPaging && !ignorePaging)
                {
                    if (CurrentPageIndex >= PageCount)
                        CurrentPageIndex = PageCount - 1;
                    rows = rows.Skip(CurrentPageIndex * PageSize).Take(PageSize).ToList();
                }
            }

            string[] keyNames = DataKeyNames;
            ArrayList keys = new ArrayList();
            foreach (object row in rows)
            {
                Hashtable key = new Hashtable();
                foreach (string name in keyNames)
                    key[name] = DataBinder.Eval(row, name.Trim()); // a NULL key stays DBNull, as the grid gives it
                keys.Add(key);
            }
            ViewState["_keys"] = keys;
            ViewState["_rows"] = rows.Count;

            Controls.Clear();
            ClearChildViewState();
            CreateItems(rows, true);
            ChildControlsCreated = true;
        }

        private static List<object> ToRows(object dataSource)
        {
            if (dataSource == null)
                return new List<object>();
            IEnumerable items = RadComboBox.DataList(dataSource) as IEnumerable;
            if (items == null || dataSource is string)
                throw new InvalidOperationException("The grid's DataSource must be a list, a DataTable, a DataView or a DataSet.");
            return items.Cast<object>().ToList();
        }

        private static string[] FieldNames(object dataSource, List<object> rows)
        {
            DataView view = RadComboBox.DataList(dataSource) as DataView;
            if (view != null)
                return view.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            if (rows.Count == 0)
                return new string[0];
            return TypeDescriptor.GetProperties(rows[0]).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
        }

        private List<object> ApplyFilters(List<object> rows)
        {
            foreach (GridColumn column in RenderColumns)
            {
                if (column.CurrentFilterFunction == GridKnownFunction.NoFilter || column.DataFieldName == null)
                    continue;
                GridColumn c = column;
                rows = rows.Where(r => Matches(GridColumn.Eval(r, c.DataFieldName), c.CurrentFilterFunction, c.CurrentFilterValue)).ToList();
            }
            return rows;
        }

        private static bool Matches(object value, GridKnownFunction function, string filterValue)
        {
            string text = value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
            StringComparison ic = StringComparison.CurrentCultureIgnoreCase;
            switch (function)
            {
                case GridKnownFunction.Contains: return text.IndexOf(filterValue, ic) >= 0;
                case GridKnownFunction.DoesNotContain: return text.IndexOf(filterValue, ic) < 0;
                case GridKnownFunction.StartsWith: return text.StartsWith(filterValue, ic);
                case GridKnownFunction.EndsWith: return text.EndsWith(filterValue, ic);
            }
            int comparison = Compare(value, text, filterValue);
            switch (function)
            {
                case GridKnownFunction.EqualTo: return comparison == 0;
                case GridKnownFunction.NotEqualTo: return comparison != 0;
                case GridKnownFunction.GreaterThan: return comparison > 0;
                case GridKnownFunction.LessThan: return comparison < 0;
                case GridKnownFunction.GreaterThanOrEqualTo: return comparison >= 0;
                case GridKnownFunction.LessThanOrEqualTo: return comparison <= 0;
            }
            return true;
        }

        private static int Compare(object value, string text, string filterValue)
        {
            decimal d1, d2;
            DateTime t1, t2;
            if (value is DateTime && DateTime.TryParse(filterValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out t2))
                return ((DateTime)value).CompareTo(t2);
            if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out d1)
                && decimal.TryParse(filterValue, NumberStyles.Any, CultureInfo.CurrentCulture, out d2))
                return d1.CompareTo(d2);
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out t1)
                && DateTime.TryParse(filterValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out t2))
                return t1.CompareTo(t2);
            return string.Compare(text, filterValue, StringComparison.CurrentCultureIgnoreCase);
        }

        private List<object> ApplySort(List<object> rows)
        {
            IOrderedEnumerable<object> ordered = null;
            foreach (GridSortExpression sort in _sortExpressions.Where(s => s.SortOrder != GridSortOrder.None))
            {
                string field = sort.FieldName;
                Func<object, object> key = r => GridColumn.Eval(r, field);
                bool desc = sort.SortOrder == GridSortOrder.Descending;
                IComparer<object> comparer = Comparer<object>.Create(CompareValues);
                ordered = ordered == null
                    ? (desc ? rows.OrderByDescending(key, comparer) : rows.OrderBy(key, comparer))
                    : (desc ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
            }
            return ordered == null ? rows : ordered.ToList();
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            if (a.GetType() == b.GetType() && a is IComparable)
                return ((IComparable)a).CompareTo(b);
            return string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
        }

        private void CreateItems(List<object> rows, bool dataBinding)
        {
            GridColumn[] columns = RenderColumns;

            AddItem(new GridHeaderItem(this), null, false);

            GridCommandItem commandItem = new GridCommandItem(this);
            TableCell commandCell = new TableCell();
            commandItem.Cells.Add(commandCell);
            if (CommandItemTemplate != null)
                CommandItemTemplate.InstantiateIn(commandCell);
            AddItem(commandItem, null, dataBinding);

            if (IsItemInserted)
                AddEditForm(new GridEditFormInsertItem(this), null, dataBinding);

            for (int i = 0; i < rows.Count; i++)
            {
                GridDataItem item = new GridDataItem(this, i);
                foreach (GridColumn column in columns)
                {
                    TableCell cell = new TableCell();
                    column.InitializeCell(cell, item);
                    item.Cells.Add(cell);
                }
                item.DataItem = rows[i];
                OwnerGrid.RaiseItemCreated(item);
                Controls.Add(item);
                if (dataBinding)
                {
                    item.DataBind();
                    for (int c = 0; c < columns.Length; c++)
                        columns[c].PopulateCell(item.Cells[c], item, rows[i]);
                    OwnerGrid.RaiseItemDataBound(item);
                }

                if (EditIndex == i)
                    AddEditForm(new GridEditFormItem(this, i), rows[i], dataBinding);
            }

            if (AllowPaging)
            {
                GridPagerItem pager = new GridPagerItem(this);
                TableCell pagerCell = new TableCell();
                pager.Cells.Add(pagerCell);
                if (PagerTemplate != null)
                    PagerTemplate.InstantiateIn(pagerCell);
                AddItem(pager, null, dataBinding);
            }
        }

        private void AddEditForm(GridEditFormItem form, object dataItem, bool dataBinding)
        {
            TableCell cell = new TableCell();
            form.Cells.Add(cell);
            if (EditFormSettings.FormTemplate != null)
                EditFormSettings.FormTemplate.InstantiateIn(cell);
            AddItem(form, dataItem, dataBinding);
        }

        private void AddItem(GridItem item, object dataItem, bool dataBinding)
        {
            item.DataItem = dataItem;
            OwnerGrid.RaiseItemCreated(item);
            Controls.Add(item);
            // Header items are left out of data binding here, so ItemDataBound never sees a
            // GridHeaderItem in this stub, unlike Telerik's RadGrid, which also raises
            // ItemDataBound for the header item.
            if (dataBinding && !(item is GridHeaderItem))
            {
                item.DataBind();
                OwnerGrid.RaiseItemDataBound(item);
            }
        }

        // ------------------------------------------------------------ commands

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            GridCommandEventArgs command = args as GridCommandEventArgs;
            if (command != null)
            {
                HandleCommand(command);
                return true;
            }
            RadComboBox combo = source as RadComboBox;
            if (combo != null && args is RadComboBoxSelectedIndexChangedEventArgs && combo.NamingContainer is GridPagerItem)
            {
                int size;
                if (int.TryParse(combo.SelectedValue, out size) && size > 0 && size != PageSize)
                {
                    PageSize = size;
                    CurrentPageIndex = 0;
                    Rebind();
                }
                return true;
            }
            return false;
        }

        /// <summary>Header sort links, the default pager and command bar and the filter row post back here.</summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            EnsureChildControls();
            int split = eventArgument.IndexOf('$');
            string name = split < 0 ? eventArgument : eventArgument.Substring(0, split);
            string argument = split < 0 ? "" : eventArgument.Substring(split + 1);

            GridItemType type = name == "Sort" ? GridItemType.Header : name == "Page" ? GridItemType.Pager : GridItemType.CommandItem;
            GridItem item = GetItems(type).FirstOrDefault();
            if (name == "Filter")
                ReadFilters();
            HandleCommand(new GridCommandEventArgs(item, this, new CommandEventArgs(name, argument)));
        }

        private void HandleCommand(GridCommandEventArgs e)
        {
            OwnerGrid.RaiseItemCommand(e);
            if (e.Canceled)
                return;

            // Only the command names listed below get built-in handling. ExportToExcel, which the
            // default command bar posts, only reaches ItemCommand in this stub, so nothing is
            // exported unless the page calls ExportToExcel itself, unlike Telerik, where that
            // command starts the export on its own.
            switch (e.CommandName)
            {
                case "Edit":
                    EditIndex = e.Item.ItemIndex;
                    IsItemInserted = false;
                    Rebind();
                    break;
                case "Cancel":
                    EditIndex = -1;
                    IsItemInserted = false;
                    Rebind();
                    break;
                case "InitInsert":
                    EditIndex = -1;
                    IsItemInserted = true;
                    Rebind();
                    break;
                // Update raises UpdateCommand for the insert form as well, and then closes
                // whichever form sent it. Telerik uses PerformInsert and InsertCommand for the
                // insert form, but in this stub PerformInsert falls through the switch and only
                // raises ItemCommand.
                case "Update":
                    OwnerGrid.RaiseUpdateCommand(e);
                    if (!e.Canceled)
                    {
                        if (e.Item is GridEditFormInsertItem) IsItemInserted = false; else EditIndex = -1;
                        Rebind();
                    }
                    break;
                case "Delete":
                    OwnerGrid.RaiseDeleteCommand(e);
                    if (!e.Canceled)
                        Rebind();
                    break;
                case "RebindGrid":
                case "Filter":
                    Rebind();
                    break;
                case "Page":
                    ChangePage(e);
                    break;
                case "Sort":
                    ChangeSort(e);
                    break;
            }
        }

        private void ChangePage(GridCommandEventArgs e)
        {
            string argument = Convert.ToString(e.CommandArgument);
            int index = CurrentPageIndex;
            if (argument == "First") index = 0;
            else if (argument == "Prev") index = index - 1;
            else if (argument == "Next") index = index + 1;
            else if (argument == "Last") index = PageCount - 1;
            else if (int.TryParse(argument, out index)) index = index - 1;
            index = Math.Max(0, Math.Min(index, PageCount - 1));
            CurrentPageIndex = index;
            Rebind();
        }

        private void ChangeSort(GridCommandEventArgs e)
        {
            string field = Convert.ToString(e.CommandArgument);
            GridSortExpression current = _sortExpressions.Find(field);
            GridSortOrder oldOrder = current == null ? GridSortOrder.None : current.SortOrder;
            GridSortOrder newOrder = oldOrder == GridSortOrder.None ? GridSortOrder.Ascending
                : oldOrder == GridSortOrder.Ascending ? GridSortOrder.Descending : GridSortOrder.None;

            GridSortCommandEventArgs args = new GridSortCommandEventArgs(e.Item, e.CommandSource, e) { NewSortOrder = newOrder };
            OwnerGrid.RaiseSortCommand(args);
            if (args.Canceled)
                return;
            _sortExpressions.Clear();
            if (newOrder != GridSortOrder.None)
                _sortExpressions.Add(new GridSortExpression { FieldName = field, SortOrder = newOrder });
            Rebind();
        }

        /// <summary>Reads the filter row's posted inputs into the columns and rebuilds FilterExpression.</summary>
        private void ReadFilters()
        {
            GridColumn[] columns = RenderColumns;
            List<string> parts = new List<string>();
            for (int i = 0; i < columns.Length; i++)
            {
                GridColumn column = columns[i];
                if (!IsFilterable(column))
                    continue;
                string value = (Page.Request.Form[UniqueID + "$flt" + i] ?? "").Trim();
                GridKnownFunction function;
                if (!Enum.TryParse(Page.Request.Form[UniqueID + "$fn" + i], out function))
                    function = GridKnownFunction.Contains;
                if (value.Length == 0)
                    function = GridKnownFunction.NoFilter;
                else if (function == GridKnownFunction.NoFilter)
                    function = GridKnownFunction.Contains;

                column.CurrentFilterFunction = function;
                column.CurrentFilterValue = value;
                if (function != GridKnownFunction.NoFilter)
                    parts.Add(FilterPart(column.DataFieldName, function, value.Replace("'", "''")));
            }
            FilterExpression = string.Join(" AND ", parts);
            CurrentPageIndex = 0;
        }

        private static string FilterPart(string field, GridKnownFunction function, string v)
        {
            switch (function)
            {
                case GridKnownFunction.Contains: return "(" + field + " LIKE '%" + v + "%')";
                case GridKnownFunction.DoesNotContain: return "(" + field + " NOT LIKE '%" + v + "%')";
                case GridKnownFunction.StartsWith: return "(" + field + " LIKE '" + v + "%')";
                case GridKnownFunction.EndsWith: return "(" + field + " LIKE '%" + v + "')";
                case GridKnownFunction.EqualTo: return "(" + field + " = '" + v + "')";
                case GridKnownFunction.NotEqualTo: return "(" + field + " <> '" + v + "')";
                case GridKnownFunction.GreaterThan: return "(" + field + " > '" + v + "')";
                case GridKnownFunction.LessThan: return "(" + field + " < '" + v + "')";
                case GridKnownFunction.GreaterThanOrEqualTo: return "(" + field + " >= '" + v + "')";
                default: return "(" + field + " <= '" + v + "')";
            }
        }

        private bool IsFilterable(GridColumn column)
        {
            return column.AllowFiltering && column.DataFieldName != null;
        }

        // ------------------------------------------------------------ export

        /// <summary>Writes the grid's rows to the response as an HTML table that Excel opens, then ends the response.</summary>
        public void ExportToExcel()
        {
            GridExportSettings settings = OwnerGrid.ExportSettings;
            if (settings.IgnorePaging && AllowPaging)
                OwnerGrid.Rebind(true);

            GridColumn[] columns = RenderColumns;
            // Button, edit and select columns are always left out here, and
            // ExportSettings.ExportOnlyData is never read. In Telerik, that setting is what
            // decides whether non-data columns are dropped from the export.
            List<int> exported = Enumerable.Range(0, columns.Length)
                .Where(i => columns[i].Visible && columns[i].IsDataColumn).ToList();

            StringBuilder html = new StringBuilder();
            html.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body><table border=\"1\"><tr>");
            foreach (int i in exported)
                html.Append("<th>").Append(HttpUtility.HtmlEncode(columns[i].HeaderText)).Append("</th>");
            html.Append("</tr>");
            foreach (GridDataItem item in Items)
            {
                html.Append("<tr>");
                foreach (int i in exported)
                    html.Append("<td>").Append(HttpUtility.HtmlEncode(CellText(item.Cells[i]))).Append("</td>");
                html.Append("</tr>");
            }
            html.Append("</table></body></html>");

            string fileName = string.IsNullOrEmpty(settings.FileName) ? OwnerGrid.ID ?? "Export" : settings.FileName;
            HttpResponse response = Page.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.ContentEncoding = Encoding.UTF8;
            response.AddHeader("Content-Disposition", (settings.OpenInNewWindow ? "attachment" : "inline")
                + "; filename=\"" + fileName + ".xls\"");
            response.Write(html.ToString());
            response.End();
        }

        private static string CellText(TableCell cell)
        {
            if (!cell.HasControls())
                return HttpUtility.HtmlDecode(cell.Text ?? "");
            StringBuilder text = new StringBuilder();
            foreach (Control control in cell.Controls)
            {
                if (control is CheckBox)
                    text.Append(((CheckBox)control).Checked ? "True" : "False");
                else if (control is HyperLink)
                    text.Append(((HyperLink)control).Text);
                else if (control is ITextControl)
                    text.Append(((ITextControl)control).Text);
                else
                {
                    using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
                    {
                        control.RenderControl(new HtmlTextWriter(writer));
                        text.Append(HttpUtility.HtmlDecode(Regex.Replace(writer.ToString(), "<[^>]*>", " ")));
                    }
                }
            }
            return Regex.Replace(text.ToString(), @"\s+", " ").Trim();
        }

        // ------------------------------------------------------------ rendering

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The table is rendered with its id, which the header's select-all box looks for.
            EnsureID();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            GridColumn[] columns = RenderColumns;
            int span = Math.Max(1, columns.Count(c => c.Visible));
            GridItem[] items = Controls.OfType<GridItem>().ToArray();

            GridCommandItemDisplay display = CommandItemDisplay;
            GridCommandItem commandItem = items.OfType<GridCommandItem>().FirstOrDefault();
            if (commandItem != null && display != GridCommandItemDisplay.None && display != GridCommandItemDisplay.Bottom)
                RenderSpanningItem(writer, commandItem, span);

            RenderHeader(writer, columns);
            if (AllowFilteringByColumn)
                RenderFilterRow(writer, columns);

            bool anyRow = false;
            foreach (GridItem item in items)
            {
                if (item is GridEditFormItem)
                    RenderSpanningItem(writer, item, span);
                else if (item is GridDataItem)
                {
                    anyRow = true;
                    for (int i = 0; i < columns.Length && i < item.Cells.Count; i++)
                    {
                        item.Cells[i].Visible = columns[i].Visible;
                        if (!columns[i].Display)
                            item.Cells[i].Style[HtmlTextWriterStyle.Display] = "none";
                    }
                    item.RenderControl(writer);
                }
            }
            if (!anyRow)
                writer.Write("<tr><td colspan=\"" + span + "\">No records to display.</td></tr>");

            GridPagerItem pager = items.OfType<GridPagerItem>().FirstOrDefault();
            if (pager != null)
                RenderSpanningItem(writer, pager, span);

            if (commandItem != null && display == GridCommandItemDisplay.Bottom)
                RenderSpanningItem(writer, commandItem, span);
        }

        private void RenderSpanningItem(HtmlTextWriter writer, GridItem item, int span)
        {
            TableCell cell = item.Cells[0];
            cell.ColumnSpan = span;
            if (!cell.HasControls())
            {
                if (item is GridCommandItem)
                    cell.Text = DefaultCommandBar();
                else if (item is GridPagerItem)
                    cell.Text = DefaultPager();
            }
            item.RenderControl(writer);
        }

        private string PostBackLink(string text, string argument)
        {
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, argument, true))
                + "\">" + HttpUtility.HtmlEncode(text) + "</a> ";
        }

        private string DefaultCommandBar()
        {
            StringBuilder bar = new StringBuilder();
            if (CommandItemSettings.ShowAddNewRecordButton)
                bar.Append(PostBackLink("Add new record", "InitInsert"));
            bar.Append(PostBackLink("Refresh", "RebindGrid"));
            if (CommandItemSettings.ShowExportToExcelButton)
                bar.Append(PostBackLink("Export to Excel", "ExportToExcel"));
            return bar.ToString();
        }

        private string DefaultPager()
        {
            int pages = PageCount, current = CurrentPageIndex;
            StringBuilder pager = new StringBuilder();
            if (current > 0)
                pager.Append(PostBackLink("<<", "Page$First")).Append(PostBackLink("<", "Page$Prev"));
            for (int p = Math.Max(0, current - 4); p < Math.Min(pages, current + 6); p++)
                pager.Append(p == current ? "<b>" + (p + 1) + "</b> " : PostBackLink((p + 1).ToString(CultureInfo.InvariantCulture), "Page$" + (p + 1)));
            if (current < pages - 1)
                pager.Append(PostBackLink(">", "Page$Next")).Append(PostBackLink(">>", "Page$Last"));
            pager.Append(" Page " + (current + 1) + " of " + pages + ", " + DataSourceCount + " items");
            return pager.ToString();
        }

        private void RenderHeader(HtmlTextWriter writer, GridColumn[] columns)
        {
            writer.Write("<tr>");
            foreach (GridColumn column in columns)
            {
                if (!column.Visible)
                    continue;
                writer.Write(column.Display ? "<th>" : "<th style=\"display:none\">");
                if (column is GridClientSelectColumn)
                    writer.Write("<input type=\"checkbox\" onclick=\"var b=document.getElementById('" + ClientID
                        + "').querySelectorAll('input[data-rowselect]');for(var i=0;i<b.length;i++)b[i].checked=this.checked;\" />");
                else if (AllowSorting && column.AllowSorting && !string.IsNullOrEmpty(column.SortExpression))
                {
                    GridSortExpression sort = _sortExpressions.Find(column.SortExpression);
                    string mark = sort == null ? "" : sort.SortOrder == GridSortOrder.Ascending ? " \u25B2" : " \u25BC";
                    writer.Write(PostBackLink(column.HeaderText + mark, "Sort$" + column.SortExpression));
                }
                else
                    writer.Write(HttpUtility.HtmlEncode(column.HeaderText));
                writer.Write("</th>");
            }
            writer.Write("</tr>");
        }

        private void RenderFilterRow(HtmlTextWriter writer, GridColumn[] columns)
        {
            string filterScript = Page.ClientScript.GetPostBackEventReference(this, "Filter", true);
            writer.Write("<tr>");
            for (int i = 0; i < columns.Length; i++)
            {
                GridColumn column = columns[i];
                if (!column.Visible)
                    continue;
                writer.Write(column.Display ? "<td>" : "<td style=\"display:none\">");
                if (IsFilterable(column))
                {
                    writer.Write("<input type=\"text\" name=\"" + UniqueID + "$flt" + i + "\" value=\""
                        + HttpUtility.HtmlAttributeEncode(column.CurrentFilterValue) + "\" /><select name=\"" + UniqueID + "$fn" + i + "\">");
                    foreach (GridKnownFunction function in Enum.GetValues(typeof(GridKnownFunction)))
                        writer.Write("<option" + (function == column.CurrentFilterFunction ? " selected=\"selected\"" : "") + ">" + function + "</option>");
                    writer.Write("</select><input type=\"button\" value=\"Filter\" onclick=\"" + HttpUtility.HtmlAttributeEncode(filterScript) + "\" />");
                }
                writer.Write("</td>");
            }
            writer.Write("</tr>");
        }
    }

    // ---------------------------------------------------------------- grid

    [ParseChildren(true), PersistChildren(false)]
    public class RadGrid : WebControl, INamingContainer
    {
        private readonly GridTableView _masterTableView;
        private readonly GridExportSettings _exportSettings = new GridExportSettings();

        public RadGrid() : base(HtmlTextWriterTag.Div)
        {
            _masterTableView = new GridTableView(this);
            Controls.Add(_masterTableView);
        }

        public event EventHandler<GridNeedDataSourceEventArgs> NeedDataSource;
        public event EventHandler<GridCommandEventArgs> ItemCommand;
        public event EventHandler<GridItemEventArgs> ItemCreated;
        public event EventHandler<GridItemEventArgs> ItemDataBound;
        public event EventHandler<GridCommandEventArgs> UpdateCommand;
        public event EventHandler<GridCommandEventArgs> DeleteCommand;
        public event EventHandler<GridSortCommandEventArgs> SortCommand;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return _masterTableView; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridExportSettings ExportSettings { get { return _exportSettings; } }

        [Browsable(false)]
        public object DataSource { get; set; }

        [Browsable(false)]
        public GridColumnCollection Columns { get { return _masterTableView.Columns; } }

        [Browsable(false)]
        public GridDataItemCollection Items { get { return _masterTableView.Items; } }

        [Browsable(false)]
        public GridItemCollection SelectedItems
        {
            get { return new GridItemCollection(_masterTableView.Items.Where(i => i.Selected).Cast<GridItem>()); }
        }

        /// <summary>
        /// Has no effect in this stub: SelectedItems holds every row whose select box is checked,
        /// and the header box checks all of them. In Telerik, this setting decides whether more
        /// than one row can be selected at a time.
        /// </summary>
        public bool AllowMultiRowSelection { get; set; }
        public bool AllowPaging { get { return _masterTableView.AllowPaging; } set { _masterTableView.AllowPaging = value; } }
        public bool AllowCustomPaging { get { return _masterTableView.AllowCustomPaging; } set { _masterTableView.AllowCustomPaging = value; } }
        public bool AllowSorting { get { return _masterTableView.AllowSorting; } set { _masterTableView.AllowSorting = value; } }
        public bool AllowFilteringByColumn { get { return _masterTableView.AllowFilteringByColumn; } set { _masterTableView.AllowFilteringByColumn = value; } }
        public bool AutoGenerateColumns { get { return _masterTableView.AutoGenerateColumns; } set { _masterTableView.AutoGenerateColumns = value; } }
        public int PageSize { get { return _masterTableView.PageSize; } set { _masterTableView.PageSize = value; } }
        public int CurrentPageIndex { get { return _masterTableView.CurrentPageIndex; } set { _masterTableView.CurrentPageIndex = value; } }
        public int VirtualItemCount { get { return _masterTableView.VirtualItemCount; } set { _masterTableView.VirtualItemCount = value; } }

        /// <summary>Asks the page for data again (NeedDataSource) and rebuilds the rows.</summary>
        public void Rebind() { Rebind(false); }

        internal void Rebind(bool ignorePaging)
        {
            DataSource = null;
            OnNeedDataSource(new GridNeedDataSourceEventArgs());
            _masterTableView.BindData(DataSource, ignorePaging);
        }

        /// <summary>Binds the DataSource the page has set (asking for it through NeedDataSource when it has not).</summary>
        public override void DataBind()
        {
            if (DataSource == null)
                OnNeedDataSource(new GridNeedDataSourceEventArgs());
            _masterTableView.BindData(DataSource, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!_masterTableView.HasBound && Visible)
                Rebind();
        }

        protected virtual void OnNeedDataSource(GridNeedDataSourceEventArgs e) { if (NeedDataSource != null) NeedDataSource(this, e); }
        internal void RaiseItemCreated(GridItem item) { if (ItemCreated != null) ItemCreated(this, new GridItemEventArgs(item)); }
        internal void RaiseItemDataBound(GridItem item) { if (ItemDataBound != null) ItemDataBound(this, new GridItemEventArgs(item)); }
        internal void RaiseItemCommand(GridCommandEventArgs e) { if (ItemCommand != null) ItemCommand(this, e); }
        internal void RaiseUpdateCommand(GridCommandEventArgs e) { if (UpdateCommand != null) UpdateCommand(this, e); }
        internal void RaiseDeleteCommand(GridCommandEventArgs e) { if (DeleteCommand != null) DeleteCommand(this, e); }
        internal void RaiseSortCommand(GridSortCommandEventArgs e) { if (SortCommand != null) SortCommand(this, e); }
    }
}
