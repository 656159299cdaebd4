/*
 * Serves a candidate's uploaded-document records: a page shell, a JSON list for a Kendo grid, an
 * edit form and a save endpoint. Each data action reads the Candidate held in
 * Session["objCandidate"], so that candidate must already be in session before IndexAsyc, Read or
 * AddEdit runs. Read fills the document-type dropdown and loads one record into the AddEdit
 * partial view. Posting that form back to AddEdit inserts the record when its id is 0 and updates
 * it otherwise.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using Newtonsoft.Json;
using TorroTec.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class CandidateUploadDocumentController : Controller
    {
        public ActionResult Index(string APIAccountName)
        {
            ViewBag.Current = "CandidateUploadDocument"; ViewBag.treeview = "CandidateUploadDocument";
            // The account name arrives as a request parameter and is passed to the view unchanged.
            ViewBag.APIAccountName = APIAccountName;
            return View();
        }
        public ActionResult IndexAsyc()
        {
            Candidate objCandidate = Session["objCandidate"] as Candidate;
            List<CandidateUploadDocument> ds = new EmployeeDAL().Get_CandidateUploadDocument(objCandidate.CandidateId);
            // The whole list goes into a Kendo DataSourceResult, and Total is its full count
            // because no paging or filtering happens here.
            return Json(new DataSourceResult
            {
                Data = ds,
                Total = ds.Count
            }, JsonRequestBehavior.AllowGet);

        }

        public ActionResult Read(int CandidateUploadDocumentId = 0)
        {
            Candidate objCandidate= Session["objCandidate"] as Candidate;
            TorroTec.DataAccessLayer.ListManagement objList = new TorroTec.DataAccessLayer.ListManagement();
            // Document types are limited to the candidate's own category plus category 0, so
            // CategoryId 3 gives the filter "CategoryId in( 3,0)".
            ViewBag.UploadDocumentList = objList.GetSelectList("UploadDocument", "UploadDocumentId", "UploadDocumentName", "CategoryId in( " + objCandidate.CategoryId.ToString() + ",0)", false, false, false, "");
            CandidateUploadDocument objeTimeMateObj = new EmployeeDAL().Get_CandidateUploadDocumentDetails(CandidateUploadDocumentId);
            return PartialView("AddEdit", objeTimeMateObj);
        }
        [HttpPost]
        public JsonResult AddEdit(CandidateUploadDocument objCandidateUploadDocument)
        {
            try
            {
                Candidate objCandidate = Session["objCandidate"] as Candidate;
                // The owner is always taken from the session, replacing any CandidateId posted
                // with the form.
                objCandidateUploadDocument.CandidateId = objCandidate.CandidateId;
                EmployeeDAL objeTimeMateObjDAL = new EmployeeDAL();
                if (ModelState.IsValid)
                {
                    // An id of 0, which is also Read's default, means a new record to insert; any
                    // other id updates the existing row.
                    if (objCandidateUploadDocument.CandidateUploadDocumentId == 0)
                        objeTimeMateObjDAL.Add_CandidateUploadDocument(objCandidateUploadDocument);
                    else
                        objeTimeMateObjDAL.Update_CandidateUploadDocument(objCandidateUploadDocument);
                    return Json(new { success = true, Url = Url.Action("Index", "Book") });
                }
                else
                {
                    // Every model-binding error message is joined into one string, one message per
                    // line, for the client.
                    var errors = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = errors });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message });
            }
        }
    }
}
