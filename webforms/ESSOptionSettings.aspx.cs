/*
 * Shows a Telerik grid of screen names with visibility checkboxes and saves each row's choice back
 * through the data layer. The grid's data request triggers loading, and row binding enables the
 * checkboxes so they can be toggled outside edit mode. On save, every grid row is written with "1"
 * or "0", then a browser alert confirms.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ralroNor;
using ralroNor.Data_Access_Layler;
using Telerik.Web.UI;

public partial class ESSOptionSettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// The grid raises this whenever it needs rows and binds itself afterwards, so LoadESSOption
    /// only assigns DataSource.
    /// </summary>
    protected void dg_CustomHeaderText_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        LoadESSOption();
    }
    void LoadESSOption()
    {
        DataGridDAL oAccess = new DataGridDAL();

        DataTable oTable = new DataTable();
        oTable = oAccess.getDataGridRecords("VisibleInvisibleOpESS", "", "", "", "");
       
        DataTable _dtGrid = new DataTable();
        _dtGrid.Columns.Add("ScreenName", typeof(string));
        _dtGrid.Columns.Add("IsVisible", typeof(bool));
        String SName;
        bool IsVsible;
        foreach(DataRow dr in oTable.Rows)
        {
            SName = dr["ScreenName"].ToString();
            // A missing flag counts as visible, so screens with no stored setting appear checked.
            IsVsible = (dr["IsVisible"] == DBNull.Value) ? true : Convert.ToBoolean(dr["IsVisible"]);
            _dtGrid.Rows.Add(SName, IsVsible);
        }

        dg_CustomHeaderText.DataSource = _dtGrid;
    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem dataItem = (GridDataItem)e.Item;
            CheckBox checkBox = (CheckBox)((GridEditableItem)dataItem)["IsVisible"].Controls[0];
            // Bound checkbox cells render disabled in view mode; enabling them lets users toggle
            // without entering edit mode.
            checkBox.Enabled = true;
        }
    }

    protected void btn_Save_OnClick(object sender, EventArgs e)
    {
        SettingsDAL oAccess = new SettingsDAL();
        string sIsVSChecked;
        foreach (GridDataItem dataItem in dg_CustomHeaderText.Items)
        {
            sIsVSChecked = "0";
            if ((((GridEditableItem)dataItem)["IsVisible"].Controls[0] as CheckBox).Checked)
            {
                sIsVSChecked = "1";
            }

            // Runs once for each row, keyed by the ScreenName cell text, whether or not the value
            // changed.
            oAccess.UpdateESSOptionRowScaler("VisibleInvisibleOpESS", ((GridEditableItem)dataItem)["ScreenName"].Text, sIsVSChecked);
        }

        MessageBox("Settings Saved Successfully.");
    }

    private void MessageBox(string str)
    {
        string strScript = "alert('" + str + "')";
        // Registering the alert as a script block makes it run when the page renders after the
        // postback.
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Login", strScript, true);
    }
}
