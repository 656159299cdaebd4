// Plain stand-in for the vendor's input controls (combo box, date picker, numeric text box, button, menu,
// tab strip and multi-page), written from the WebForms pages' calls. Each renders plain HTML form elements,
// takes its posted value back and raises the events the pages handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    // ---------------------------------------------------------------- combo box

    [ParseChildren(true)]
    public class RadComboBoxItem
    {
        /// <summary>
        /// Renders each control as plain HTML form markup (a select or check boxes, a date input,
        /// nested links, a hidden field with tab links) and reads its posted value back through
        /// IPostBackDataHandler or IPostBackEventHandler. The combo box keeps its items, with their
        /// selection, check state and attributes, in view state across postbacks. The tab strip
        /// finds its multi-page through the naming container, and only its tab links run client
        /// script.
        /// </summary>
        private readonly System.Web.UI.AttributeCollection _attributes = new System.Web.UI.AttributeCollection(new StateBag(true));

        public RadComboBoxItem() { Enabled = true; }
        public RadComboBoxItem(string text) : this() { Text = text; }
        public RadComboBoxItem(string text, string value) : this() { Text = text; Value = value; }

        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get; set; }

        [Browsable(false)]
        public System.Web.UI.AttributeCollection Attributes { get { return _attributes; } }

        /// <summary>The value posted for the item: its Value, or its Text when it has none.</summary>
        internal string PostValue { get { return string.IsNullOrEmpty(Value) ? Text ?? "" : Value; } }
    }

    public class RadComboBoxItemCollection : List<RadComboBoxItem>
    {
    }

    /// <summary>
    /// These event arguments carry nothing, while the library's version carries the new and old
    /// text and value of the selection, so handlers must read the combo box itself.
    /// </summary>
    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs
    {
    }

    /// <summary>A drop-down list (a &lt;select&gt;), or with CheckBoxes a list of check boxes.</summary>
    [ParseChildren(true), PersistChildren(false), ValidationProperty("SelectedValue"), DefaultEvent("SelectedIndexChanged")]
    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        private RadComboBoxItemCollection _items = new RadComboBoxItemCollection();
        private string _pendingValue;

        public event EventHandler<RadComboBoxSelectedIndexChangedEventArgs> SelectedIndexChanged;

        [PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false)]
        public RadComboBoxItemCollection Items { get { return _items; } }

        [Browsable(false)]
        public object DataSource { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public bool CheckBoxes { get; set; }
        public bool AutoPostBack { get; set; }

        public int SelectedIndex
        {
            get
            {
                int index = _items.FindIndex(i => i.Selected);
                if (index < 0 && !CheckBoxes && _items.Count > 0)
                    index = 0;
                return index;
            }
            set
            {
                for (int i = 0; i < _items.Count; i++)
                    _items[i].Selected = i == value;
            }
        }

        public RadComboBoxItem SelectedItem
        {
            get { int index = SelectedIndex; return index < 0 ? null : _items[index]; }
        }

        public string SelectedValue
        {
            get { RadComboBoxItem item = SelectedItem; return item == null ? "" : item.PostValue; }
            set
            {
                int index = _items.FindIndex(i => i.PostValue == value);
                if (index >= 0 || _items.Count > 0)
                    SelectedIndex = index;
                _pendingValue = index >= 0 || _items.Count > 0 ? null : value;
            }
        }

        /// <summary>The shown text: the chosen item's text, or the checked items' texts joined by ", ".</summary>
        public string Text
        {
            get
            {
                if (CheckBoxes)
                    return string.Join(", ", _items.Where(i => i.Checked).Select(i => i.Text));
                RadComboBoxItem item = SelectedItem;
                return item == null ? "" : item.Text ?? "";
            }
            set
            {
                RadComboBoxItem item = FindItemByText(value);
                if (item != null)
                    SelectedIndex = _items.IndexOf(item);
            }
        }

        public RadComboBoxItem FindItemByValue(string value)
        {
            return _items.FirstOrDefault(i => i.PostValue == value);
        }

        public RadComboBoxItem FindItemByText(string text)
        {
            return _items.FirstOrDefault(i => i.Text == text);
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            if (DataSource == null)
                return;
            _items.Clear();
            foreach (object row in DataList(DataSource) as IEnumerable ?? new object[0])
            {
                string text = string.IsNullOrEmpty(DataTextField) ? Convert.ToString(row, CultureInfo.CurrentCulture)
                    : Convert.ToString(DataBinder.GetPropertyValue(row, DataTextField), CultureInfo.CurrentCulture);
                string value = string.IsNullOrEmpty(DataValueField) ? text
                    : Convert.ToString(DataBinder.GetPropertyValue(row, DataValueField), CultureInfo.InvariantCulture);
                _items.Add(new RadComboBoxItem(text, value));
            }
            if (_pendingValue != null)
                SelectedValue = _pendingValue;
        }

        /// <summary>The list a data source binds: a DataSet's first table's view, a DataTable's view, any other as it is.</summary>
        internal static object DataList(object dataSource)
        {
            if (dataSource is DataSet)
                dataSource = ((DataSet)dataSource).Tables.Count > 0 ? ((DataSet)dataSource).Tables[0] : null;
            if (dataSource is IListSource)
                dataSource = ((IListSource)dataSource).GetList();
            return dataSource;
        }

        protected override object SaveViewState()
        {
            object[] items = _items.Select(i => (object)new object[]
            {
                i.Text, i.Value, i.Selected, i.Checked, i.Enabled,
                i.Attributes.Keys.Cast<string>().SelectMany(k => new[] { k, i.Attributes[k] }).ToArray()
            }).ToArray();
            return new object[] { base.SaveViewState(), items };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = savedState as object[];
            if (state == null)
                return;
            base.LoadViewState(state[0]);
            _items.Clear();
            foreach (object[] saved in (object[])state[1])
            {
                RadComboBoxItem item = new RadComboBoxItem((string)saved[0], (string)saved[1])
                {
                    Selected = (bool)saved[2],
                    Checked = (bool)saved[3],
                    Enabled = (bool)saved[4]
                };
                string[] attributes = (string[])saved[5];
                for (int a = 0; a + 1 < attributes.Length; a += 2)
                    item.Attributes[attributes[a]] = attributes[a + 1];
                _items.Add(item);
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!IsEnabled)
                return false;
            if (CheckBoxes)
            {
                HashSet<string> posted = new HashSet<string>(postCollection.GetValues(postDataKey) ?? new string[0]);
                bool changed = false;
                for (int i = 0; i < _items.Count; i++)
                {
                    bool isChecked = posted.Contains(i.ToString(CultureInfo.InvariantCulture));
                    changed |= _items[i].Checked != isChecked;
                    _items[i].Checked = isChecked;
                }
                return changed;
            }
            string value = postCollection[postDataKey];
            if (value == null)
                return false;
            string oldValue = SelectedValue;
            SelectedIndex = _items.FindIndex(i => i.PostValue == value);
            return SelectedValue != oldValue;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnSelectedIndexChanged(new RadComboBoxSelectedIndexChangedEventArgs());
        }

        protected virtual void OnSelectedIndexChanged(RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
            // A combo box inside a grid's pager sets the grid's page size through this bubble.
            RaiseBubbleEvent(this, e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null && IsEnabled)
                Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (CheckBoxes)
            {
                AddAttributesToRender(writer);
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                for (int i = 0; i < _items.Count; i++)
                {
                    RadComboBoxItem item = _items[i];
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, i.ToString(CultureInfo.InvariantCulture));
                    if (item.Checked)
                        writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                    if (!item.Enabled || !IsEnabled)
                        writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                    item.Attributes.AddAttributes(writer);
                    writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    writer.RenderEndTag();
                    writer.WriteEncodedText(item.Text ?? "");
                    writer.RenderEndTag();
                    writer.WriteBreak();
                }
                writer.RenderEndTag();
                return;
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (AutoPostBack && Page != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, ""));
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            int selected = SelectedIndex;
            for (int i = 0; i < _items.Count; i++)
            {
                RadComboBoxItem item = _items[i];
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.PostValue);
                if (i == selected)
                    writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                if (!item.Enabled)
                    writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                item.Attributes.AddAttributes(writer);
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text ?? "");
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }

    // ---------------------------------------------------------------- date picker

    /// <summary>A date input (&lt;input type="date"&gt;); SelectedDate is null while it is empty.</summary>
    [ValidationProperty("SelectedDateText")]
    public class RadDatePicker : WebControl, IPostBackDataHandler
    {
        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value.HasValue ? value.Value.Date : (DateTime?)null; }
        }

        /// <summary>The date as text, for validators.</summary>
        [Browsable(false)]
        public string SelectedDateText
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : ""; }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string text = postCollection[postDataKey];
            if (text == null || !IsEnabled)
                return false;
            DateTime? old = SelectedDate;
            DateTime date;
            if (DateTime.TryParseExact(text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                SelectedDate = date;
            else
                SelectedDate = null;
            return old != SelectedDate;
        }

        /// <summary>
        /// No event follows a changed date, and the class declares no SelectedDateChanged event,
        /// which the library's date picker offers.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        /// <summary>
        /// Renders the browser's own date input rather than the library's text box with a pop-up
        /// calendar, so the browser's date format and widget apply.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "date");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDateText);
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }

    // ---------------------------------------------------------------- numeric text box, button

    /// <summary>A text box for numbers; Value reads the text as a number (null while empty or not a number).</summary>
    public class RadNumericTextBox : TextBox
    {
        public double? Value
        {
            get
            {
                double value;
                return double.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
            }
            set { Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : ""; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("inputmode", "decimal");
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>A plain submit button.</summary>
    public class RadButton : Button
    {
    }

    // ---------------------------------------------------------------- menu

    [ParseChildren(true)]
    public class RadMenuItem
    {
        private readonly RadMenuItemCollection _items = new RadMenuItemCollection();

        public RadMenuItem() { }
        public RadMenuItem(string text) { Text = text; }

        public string Text { get; set; }
        public string Value { get; set; }
        public string NavigateUrl { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false)]
        public RadMenuItemCollection Items { get { return _items; } }
    }

    public class RadMenuItemCollection : List<RadMenuItem>
    {
    }

    public class RadMenuEventArgs : EventArgs
    {
        public RadMenuEventArgs(RadMenuItem item) { Item = item; }
        public RadMenuItem Item { get; private set; }
    }

    /// <summary>A nested list of links; items without a NavigateUrl post back and raise ItemClick.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadMenu : WebControl, IPostBackEventHandler
    {
        private readonly RadMenuItemCollection _items = new RadMenuItemCollection();

        public RadMenu() : base(HtmlTextWriterTag.Ul) { }

        public event EventHandler<RadMenuEventArgs> ItemClick;

        [PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false)]
        public RadMenuItemCollection Items { get { return _items; } }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            RadMenuItemCollection items = _items;
            RadMenuItem item = null;
            foreach (string part in eventArgument.Split(':'))
            {
                int index;
                if (items == null || !int.TryParse(part, out index) || index < 0 || index >= items.Count)
                    return;
                item = items[index];
                items = item.Items;
            }
            if (item != null && ItemClick != null)
                ItemClick(this, new RadMenuEventArgs(item));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderItems(writer, _items, "");
        }

        private void RenderItems(HtmlTextWriter writer, RadMenuItemCollection items, string path)
        {
            for (int i = 0; i < items.Count; i++)
            {
                RadMenuItem item = items[i];
                string itemPath = path + i.ToString(CultureInfo.InvariantCulture);
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.AddAttribute(HtmlTextWriterAttribute.Href, string.IsNullOrEmpty(item.NavigateUrl)
                    ? Page.ClientScript.GetPostBackClientHyperlink(this, itemPath, true)
                    : ResolveClientUrl(item.NavigateUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(item.Text ?? "");
                writer.RenderEndTag();
                if (item.Items.Count > 0)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Ul);
                    RenderItems(writer, item.Items, itemPath + ":");
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }
    }

    // ---------------------------------------------------------------- tab strip, multi-page

    [ParseChildren(true)]
    public class RadTab
    {
        public string Text { get; set; }
        public string Value { get; set; }

        /// <summary>ID of the page view the tab shows; without one the tab shows the view at its own index.</summary>
        public string PageViewID { get; set; }
    }

    public class RadTabCollection : List<RadTab>
    {
    }

    /// <summary>A row of tab links that switch the page views of the multi-page named by MultiPageID.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadTabStrip : WebControl, IPostBackDataHandler
    {
        private readonly RadTabCollection _tabs = new RadTabCollection();

        public RadTabStrip() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false)]
        public RadTabCollection Tabs { get { return _tabs; } }

        public string MultiPageID { get; set; }

        public int SelectedIndex
        {
            get { object o = ViewState["SelectedIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["SelectedIndex"] = value; }
        }

        private RadMultiPage MultiPage
        {
            get { return string.IsNullOrEmpty(MultiPageID) ? null : NamingContainer.FindControl(MultiPageID) as RadMultiPage; }
        }

        private int PageViewIndex(RadMultiPage multiPage, int tabIndex)
        {
            List<RadPageView> views = multiPage.PageViews;
            string id = tabIndex < _tabs.Count ? _tabs[tabIndex].PageViewID : null;
            return string.IsNullOrEmpty(id) ? tabIndex : views.FindIndex(v => v.ID == id);
        }

        /// <summary>
        /// Always returns false, so a changed tab never reaches RaisePostDataChangedEvent, and the
        /// class declares no TabClick event, which the library's tab strip raises.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int index;
            if (!int.TryParse(postCollection[postDataKey], out index) || index < 0 || index >= _tabs.Count)
                return false;
            SelectedIndex = index;
            RadMultiPage multiPage = MultiPage;
            if (multiPage != null)
                multiPage.SelectedIndex = PageViewIndex(multiPage, index);
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string hiddenId = ClientID + "_state";
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, hiddenId);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedIndex.ToString(CultureInfo.InvariantCulture));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            RadMultiPage multiPage = MultiPage;
            string views = multiPage == null ? "[]"
                : "[" + string.Join(",", multiPage.PageViews.Select(v => "'" + v.ClientID + "'")) + "]";

            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            for (int i = 0; i < _tabs.Count; i++)
            {
                int viewIndex = multiPage == null ? -1 : PageViewIndex(multiPage, i);
                string script = "var v=" + views + ";for(var k=0;k<v.length;k++){var e=document.getElementById(v[k]);if(e)e.style.display=(k==" + viewIndex + "?'':'none');}"
                    + "document.getElementById('" + hiddenId + "').value='" + i + "';"
                    + "var t=this.parentNode.parentNode.children;for(var k=0;k<t.length;k++)t[k].style.fontWeight=(k==" + i + "?'bold':'');return false;";
                if (i == SelectedIndex)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, script);
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(_tabs[i].Text ?? "");
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
                Page.RegisterRequiresPostBack(this);
        }
    }

    /// <summary>Holds RadPageView children and shows the one at SelectedIndex.</summary>
    public class RadMultiPage : Panel
    {
        public int SelectedIndex
        {
            get { object o = ViewState["SelectedIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["SelectedIndex"] = value; }
        }

        [Browsable(false)]
        public List<RadPageView> PageViews { get { return Controls.OfType<RadPageView>().ToList(); } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int index = 0;
            foreach (Control control in Controls)
            {
                RadPageView view = control as RadPageView;
                if (view != null && index++ != SelectedIndex)
                    view.Style[HtmlTextWriterStyle.Display] = "none";
                control.RenderControl(writer);
            }
        }
    }

    public class RadPageView : Panel
    {
    }
}
