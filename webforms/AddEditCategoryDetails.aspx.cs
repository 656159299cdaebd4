/*
 * Edits the attendance settings of one category, or creates a new one, in a page that runs inside
 * a window. On the first request Page_Load fills the leave-type, flexible-shift and
 * applicable-leave controls. Then, for a nonzero CategoryId, it copies the stored AttSettings from
 * CategoryDAL into those controls. The save button reads every control into one Hashtable keyed by
 * setting name and hands it to CategoryDAL.AddorEditCategory. The reply text then decides between
 * an alert from MessageBox and a client script that closes the window. Save and load share two
 * text formats, a comma-ended week list and a comma-led list of leave ids, so changing one side
 * means changing the other.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;


public partial class AddEditCategoryDetails : System.Web.UI.Page
{
    private string PreviousEmployeeCodeInDevive = "";
    private static MasterDetail objMasterSettingsDetail;
    private static string oldFromDate;
    private static string oldToDate;
    /// <summary>
    /// Controls are not reset on postbacks, so on a save click they still hold what the user posted
    /// when btn_Save_OnClick reads them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so values posted back by the user are not overwritten by
        // the stored settings.
        if (!IsPostBack)
        {
            // Each of these four loaders binds its own controls and none reads another's, so their
            // order among themselves does not matter.
            LoadLeaveType();
            LoadFlexibleShift();
            LoadApplicableLeaveTypes();
            LoadLeaveTypesforEncash();
            // CategoryId must be in the query string. "0" means a new category; any other value is
            // loaded for editing. All combo boxes are filled before LoadCategoryDetails, because
            // assigning SelectedValue or ticking items needs the items to exist already.
            if (!Request.QueryString["CategoryId"].Equals("0"))
            {
                LoadCategoryDetails(Request.QueryString["CategoryId"].ToString());
            }
        }
    }
    /// <summary>
    /// The id is read from the query string again on every save. The same URL that chose between a
    /// blank and a filled form on load therefore also chooses between insert and update here.
    /// </summary>
    protected void btn_Save_OnClick(object sender, EventArgs e)
    {

        // A missing CategoryId makes the indexer return null, and calling ToString on it throws
        // before SaveCategoryDetails runs.
        SaveCategoryDetails(Request.QueryString["CategoryId"].ToString());        
    }

    /// <summary>
    /// Gathers every setting into one Hashtable and passes it to AddorEditCategory with a condition
    /// string. For a new category the condition string stays empty. For an edit it holds the
    /// category id. Checkbox and radio states are stored as 1 or 0.
    /// </summary>
    private void SaveCategoryDetails(string CategoryId)
    {
        string str_BasicDetails = string.Empty;
        // Values go in as objects of mixed types: text box and dropdown text as strings, flags as
        // ints 1 or 0, and the two recurring values as doubles. AddorEditCategory receives each
        // setting with that type.
        Hashtable HT_BasicDetails = new Hashtable();
        // Only the parsed integer is put into the condition string, so a CategoryId that is not a
        // whole number is rejected before anything is written.
        if (CategoryId != "0")
        {
            int categoryIdValue;
            // TryParse also accepts surrounding spaces and a sign. So " 12" becomes 12 in the
            // condition, while the "CategoryId" entry in the Hashtable keeps the raw text " 12".
            if (!int.TryParse(CategoryId, out categoryIdValue))
            {
                MessageBox("Invalid category.", "Failure");
                return;
            }
            // For CategoryId "12" the condition is " CategoryId=12", with a leading space and no
            // quotes around the number.
            str_BasicDetails = " CategoryId=" + categoryIdValue.ToString() + "";                    
        }
        // These two checks run before the Hashtable is built, so a bad late or early value stops
        // the save with nothing sent to the database.
        if(rbtn_IsDeductLateByLeave.Checked)
        {
            // The box is validated only while this radio button is selected. With another option
            // selected, its text is still saved at DeductLateByLeaveLateFor without this check.
            if(!CommonFunction.IsValidNumeric(txt_DeductLateByLeaveLateFor.Text))
            {
                MessageBox("Please enter Deduct Leave if Late by as a valid numeric value.", "Failure");
                return;
            }
        }
        if(rbtn_IsDeductEarlyByLeave.Checked)
        {
            // Mirrors the late-by check for the early-by box, whose text is saved at
            // DeductEarlyByLeaveEarlyFor.
            if(!CommonFunction.IsValidNumeric(txt_DeductEarlyByLeaveEarlyFor.Text))
            {
                MessageBox("Please enter Deduct Leave if Early by as a valid numeric value.", "Failure");
                return;
            }
        }
        // Hashtable.Add throws if a key is added twice, so each setting name must appear only once
        // in this list.
        HT_BasicDetails.Add("CategoryId", CategoryId);
        // Only the two names are trimmed. Every other text box is sent exactly as typed, spaces
        // included.
        HT_BasicDetails.Add("CategoryName", txt_CategotyName.Text.Trim());
        HT_BasicDetails.Add("CategorySName", txt_ShortName.Text.Trim());
        // Dropdowns saved through Text store the shown text, and LoadCategoryDetails writes that
        // same text back. These settings therefore come back correctly only while the item texts
        // stay unchanged.
        HT_BasicDetails.Add("OTFormula", drp_OTFormula.Text);
        // An empty numeric box is sent as "0" rather than as an empty string. The same rule
        // applies to MaxOT and both grace times.
        HT_BasicDetails.Add("MinOT", txt_MinOT.Text == "" ? "0" : txt_MinOT.Text);
        // IsMaxOT is saved as a flag, while MaxOT is saved even when its box is unticked, unlike
        // the paired minute fields below.
        HT_BasicDetails.Add("IsMaxOT", Convert.ToInt32(chk_IsMaxOT.Checked));
        HT_BasicDetails.Add("MaxOT", txt_MaxOT.Text == "" ? "0" : txt_MaxOT.Text);
        HT_BasicDetails.Add("IsConsiderFirstAndLastPunch", Convert.ToInt32(chk_IsConsiderFirstAndLastPunch.Checked));
        HT_BasicDetails.Add("GraceTimeForLateComing", mtxt_LateGoingGraceTime.Text == "" ? "0" : mtxt_LateGoingGraceTime.Text);
        HT_BasicDetails.Add("GracetimeForEarlyGoing", mtxt_GraceTimeEarlyGoing.Text == "" ? "0" : mtxt_GraceTimeEarlyGoing.Text);
        HT_BasicDetails.Add("IsNeglectLastInPunch", Convert.ToInt32(chk_NeglectLastPunch.Checked));
        HT_BasicDetails.Add("IsWeeklyOff1", Convert.ToInt32(chk_IsWeeklyOff1.Checked));
        // The day is saved whether or not IsWeeklyOff1 is ticked, so an unticked weekly off still
        // keeps its last chosen day. WeeklyOff2Day behaves the same way.
        HT_BasicDetails.Add("WeeklyOff1Day", drp_WeeklyOff1.Text);
        HT_BasicDetails.Add("IsWeeklyOff2", Convert.ToInt32(chk_IsWeeklyOff2.Checked));
        HT_BasicDetails.Add("WeeklyOff2Day", drp_WeeklyOff2.Text);
        HT_BasicDetails.Add("IsConsiderEarlyComingPunch", Convert.ToInt32(chk_IsConsiderEarlyPunch.Checked));
        HT_BasicDetails.Add("IsConsiderLateGoingPunch", Convert.ToInt32(chk_IsConsiderLateGoingPunch.Checked));
        HT_BasicDetails.Add("IsDeductBreakHourFromD", Convert.ToInt32(chk_IsDeductBreakHours.Checked));
        HT_BasicDetails.Add("IsRoundOTtoNearestHour", Convert.ToInt32(chk_IsRoundOTtoNearestHour.Checked));
        HT_BasicDetails.Add("IsConMissPunchInPrAb", Convert.ToInt32(chk_IsConMissPunchInPrAb.Checked));
        HT_BasicDetails.Add("IsCheckMissPunchForAll", Convert.ToInt32(chk_IsCheckMissPunchForAll.Checked));
        HT_BasicDetails.Add("IsSetMissedPunchStatus", Convert.ToInt32(chk_IsSetMissedPunchStatus.Checked));
        HT_BasicDetails.Add("IsCHalfForLessD", Convert.ToInt32(chk_IsCalculateHalfDay.Checked));
        // A minutes value is sent only when its checkbox is ticked. Otherwise "0" is stored,
        // whatever the box holds. The same pairing applies to the other half-day, absent, late-by,
        // early-by and comp-off minute fields below.
        HT_BasicDetails.Add("CHalfForLessDMins", chk_IsCalculateHalfDay.Checked ? txt_HalfDayMins.Text : "0");
        HT_BasicDetails.Add("IsCAbsentDisLessThan", Convert.ToInt32(chk_IsCalculateAbsent.Checked));
        HT_BasicDetails.Add("CAbsentDisLessThanMins", chk_IsCalculateAbsent.Checked ? txt_AbsentDayMin.Text : "0");
        HT_BasicDetails.Add("ISCHALFFORLESSD_P", Convert.ToInt32(chk_IsPartialCalculateHalfDay.Checked));
        HT_BasicDetails.Add("CHalfForLessDMins_P", chk_IsPartialCalculateHalfDay.Checked ? txt_PartialHalfDayMin.Text : "0");
        HT_BasicDetails.Add("IsCAbsentDisLessThan_P", Convert.ToInt32(chk_IsPartialAbsent.Checked));
        HT_BasicDetails.Add("CAbsentDisLessThanMins_P", chk_IsPartialAbsent.Checked ? txt_PartialDayAbsentMin.Text : "0");
        // These three flags are saved independently. Nothing here stops more than one of prefix,
        // suffix and both from being ticked at once.
        HT_BasicDetails.Add("IsPrefixMarkWOAndHAbsent", Convert.ToInt32(chk_MarkWeeklyOff_HolidayAbsent.Checked));
        HT_BasicDetails.Add("IsSuffixMarkWOAndHAbsent", Convert.ToInt32(chk_IsMarkWeeklyOff_HolidayAbsentSuffix.Checked));
        HT_BasicDetails.Add("IsBothMarkWOAndHAbsent", Convert.ToInt32(chk_MarkWeeklyOff_HolidayAbsentBoth.Checked));
        HT_BasicDetails.Add("ConsiderWP_HPInOT", Convert.ToInt32(Chk_ConsiderWP_HPInOT.Checked));
        HT_BasicDetails.Add("IsDeductBreakDuInOTWOHP", Convert.ToInt32(chk_IsDeductBreakDuInOTWOHP.Checked));
        // The conditional form and Convert.ToInt32(bool) both put the int 1 for ticked and 0 for
        // unticked into the table, so the two styles used in this method give identical values.
        HT_BasicDetails.Add("IsAutoGrantCompOff", (chk_IsAutoGrantCompOff.Checked ? 1 : 0));
        HT_BasicDetails.Add("IsMark", Convert.ToInt32(chk_MarkLateAbsent.Checked));       
        HT_BasicDetails.Add("IsCalLateEarlyForAbsent", Convert.ToInt32(chk_IsCalLateEarlyForAbsent.Checked));
        HT_BasicDetails.Add("IsCalLateEarlyForHalfPresent", Convert.ToInt32(chk_IsCalLateEarlyForHalfPresent.Checked));
        HT_BasicDetails.Add("IsMarkLateEarlyOnWo", Convert.ToInt32(chk_IsMarkLateEarlyOnWo.Checked));
        HT_BasicDetails.Add("IsMarkWOPHOP", Convert.ToInt32(chk_IsMarkWOPHOP.Checked));
        HT_BasicDetails.Add("IsMarkWOAHOAforLDur", Convert.ToInt32(chk_IsMarkWOAHOAforLDur.Checked));
        HT_BasicDetails.Add("IsUseHHmmss", Convert.ToInt32(chk_IsUseHHmmss.Checked));
        HT_BasicDetails.Add("IsLateEarlyInStatus", Convert.ToInt32(chk_IsLateEarlyInStatus.Checked));
        HT_BasicDetails.Add("IsConLeaveInSandwitch", Convert.ToInt32(chk_IsConLeaveInSandwitch.Checked));
        HT_BasicDetails.Add("IsConIntrPunchInBreak", Convert.ToInt32(chk_IsConIntrPunchInBreak.Checked));
        // AbsentType and LateDay use the dropdown text, like the other Text-based settings.
        HT_BasicDetails.Add("AbsentType", drp_MarkLateAbsent.Text);
        HT_BasicDetails.Add("LateDay", drp_NumberOfDays.Text);
        // This radio button is stored as a 1 or 0 flag like the checkboxes, and its minutes are
        // zeroed when it is not selected.
        HT_BasicDetails.Add("IsMarkHalfDay_LateBy", Convert.ToInt32(rbtn_IsMarkHalfDayLateBy.Checked));
        HT_BasicDetails.Add("MarkHalfDay_LateByMins", rbtn_IsMarkHalfDayLateBy.Checked ? txt_LateByMin.Text : "0");
        HT_BasicDetails.Add("IsMarkHalfDay_EarlyGoing", Convert.ToInt32(chk_IsIsMarkHalfDay.Checked));
        // Early-going minutes follow the same pairing, with chk_IsIsMarkHalfDay deciding between
        // the typed text and "0".
        HT_BasicDetails.Add("MarkHalfDay_EarlyGoing", chk_IsIsMarkHalfDay.Checked ? txt_EarlyByMin.Text : "0");
        HT_BasicDetails.Add("ForSinglePunch", drp_ForSinglePunch.Text);
        HT_BasicDetails.Add("IsCalculateHalfCompOff", Convert.ToInt32(chk_CalculateHalfCompOff.Checked));
        HT_BasicDetails.Add("IsContiLateByWithEarlyBy", Convert.ToInt32(chk_IsContiLateByWithEarlyBy.Checked));
        HT_BasicDetails.Add("IsCalculateNoCompOff", Convert.ToInt32(chk_CalculateNoCompOff.Checked));
        // Both compensatory-off minute values follow the checkbox pairing, so an unticked box
        // gives "0".
        HT_BasicDetails.Add("CalculateHalfCompOffMins", chk_CalculateHalfCompOff.Checked ? txt_CalculateHalfCompOffMins.Text : "0");
        HT_BasicDetails.Add("CalculateNoCompOffMins", chk_CalculateNoCompOff.Checked ? txt_CalculateNoCompOffMins.Text : "0");
        HT_BasicDetails.Add("IsCheckTillLastOut", (chk_IsCheckTillLastOut.Checked ? 1 : 0));
        HT_BasicDetails.Add("IsCalHalfCompOffNormalOT", (chk_IsCalHalfCompOffNormalOT.Checked ? 1 : 0));
        HT_BasicDetails.Add("IsCalNoCompOffNormalOT", (chk_IsCalNoCompOffNormalOT.Checked ? 1 : 0));
        // Unlike the fields above, these two minute values are sent as typed, whether or not their
        // checkboxes are ticked.
        HT_BasicDetails.Add("CalHalfCompOffNormalOTMins", (txt_CalHalfCompOffNormalOTMins.Text));
        HT_BasicDetails.Add("CalNoCompOffNormalOTMins", (txt_CalNoCompOffNormalOTMins.Text));
        // RecordStatus is "1" for both a new and an edited category.
        HT_BasicDetails.Add("RecordStatus", "1");
        // Builds a comma-terminated list of the ticked week numbers for the second weekly off. For
        // example, ticking weeks 1 and 3 gives "1,3,". Ticking none gives "". LoadCategoryDetails
        // splits this same format back into checkboxes.
        string weeklyOff2Days = "";
        // The boxes are tested in week order 1 to 5, so the list is always ascending. Ticking
        // weeks 4 and 2 gives "2,4,".
        if(chk_IsWeeklyOff2_1.Checked)
        {
            weeklyOff2Days += "1,";
        }
        if (chk_IsWeeklyOff2_2.Checked)
        {
            weeklyOff2Days += "2,";
        }
        if (chk_IsWeeklyOff2_3.Checked)
        {
            weeklyOff2Days += "3,";
        }
        if (chk_IsWeeklyOff2_4.Checked)
        {
            weeklyOff2Days += "4,";
        }
        if (chk_IsWeeklyOff2_5.Checked)
        {
            weeklyOff2Days += "5,";
        }
        // The week list is saved even when IsWeeklyOff2 is unticked, so the chosen weeks are kept
        // while the second weekly off is switched off.
        HT_BasicDetails.Add("WeeklyOff2Days", weeklyOff2Days);
        HT_BasicDetails.Add("LateEarlyRecurringType", drp_LateEarlyRecurringType.Text);
        HT_BasicDetails.Add("IsPerformSameConsecutiveLate", (chk_IsPerformSameConsecutiveLate.Checked ? 1 : 0));
        HT_BasicDetails.Add("RecurringLateAbsentValue", Convert.ToDouble(txt_RecurringLateAbsentValue.Text == "" ? "0" : txt_RecurringLateAbsentValue.Text));   
        HT_BasicDetails.Add("RecurringEarlyAbsentValue", Convert.ToDouble(txt_RecurringEarlyAbsentValue.Text == "" ? "0" : txt_RecurringEarlyAbsentValue.Text));
        HT_BasicDetails.Add("IsDeductCon_Le_Ab_LateByDays", (chk_IsDeductCon_Le_Ab_LateByDays.Checked ? 1 : 0));
        // The radio button selection is stored as a 1 or 0 flag. The leave day, the three leave
        // types and the late-for value beside it are saved whatever its state.
        HT_BasicDetails.Add("IsDeductContiLateLeave", (rbtn_DeductLeaveforContinuous.Checked ? 1 : 0));
        HT_BasicDetails.Add("DeductContiLateLeaveDay", drp_DeductLeaveDayforContinuous.Text);
        // SelectedValue carries the leave type id, not the displayed name. The same applies to
        // every leave-type dropdown below.
        HT_BasicDetails.Add("DeductContiLateLeaveType1", drp_DeductContiLateLeaveType1.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductContiLateLeaveType2", drp_DeductContiLateLeaveType2.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductContiLateLeaveType3", drp_DeductContiLateLeaveType3.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductContiLateLeaveLateFor", drp_DeductContiLateLeaveLateFor.Text);
        // Both duration formulas use dropdown text, like the overtime formula.
        HT_BasicDetails.Add("TotalDurationFormula", drp_TotalDurationFormula.Text);
        HT_BasicDetails.Add("WorkDurationFormula", drp_WorkDurationFormula.Text);
        HT_BasicDetails.Add("IsDeductCon_Le_Ab_EarlyByDays", (chk_IsDeductCon_Le_Ab_EarlyByDays.Checked ? 1 : 0));
        HT_BasicDetails.Add("IsMarkConEarly", (chk_IsMarkConEarly.Checked ? 1 : 0));
        HT_BasicDetails.Add("AbsentTypeConEarly", drp_AbsentTypeConEarly.Text);
        HT_BasicDetails.Add("ConEarlyDay", drp_ConEarlyDay.Text);
        HT_BasicDetails.Add("IsPerformSameConsecutiveEarly", (chk_IsPerformSameConsecutiveEarly.Checked ? 1 : 0));
        // The early side follows the same pattern: a flag from the radio button, with the day, the
        // types and the early-for value saved regardless.
        HT_BasicDetails.Add("IsDeductContiEarlyLeave", (rbtn_IsDeductContiEarlyLeave.Checked ? 1 : 0));
        HT_BasicDetails.Add("DeductContiEarlyLeaveDay", drp_DeductContiEarlyLeaveDay.Text);
        HT_BasicDetails.Add("DeductContiEarlyLeaveType1", drp_DeductContiEarlyLeaveType1.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductContiEarlyLeaveType2", drp_DeductContiEarlyLeaveType2.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductContiEarlyLeaveType3", drp_DeductContiEarlyLeaveType3.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductContiEarlyLeaveEarlyFor", drp_DeductContiEarlyLeaveEarlyFor.Text);
        HT_BasicDetails.Add("IsDeduct_Le_Ab_LateByMins", (chk_IsDeduct_Le_Ab_LateByMins.Checked ? 1 : 0));
        HT_BasicDetails.Add("IsDeductLateByLeave", (rbtn_IsDeductLateByLeave.Checked ? 1 : 0));
        HT_BasicDetails.Add("DeductLateByLeaveDay", drp_DeductLateByLeaveDay.Text);
        HT_BasicDetails.Add("DeductLateByLeaveType1", drp_DeductLateByLeaveType1.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductLateByLeaveType2", drp_DeductLateByLeaveType2.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductLateByLeaveType3", drp_DeductLateByLeaveType3.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductLateByLeaveLateFor", txt_DeductLateByLeaveLateFor.Text);
        HT_BasicDetails.Add("IsDeduct_Le_Ab_EarlByMins", (chk_IsDeduct_Le_Ab_EarlByMins.Checked ? 1 : 0));
        HT_BasicDetails.Add("IsDeductEarlyByLeave", (rbtn_IsDeductEarlyByLeave.Checked ? 1 : 0));
        HT_BasicDetails.Add("DeductEarlyByLeaveDay", drp_DeductEarlyByLeaveDay.Text);
        HT_BasicDetails.Add("DeductEarlyByLeaveType1", drp_DeductEarlyByLeaveType1.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductEarlyByLeaveType2", drp_DeductEarlyByLeaveType2.SelectedValue.ToString());
        HT_BasicDetails.Add("DeductEarlyByLeaveType3", drp_DeductEarlyByLeaveType3.SelectedValue.ToString());
        // FlexiShiftId is saved from SelectedValue, but LoadCategoryDetails restores it through
        // Text.
        HT_BasicDetails.Add("FlexiShiftId", drp_FlexibleShiftType.SelectedValue.ToString());   
        // Leave deduction on absence follows the same pattern: a flag, a type and a for value from
        // dropdown text, and three leave ids from SelectedValue.
        HT_BasicDetails.Add("IsDeductLeaveWhenAbsent", (chk_IsDeductLeaveWhenAbsent.Checked ? 1 : 0));
        HT_BasicDetails.Add("AbsentLeaveDuductionType", drp_AbsentLeaveDuductionType.Text);
        HT_BasicDetails.Add("AbsentLeaveDuduction1", drp_AbsentLeaveDuduction1.SelectedValue.ToString());
        HT_BasicDetails.Add("AbsentLeaveDuduction2", drp_AbsentLeaveDuduction2.SelectedValue.ToString());
        HT_BasicDetails.Add("AbsentLeaveDuduction3", drp_AbsentLeaveDuduction3.SelectedValue.ToString());
        HT_BasicDetails.Add("AbsentLeaveDuductionFor", drp_AbsentLeaveDuductionFor.Text);
        HT_BasicDetails.Add("DeductEarlyByLeaveEarlyFor", txt_DeductEarlyByLeaveEarlyFor.Text);
        HT_BasicDetails.Add("IsAdjustLateComWithEarly", Convert.ToInt32(chk_IsAdjustLateComWithEarly.Checked));
        // Days are kept only when the adjust checkbox is ticked, and "0" is sent otherwise, like
        // the minute fields.
        HT_BasicDetails.Add("AdjustLateComWithEarlyDays", chk_IsAdjustLateComWithEarly.Checked ? txt_AdjustLateComWithEarlyDays.Text : "0");
        // Both lists start empty, so a combo with nothing ticked saves "".
        string strApplicableLeaveTypes = "";
        string strApplicableLeaveTypesForEncash = "";
        // Collects the values of the ticked leave types. Convert.ToInt32 requires each item value
        // to be numeric, which holds while the lists are bound from column 0 of the LeaveType
        // table.
        IList<int> checkedItemsIndexes = cmb_ApplicableLeaveTypes.Items.ToList().Where(checkedItem => checkedItem.Checked).Select(checkedItem => Convert.ToInt32(checkedItem.Value)).ToList();
        foreach (var value in checkedItemsIndexes)
        {
            // Each id is prefixed with a comma, so ids 2 and 5 give ",2,5" and no selection gives
            // "". On load, the leading empty entry from Split matches no item.
            strApplicableLeaveTypes += ',' + value.ToString();
            
        }
        // Built exactly like the applicable list, so both stored strings share the comma-led
        // format that LoadCategoryDetails splits.
        IList<int> checkedItemsIndexesLE = cmb_LeaveTypesforEncash.Items.ToList().Where(checkedItem => checkedItem.Checked).Select(checkedItem => Convert.ToInt32(checkedItem.Value)).ToList();
        foreach (var value in checkedItemsIndexesLE)
        {
            strApplicableLeaveTypesForEncash += ',' + value.ToString();
        }
        HT_BasicDetails.Add("ApplicableLeaves", strApplicableLeaveTypes);
        HT_BasicDetails.Add("ApplicableLeavesforEncash", strApplicableLeaveTypesForEncash);
        // Saved as a flag separate from IsRoundOTtoNearestHour. Nothing here stops both from being
        // ticked.
        HT_BasicDetails.Add("IsRoundDownOTtoNearestHour", (chk_IsRoundDownOTtoNearestHour.Checked ? 1 : 0));
        // A new CategoryDAL is made for each save. AddorEditCategory receives the table and the
        // condition string, and its returned message is the only result this method uses.
        CategoryDAL objDAL_Category = new CategoryDAL();
        string msg = objDAL_Category.AddorEditCategory(HT_BasicDetails, str_BasicDetails);
        // Success is detected by a case-insensitive search for "success" in the returned message.
        // Any other text is shown to the user as a failure, and the dialog stays open.
        if (!msg.ToLower().Contains("success"))
        {
            // msg holds no "success" in any letter case here, so MessageBox keeps the plain
            // failure alert.
            MessageBox(msg, "Failure");
            return;
        }
        // Runs only after a successful save. It asks the client-side CloseAndRebind function to
        // close this window, so the parent page can reload its list.
        ClientScript.RegisterStartupScript(this.GetType(), "script", "CloseAndRebind();", true);
    }
    /// <summary>
    /// Copies a stored category into the controls. It assumes the id is numeric, because
    /// Convert.ToInt32 throws otherwise. Convert.ToBoolean turns the stored 1 or 0 flags back into
    /// checkbox states.
    /// </summary>
    private void LoadCategoryDetails(string CategoryId)
    {
        CategoryDAL objdalCategory = new CategoryDAL();
        // The text id is parsed here, so "15" loads category 15. The returned object's fields are
        // then copied into the controls one by one.
        AttSettings objAttSettings = objdalCategory.GetCategoryDetails(Convert.ToInt32(CategoryId));
        // Text boxes and dropdown texts receive the stored strings unchanged, with no trimming or
        // formatting on the way back.
        txt_CategotyName.Text = objAttSettings.CategoryName;
        txt_ShortName.Text = objAttSettings.CategorySName;
        drp_OTFormula.Text = objAttSettings.OverTimeFormula;
        txt_MinOT.Text = objAttSettings.MinOverTime;
        chk_IsMaxOT.Checked = Convert.ToBoolean(objAttSettings.IsMaximumOverTime);
        txt_MaxOT.Text = objAttSettings.MaximumOvertime;
        chk_IsConsiderFirstAndLastPunch.Checked = Convert.ToBoolean(objAttSettings.IsCalculateDayFirstLastPunch);
        mtxt_LateGoingGraceTime.Text = objAttSettings.ApplicableGraceLateBy;
        mtxt_GraceTimeEarlyGoing.Text = objAttSettings.ApplicableGraceEarlyBy;
        chk_NeglectLastPunch.Checked = Convert.ToBoolean(objAttSettings.IsDiscardLastInPunch);
        chk_IsWeeklyOff1.Checked = Convert.ToBoolean(objAttSettings.IsWO1);
        drp_WeeklyOff1.Text = objAttSettings.WO1Day;
        // Restores the second weekly off flag and day. The individual week boxes are set
        // separately below from WO2Days.
        chk_IsWeeklyOff2.Checked = Convert.ToBoolean(objAttSettings.IsWO2);
        drp_WeeklyOff2.Text = objAttSettings.WO2Day;
        chk_IsConsiderEarlyPunch.Checked = Convert.ToBoolean(objAttSettings.IsEarlyComingPunchApplicable);
        chk_IsConsiderLateGoingPunch.Checked = Convert.ToBoolean(objAttSettings.IsLateGoingPunchApplicable);
        Chk_ConsiderWP_HPInOT.Checked = Convert.ToBoolean(objAttSettings.ConsiderWP_HPInOT);
        chk_IsDeductBreakDuInOTWOHP.Checked = Convert.ToBoolean(objAttSettings.IsDeductBreakDuInOTWOHP);
        // Reverses the "1,3," format built on save: each week checkbox is ticked when its number
        // appears among the comma-separated parts. Checkboxes are only ever set to true here,
        // which relies on this running on the first request, when they are all unticked.
        if (Array.IndexOf(objAttSettings.WO2Days.Split(','), "1") >= 0)
        {
            chk_IsWeeklyOff2_1.Checked = true;
        }
        if (Array.IndexOf(objAttSettings.WO2Days.Split(','), "2") >= 0)
        {
            chk_IsWeeklyOff2_2.Checked = true;
        }
        if (Array.IndexOf(objAttSettings.WO2Days.Split(','), "3") >= 0)
        {
            chk_IsWeeklyOff2_3.Checked = true;
        }
        if (Array.IndexOf(objAttSettings.WO2Days.Split(','), "4") >= 0)
        {
            chk_IsWeeklyOff2_4.Checked = true;
        }
        if (Array.IndexOf(objAttSettings.WO2Days.Split(','), "5") >= 0)
        {
            chk_IsWeeklyOff2_5.Checked = true;
        }
        chk_IsCheckTillLastOut.Checked = Convert.ToBoolean(objAttSettings.IsCheckTillLastOut);
        chk_IsDeductBreakHours.Checked = Convert.ToBoolean(objAttSettings.IsDeductBreakHourFromD);
        chk_IsRoundOTtoNearestHour.Checked = Convert.ToBoolean(objAttSettings.IsRoundOTtoNearestHour);
        chk_IsConMissPunchInPrAb.Checked = Convert.ToBoolean(objAttSettings.IsConMissPunchInPrAb);
        chk_IsCheckMissPunchForAll.Checked = Convert.ToBoolean(objAttSettings.IsCheckMissPunchForAll);
        chk_IsSetMissedPunchStatus.Checked = Convert.ToBoolean(objAttSettings.IsSetMissedPunchStatus);
        chk_IsCalculateHalfDay.Checked = Convert.ToBoolean(objAttSettings.IsCHalfForLessD);
        // Save stores "0" for minutes whose checkbox was unticked, so a reopened category shows 0
        // in such a box rather than what was typed before.
        txt_HalfDayMins.Text = objAttSettings.CHalfForLessDMins;
        chk_IsCalculateAbsent.Checked = Convert.ToBoolean(objAttSettings.IsCAbsentDisLessThan);
        txt_AbsentDayMin.Text = objAttSettings.CAbsentDisLessThanMins;
        chk_IsPartialCalculateHalfDay.Checked = Convert.ToBoolean(objAttSettings.ISCHALFFORLESSD_P);
        txt_PartialHalfDayMin.Text = objAttSettings.CHalfForLessDMins_P;
        chk_IsPartialAbsent.Checked = Convert.ToBoolean(objAttSettings.IsCAbsentDisLessThan_P);
        txt_PartialDayAbsentMin.Text = objAttSettings.CAbsentDisLessThanMins_P;
        chk_MarkWeeklyOff_HolidayAbsent.Checked = Convert.ToBoolean(objAttSettings.IsPrefixMarkWOAndHAbsent);
        chk_IsMarkWeeklyOff_HolidayAbsentSuffix.Checked = Convert.ToBoolean(objAttSettings.IsSuffixMarkWOAndHAbsent);
        chk_MarkWeeklyOff_HolidayAbsentBoth.Checked = Convert.ToBoolean(objAttSettings.IsBothMarkWOAndHAbsent);
        // IsMark drives chk_MarkLateAbsent. Its absent type and day count come back a few lines
        // down, through drp_MarkLateAbsent and drp_NumberOfDays.
        chk_MarkLateAbsent.Checked = Convert.ToBoolean(objAttSettings.IsMark);        
        chk_IsCalLateEarlyForAbsent.Checked = Convert.ToBoolean(objAttSettings.IsCalLateEarlyForAbsent);
        chk_IsCalLateEarlyForHalfPresent.Checked = Convert.ToBoolean(objAttSettings.IsCalLateEarlyForHalfPresent);
        chk_IsMarkLateEarlyOnWo.Checked = Convert.ToBoolean(objAttSettings.IsMarkLateEarlyOnWo);
        chk_IsMarkWOPHOP.Checked = Convert.ToBoolean(objAttSettings.IsMarkWOPHOP);
        chk_IsMarkWOAHOAforLDur.Checked = Convert.ToBoolean(objAttSettings.IsMarkWOAHOAforLDur);
        chk_IsUseHHmmss.Checked = Convert.ToBoolean(objAttSettings.IsUseHHmmss);
        chk_IsLateEarlyInStatus.Checked = Convert.ToBoolean(objAttSettings.IsLateEarlyInStatus);
        chk_IsConLeaveInSandwitch.Checked = Convert.ToBoolean(objAttSettings.IsConLeaveInSandwitch);
        chk_IsConIntrPunchInBreak.Checked = Convert.ToBoolean(objAttSettings.IsConIntrPunchInBreak);
        drp_MarkLateAbsent.Text = objAttSettings.AbsentType;
        drp_NumberOfDays.Text = objAttSettings.LateDay;
        rbtn_IsMarkHalfDayLateBy.Checked = Convert.ToBoolean(objAttSettings.IsMarkHalfDay_LateBy);
        txt_LateByMin.Text = objAttSettings.MarkHalfDay_LateByMins;
        chk_IsIsMarkHalfDay.Checked = Convert.ToBoolean(objAttSettings.IsMarkHalfDay_EarlyGoing);
        txt_EarlyByMin.Text = objAttSettings.MarkHalfDay_EarlyGoing;
        txt_RecurringLateAbsentValue.Text = objAttSettings.RecurringLateAbsentValue;
        txt_RecurringEarlyAbsentValue.Text = objAttSettings.RecurringEarlyAbsentValue;
        drp_ForSinglePunch.Text = objAttSettings.ForSinglePunch;
        drp_TotalDurationFormula.Text = objAttSettings.TotalDurationFormula;
        drp_WorkDurationFormula.Text = objAttSettings.WorkDurationFormula;
        chk_CalculateHalfCompOff.Checked = Convert.ToBoolean(objAttSettings.IsCalculateHalfCompOff);
        txt_CalculateHalfCompOffMins.Text = objAttSettings.CalculateHalfCompOffMins;
        chk_CalculateNoCompOff.Checked = Convert.ToBoolean(objAttSettings.IsCalculateNoCompOff);
        txt_CalculateNoCompOffMins.Text = objAttSettings.CalculateNoCompOffMins;
        drp_LateEarlyRecurringType.Text = objAttSettings.LateEarlyRecurringType;
        chk_IsPerformSameConsecutiveLate.Checked = Convert.ToBoolean(objAttSettings.IsPerformSameConsecutiveLate);
        chk_IsDeductCon_Le_Ab_LateByDays.Checked = Convert.ToBoolean(objAttSettings.IsDeductCon_Le_Ab_LateByDays);
        rbtn_DeductLeaveforContinuous.Checked = Convert.ToBoolean(objAttSettings.IsDeductContiLateLeave);
        // DeductContiLateLeaveDay comes back by text, the same way it was saved.
        drp_DeductLeaveDayforContinuous.Text = objAttSettings.DeductContiLateLeaveDay;
        // Setting SelectedValue needs the dropdown to have been filled by LoadLeaveType already,
        // which Page_Load ensures by calling it first.
        drp_DeductContiLateLeaveType1.SelectedValue = objAttSettings.DeductContiLateLeaveType1.ToString();
        drp_DeductContiLateLeaveType2.SelectedValue = objAttSettings.DeductContiLateLeaveType2.ToString();
        drp_DeductContiLateLeaveType3.SelectedValue = objAttSettings.DeductContiLateLeaveType3.ToString();
        // Values shown with ToString reach the dropdown in text form, so they are matched by text
        // whatever type the setting has.
        drp_DeductContiLateLeaveLateFor.Text = objAttSettings.DeductContiLateLeaveLateFor.ToString();
        chk_IsDeductCon_Le_Ab_EarlyByDays.Checked  = Convert.ToBoolean(objAttSettings.IsDeductCon_Le_Ab_EarlyByDays);
        chk_IsMarkConEarly.Checked = Convert.ToBoolean(objAttSettings.IsMarkConEarly);
        drp_AbsentTypeConEarly.Text = objAttSettings.AbsentTypeConEarly.ToString();
        drp_ConEarlyDay.Text = objAttSettings.ConEarlyDay.ToString();
        chk_IsPerformSameConsecutiveEarly.Checked = Convert.ToBoolean(objAttSettings.IsPerformSameConsecutiveEarly);
        rbtn_IsDeductContiEarlyLeave.Checked = Convert.ToBoolean(objAttSettings.IsDeductContiEarlyLeave);
        // The early-side leave types are restored by id through SelectedValue, matching the
        // SelectedValue they were saved from.
        drp_DeductContiEarlyLeaveType1.SelectedValue = objAttSettings.DeductContiEarlyLeaveType1.ToString();
        drp_DeductContiEarlyLeaveType2.SelectedValue = objAttSettings.DeductContiEarlyLeaveType2.ToString();
        drp_DeductContiEarlyLeaveType3.SelectedValue = objAttSettings.DeductContiEarlyLeaveType3.ToString();
        drp_DeductContiEarlyLeaveEarlyFor.Text = objAttSettings.DeductContiEarlyLeaveEarlyFor.ToString();
        drp_DeductContiEarlyLeaveDay.Text = objAttSettings.DeductContiEarlyLeaveDay;        
        chk_IsDeduct_Le_Ab_LateByMins.Checked  = Convert.ToBoolean(objAttSettings.IsDeduct_Le_Ab_LateByMins);
        rbtn_IsDeductLateByLeave.Checked = Convert.ToBoolean(objAttSettings.IsDeductLateByLeave);
        drp_DeductLateByLeaveDay.Text = objAttSettings.DeductLateByLeaveDay.ToString();
        drp_DeductLateByLeaveType1.SelectedValue = objAttSettings.DeductLateByLeaveType1.ToString();
        drp_DeductLateByLeaveType2.SelectedValue = objAttSettings.DeductLateByLeaveType2.ToString();
        drp_DeductLateByLeaveType3.SelectedValue = objAttSettings.DeductLateByLeaveType3.ToString();
        // The late-by box gets the stored text. If the late-by radio button is selected at the
        // next save, that text must pass the numeric check at the top of SaveCategoryDetails.
        txt_DeductLateByLeaveLateFor.Text = objAttSettings.DeductLateByLeaveLateFor.ToString();
        chk_IsDeduct_Le_Ab_EarlByMins.Checked    = Convert.ToBoolean(objAttSettings.IsDeduct_Le_Ab_EarlByMins);
        chk_IsMarkConEarly.Checked = Convert.ToBoolean(objAttSettings.IsMarkConEarly);
        drp_AbsentTypeConEarly.Text = objAttSettings.AbsentTypeConEarly.ToString();
        drp_ConEarlyDay.Text = objAttSettings.ConEarlyDay.ToString();
        chk_IsPerformSameConsecutiveEarly.Checked = Convert.ToBoolean(objAttSettings.IsPerformSameConsecutiveEarly);
        rbtn_IsDeductEarlyByLeave.Checked = Convert.ToBoolean(objAttSettings.IsDeductEarlyByLeave);
        drp_DeductEarlyByLeaveDay.Text = objAttSettings.DeductEarlyByLeaveDay.ToString();
        drp_DeductEarlyByLeaveType1.SelectedValue = objAttSettings.DeductEarlyByLeaveType1.ToString();
        drp_DeductEarlyByLeaveType2.SelectedValue = objAttSettings.DeductEarlyByLeaveType2.ToString();
        drp_DeductEarlyByLeaveType3.SelectedValue = objAttSettings.DeductEarlyByLeaveType3.ToString();
        txt_DeductEarlyByLeaveEarlyFor.Text = objAttSettings.DeductEarlyByLeaveEarlyFor.ToString();
        chk_IsAdjustLateComWithEarly.Checked = Convert.ToBoolean(objAttSettings.IsAdjustLateComWithEarly);
        // AdjustLateComWithEarlyDays comes back as "0" when the adjust checkbox was unticked at
        // the last save.
        txt_AdjustLateComWithEarlyDays.Text = objAttSettings.AdjustLateComWithEarlyDays.ToString();
        drp_FlexibleShiftType.Text = objAttSettings.FlexiShiftId.ToString();        
        chk_IsContiLateByWithEarlyBy.Checked = Convert.ToBoolean(objAttSettings.IsContiLateByWithEarlyBy);
        chk_IsCalHalfCompOffNormalOT.Checked = Convert.ToBoolean(objAttSettings.IsCalHalfCompOffNormalOT);
        chk_IsCalNoCompOffNormalOT.Checked = Convert.ToBoolean(objAttSettings.IsCalNoCompOffNormalOT); 
        txt_CalHalfCompOffNormalOTMins.Text = objAttSettings.CalHalfCompOffNormalOTMins.ToString();
        txt_CalNoCompOffNormalOTMins.Text = objAttSettings.CalNoCompOffNormalOTMins.ToString();
        chk_IsAutoGrantCompOff.Checked = Convert.ToBoolean(objAttSettings.IsAutoGrantCompOff);
        chk_IsRoundDownOTtoNearestHour.Checked = Convert.ToBoolean(objAttSettings.IsRoundDownOTtoNearestHour);
        chk_IsDeductLeaveWhenAbsent.Checked = Convert.ToBoolean(objAttSettings.IsDeductLeaveWhenAbsent);
        drp_AbsentLeaveDuductionType.Text = objAttSettings.AbsentLeaveDuductionType.ToString();
        // The three absent-deduction dropdowns also need LoadLeaveType to have bound their items
        // first.
        drp_AbsentLeaveDuduction1.SelectedValue = objAttSettings.AbsentLeaveDuduction1.ToString();
        drp_AbsentLeaveDuduction2.SelectedValue = objAttSettings.AbsentLeaveDuduction2.ToString();
        drp_AbsentLeaveDuduction3.SelectedValue = objAttSettings.AbsentLeaveDuduction3.ToString();
        // AbsentLeaveDuductionFor is restored as text, like the type above it.
        drp_AbsentLeaveDuductionFor.Text = objAttSettings.AbsentLeaveDuductionFor.ToString();
        // Both stored lists use the comma-joined id format written on save. An item is ticked when
        // its value equals one of the parts exactly, so the ids must match the combo values as
        // strings.
        string[] strApplicableLeaveTypesArray = objAttSettings.ApplicableLeaves.Split(',');
        string[] strApplicableLeaveTypesforEncash = objAttSettings.ApplicableLeavesforEncash.Split(',');
        // For ",2,5" the parts are "", "2" and "5". Every part is compared with every item, so the
        // items valued "2" and "5" are ticked. A part repeated in the stored text just ticks the
        // same item again.
        foreach (string strApplicableLeaveTypes in strApplicableLeaveTypesArray)
        {
            foreach (RadComboBoxItem item in cmb_ApplicableLeaveTypes.Items)
            {
                            if (strApplicableLeaveTypes.Equals(item.Value))
                            {
                                item.Checked = true;
                            }
            }
        }
        // The encash list uses the same matching. Ticks are only added, never cleared, which
        // relies on a freshly bound list.
        foreach (string strApplicableLeaveTypes in strApplicableLeaveTypesforEncash)
        {
            foreach (RadComboBoxItem item in cmb_LeaveTypesforEncash.Items)
            {
                if (strApplicableLeaveTypes.Equals(item.Value))
                {
                    item.Checked = true;
                }
            }
        }
    }

    /// <summary>
    /// Fills all fifteen leave-deduction dropdowns from the same LeaveTypeWithCOFF list, so the ids
    /// saved from any of them refer to the same set.
    /// </summary>
    private void LoadLeaveType()
    {
        // One ListDAL serves all fifteen calls. Each call gets one dropdown and the same list
        // name, so the three slots of each deduction rule offer identical choices.
        ralroNor.Data_Access_Layler.ListDAL objDAL_List = new ralroNor.Data_Access_Layler.ListDAL();
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductContiLateLeaveType1, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductContiLateLeaveType2, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductContiLateLeaveType3, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductContiEarlyLeaveType1, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductContiEarlyLeaveType2, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductContiEarlyLeaveType3, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductLateByLeaveType1, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductLateByLeaveType2, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductLateByLeaveType3, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductEarlyByLeaveType1, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductEarlyByLeaveType2, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_DeductEarlyByLeaveType3, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_AbsentLeaveDuduction1, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_AbsentLeaveDuduction2, "", false, "", true, true);
        objDAL_List.GetItems_ComboBox("LeaveTypeWithCOFF", drp_AbsentLeaveDuduction3, "", false, "", true, true);
    }
    private void LoadFlexibleShift()
    {
        ralroNor.Data_Access_Layler.ListDAL objDAL_List = new ralroNor.Data_Access_Layler.ListDAL();
        // The flexible shift list is bound here, and its SelectedValue becomes FlexiShiftId on
        // save.
        objDAL_List.GetItems_ComboBox("FlexibleShift", drp_FlexibleShiftType, "", false, "", true, false);
    }
    /// <summary>
    /// Column 0 of the returned table is used as the item value (the leave type id) and column 1 as
    /// the shown text. SaveCategoryDetails depends on that order when it converts the values to
    /// integers.
    /// </summary>
    private void LoadApplicableLeaveTypes()
    {
        // A fresh ListDAL returns the LeaveType table used to bind the checkbox list.
        ralroNor.Data_Access_Layler.ListDAL objDataAccessLayler_List = new ralroNor.Data_Access_Layler.ListDAL();
        DataGridDAL objDGDAL = new DataGridDAL();
        DataTable dt = new DataTable();
        // The table needs at least two columns, because Columns[1] below throws an
        // IndexOutOfRangeException otherwise. Only the column names are used, so the columns may
        // be called anything.
        dt = objDataAccessLayler_List.GetItems_ListBox_DataTable("LeaveType", false, "", "", "");
        cmb_ApplicableLeaveTypes.DataValueField = dt.Columns[0].ColumnName;
        cmb_ApplicableLeaveTypes.DataTextField = dt.Columns[1].ColumnName;
        cmb_ApplicableLeaveTypes.DataSource = dt;
        // DataBind creates the items that LoadCategoryDetails later ticks and that
        // SaveCategoryDetails reads back through Checked.
        cmb_ApplicableLeaveTypes.DataBind();
    }
    /// <summary>
    /// Binds the encashment list from the same LeaveType source and column order as the
    /// applicable-leave list.
    /// </summary>
    private void LoadLeaveTypesforEncash()
    {
        ralroNor.Data_Access_Layler.ListDAL objDataAccessLayler_List = new ralroNor.Data_Access_Layler.ListDAL();
        DataTable dt;
        dt = objDataAccessLayler_List.GetItems_ListBox_DataTable("LeaveType", false, "", "", "");
        // Column 0 again supplies the values and column 1 the texts, so a table with fewer than
        // two columns throws here too.
        cmb_LeaveTypesforEncash.DataValueField = dt.Columns[0].ColumnName;
        cmb_LeaveTypesforEncash.DataTextField = dt.Columns[1].ColumnName;
        cmb_LeaveTypesforEncash.DataSource = dt;
        cmb_LeaveTypesforEncash.DataBind();
    }
    /// <summary>
    /// A message containing "Success" (case-sensitive) is always shown with the success image,
    /// whatever icon the caller passed. Anything else passed as "Failure" gets the plain alert.
    /// </summary>
    private void MessageBox(string str, string InformationIcon = "Failure")
    {
        // A lower-case message such as "Saved successfully" does not switch the icon here,
        // although the lowercased check in SaveCategoryDetails would count it as a success.
        if (str.Contains("Success"))
        {
            InformationIcon = "Success";
        }
        // With the default, or with "Failure" passed, the plain alert shows. Any other icon text,
        // "Info" for example, reaches the else branch and shows the success image.
        if (InformationIcon == "Failure")
        {
            // The alert is 400 by 40 and titled "Category Details". The empty fifth argument gives
            // it no client callback.
            RadWindowManager1.RadAlert(str, 400, 40, "Category Details", "");
        }
        else
        {
            // The extra last argument is the image path, relative to the page, shown beside the
            // message.
            RadWindowManager1.RadAlert(str, 400, 40, "Category Details", "", "Images//success.png");
        }
    }
}
