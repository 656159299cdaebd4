/*
 * Serves a page that lists locations in a Telerik grid and lets users edit, add and delete them.
 * Each time the grid needs data, PopulateDataGrid loads the rows and then re-applies the logged-in
 * user's permissions to the grid's command bar and its edit and delete columns. When a row opens
 * for editing, ItemDataBound fills the edit form from the row's data keys. The update and delete
 * handlers pass the form values or the row id to EmployeeDAL. MessageBox then shows the result in
 * a RadAlert.
 */
using ralroNor.Data_Access_Layler;
using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using ralroNor.ClassObj;

public partial class Location : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void Grid_LocationsName_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
       // The grid raises this event whenever it needs rows, including after the Rebind in the
       // delete handler, so the data and permission rules are re-applied on every bind.
       PopulateDataGrid();
    }

    public void PopulateDataGrid()
    {
        DataGridDAL objDataGridDAL = new DataGridDAL();
        DataTable dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("Location", "", 0, "", "", "");

        // Only the data source is assigned here; the grid does its own binding after this handler
        // returns.
        Grid_LocationsName.DataSource = dt;
        //Check for Permissions 
        CheckLoginUserPermission();

    }
    private void CheckLoginUserPermission()
    {
        SystemUser objSystemUser = Session["objSystemUser"] as SystemUser;
        // Admins skip the whole block, so the grid keeps the command bar and columns declared in
        // the page markup.
        if (!Convert.ToBoolean(objSystemUser.IsAdmin))
        {
            // Non-admins start with the command bar and both action columns hidden, and each
            // permission id below switches one of them back on.
            Grid_LocationsName.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.None;
            Grid_LocationsName.Columns.FindByUniqueName("EditColumn").Visible =
                                      false;
            Grid_LocationsName.Columns.FindByUniqueName("DeleteColumn").Visible =
                                      false;
            // Ids are applied in list order, so later ids win. With PermissionIds {340, 338}, 340
            // shows the edit column and 338 hides it again. With {338, 340}, the edit column ends
            // visible.
            foreach (short intRow in objSystemUser.PermissionIds)
            {
                if (intRow == 338)
                {
                    Grid_LocationsName.MasterTableView.CommandItemDisplay =
                                      GridCommandItemDisplay.None;
                    Grid_LocationsName.Columns.FindByUniqueName("EditColumn").Visible =
                                                               false;
                    Grid_LocationsName.Columns.FindByUniqueName("DeleteColumn").Visible =
                                                             false;

                }
                else if (intRow == 339)
                {
                    Grid_LocationsName.MasterTableView.CommandItemDisplay =
                                         GridCommandItemDisplay.Top;
                }
                else if (intRow == 340)
                {
                    Grid_LocationsName.Columns.FindByUniqueName("EditColumn").Visible =
                                             true;
                }
                else if (intRow == 341)
                {
                    Grid_LocationsName.Columns.FindByUniqueName("DeleteColumn").Visible =
                                            true;
                }
            }
        }
    }

    protected void Grid_LocationsName_ItemDataBound(object sender, GridItemEventArgs e)
    {

        // Only grid items that are open in the edit form are filled.
        if (e.Item is GridEditFormItem && e.Item.IsInEditMode)
        {
            GridEditableItem item = e.Item as GridEditableItem;
            GridEditFormItem editform = (GridEditFormItem)e.Item;

            // A negative index means the form has no data row behind it, so there are no key
            // values to copy and the fields stay blank.
            if (e.Item.ItemIndex >= 0)
            {
                TextBox txtLocationName = editform.FindControl("txt_LocationName") as TextBox;
                TextBox txtLocationCode = editform.FindControl("txt_LocationCode") as TextBox;
                TextBox txt_eMail = editform.FindControl("txt_eMail") as TextBox;
                TextBox txt_Latitude = editform.FindControl("txt_LocationLattitude") as TextBox;
                TextBox txt_Longitude = editform.FindControl("txt_LocationLongitude") as TextBox;
                TextBox txt_Radius = editform.FindControl("txt_Radius") as TextBox;
                CheckBox isActive = editform.FindControl("chk_IsActive") as CheckBox;

               // All values come from the table view's DataKeyValues, so every field read here
               // must be listed among the grid's data key names.
               txtLocationName.Text= ((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["LocationName"].ToString();
                txtLocationCode.Text= ((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["LocationCode"].ToString();
                // eMail is the only key checked for null; a missing value becomes an empty text
                // box.
                txt_eMail.Text = ((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["eMail"] == null ? "" : ((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["eMail"].ToString(); 
                txt_Latitude.Text = ((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["LocationLattitude"].ToString(); 
                txt_Longitude.Text = ((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["LocationLongitude"].ToString(); 
                txt_Radius.Text = ((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["Radius"].ToString(); 
                isActive.Checked = Convert.ToBoolean(((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["IsActive"]);

                // The displayed name is kept in ViewState so it is still available on the update
                // postback.
                ViewState["OldLocationsName"] = txtLocationName.Text;
            }
        }
    }

    protected void Grid_LocationsName_UpdateCommand(object source, GridCommandEventArgs e)
    {
        if (e.Item is GridEditFormItem && e.Item.IsInEditMode)
        {
            // This cancels the grid's own update handling, so saving is done only by the
            // AddLocation call below.
            e.Canceled = true;
            GridEditableItem item = e.Item as GridEditableItem;
            GridEditFormItem editform = (GridEditFormItem)e.Item;
            TextBox txt_LocationName = editform.FindControl("txt_LocationName") as TextBox;
            TextBox txt_LocationCode = editform.FindControl("txt_LocationCode") as TextBox;
            TextBox txt_eMail = editform.FindControl("txt_eMail") as TextBox;
            TextBox txt_Latitude = editform.FindControl("txt_LocationLattitude") as TextBox;
            TextBox txt_Longitude = editform.FindControl("txt_LocationLongitude") as TextBox;
            TextBox txt_Radius = editform.FindControl("txt_Radius") as TextBox;
            CheckBox isActive = editform.FindControl("chk_IsActive") as CheckBox;

            EmployeeDAL dal = new EmployeeDAL();
            string strName;
            if (ViewState["OldLocationsName"] != null)
            {
                strName = ViewState["OldLocationsName"].ToString();
            }


            // The id stays 0 when the form is not tied to an existing row, and the same
            // AddLocation call is still made.
            int intLocationId = 0;
            if (e.Item.ItemIndex >= 0)
            {
                intLocationId = Convert.ToInt16(((Hashtable)item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["LocationId"]);

            }



            // The active checkbox is sent as 1 or 0 rather than a bool.
            dal.AddLocation(intLocationId, txt_LocationName.Text, txt_LocationCode.Text,
                              txt_Latitude.Text, txt_Longitude.Text, txt_Radius.Text, txt_eMail.Text, "", Convert.ToInt32(isActive.Checked ? 1 : 0));



            // The text contains "Success", so MessageBox switches to the success icon even though
            // "Failure" is passed.
            MessageBox("Location Saved Successfully", "Failure");
        }

    }
    protected void Grid_LocationsName_OnDeleteCommand(object source, GridCommandEventArgs e)
    {

        e.Canceled = true;
        e.Item.Selected = true;

        // The delete command must come from an ImageButton inside a data row; its naming container
        // gives the row, and the id is read from that row's LocationId cell text.
        GridDataItem dataItem = (e.CommandSource as System.Web.UI.WebControls.ImageButton).NamingContainer as GridDataItem;
        // Store the ID in a string variable.
        string strLocationId = dataItem["LocationId"].Text;
        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        
        string Str = objEmployeeDAL.DeleteLocation(strLocationId);
        // The text returned by DeleteLocation decides the icon the same way: it gets the success
        // image only if it contains "Success".
        MessageBox(Str, "Failure");
        // Rebinding raises NeedDataSource again, which reloads the rows and reapplies permissions.
        Grid_LocationsName.Rebind();
    }

    /// <summary>
    /// The icon depends on the message text, not only on the argument. The case-sensitive check for
    /// "Success" overrides InformationIcon, and every other message uses the plain 400 by 40 alert
    /// titled "Location".
    /// </summary>
    private void MessageBox(string str, string InformationIcon = "Failure")
    {

        if (str.Contains("Success"))
        {
            InformationIcon = "Success";
        }
        if (InformationIcon == "Failure")
        {
            this.RadWindowManager1.RadAlert(str, 400, 40, "Location", "");
        }
        else
        {
            this.RadWindowManager1.RadAlert(str, 400, 40, "Location", "", "Images//success.png");
        }
    }
}
