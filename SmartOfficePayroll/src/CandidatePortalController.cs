/*
 * Builds the candidate onboarding dashboard. It reads the candidate from session, copies their
 * contact details and section-completion flags into ViewBag, then loads the company welcome
 * profile and embeds its logo as a base64 data URI. With no candidate in session it redirects to
 * the session-expired page instead. Where the logo is read from depends on whether the settings
 * report a cloud-hosted app.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using SmartOfficePayroll.Controllers;
using System.Data.SqlClient;
using System.Device.Location;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using System.Xml.XPath;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
namespace SmartOfficePayroll.Controllers
{
    public class CandidatePortalController : Controller
    {
        public ActionResult Index(string APIAccountName)
        {
            // The "as" cast gives null both when the key is missing and when it holds another
            // type, so either case takes the redirect below.
            Candidate objCandidate = Session["objCandidate"] as global::ralroNor.ClassObj.Candidate;
            if (objCandidate == null)
            {
                return RedirectToAction("SessionExpired", "MainPage");
            }
           
                ViewBag.Current = "Dashboard";
                ViewBag.treeview = "CandidatePortal";
                ViewBag.CountName = objCandidate.Firstname + " " + objCandidate.LastName;
                ViewBag.CountMobile = objCandidate.Mobile;
                ViewBag.CountPANCard = objCandidate.PANCardNumber;
                ViewBag.CountEmail = objCandidate.EmailID;
                ViewBag.IsAddress = objCandidate.IsAddress;
                ViewBag.IsProfessional = objCandidate.IsProfessional;
                ViewBag.IsEducation = objCandidate.IsEducation;
                ViewBag.IsExperience = objCandidate.IsExperience;
                ViewBag.IsDTR = objCandidate.IsDTR;
                ViewBag.IsDTA = objCandidate.IsDTA;
                ViewBag.APIAccountName = APIAccountName;


            WelcomeProfile objWP = new EmployeeDAL().Onboarding_WelcomeProfile();
            SettingsDAL objSDAL = new SettingsDAL();
            Boolean IsCloudApp = objSDAL.GetIsCloudApp();
                ViewBag.MailApprovalUrl = objSDAL.GetMailApprovalURL();

                // Return image path 
                string img = "";
                MasterDetail objSettings = objSDAL.GetMasterSettingsDetails();

                String strEmpDocPath = "";

                 // Local installs append the logo file name directly to the configured document
                 // repository, while cloud installs build a per-account folder from the shared
                 // root plus the session's DBName.
                 if (IsCloudApp == false)
                 {
                   
                    strEmpDocPath = objSettings.EmployeeDocumentRepository + objWP.Logo;
                 }
                else
                {
                    strEmpDocPath = objSDAL.GetRootAllAccountAppFolder() + Session["DBName"] + @"\EmployeesDocuments\\" + objWP.Logo;
                   
                }
           
                // When the file is absent, img stays empty and the view receives an empty Logo
                // rather than an error.
                if(System.IO.File.Exists(strEmpDocPath))
                 {
                     byte[] imageByteArray = System.IO.File.ReadAllBytes(strEmpDocPath);
                     // The data URI always declares JPEG, whatever format the stored file actually
                     // has.
                     img = "data:image/jpeg;base64," + Convert.ToBase64String(imageByteArray);
                 }
            
               
                ViewBag.Logo = img;
                ViewBag.CompanyName = objWP.CompanyName;

                ViewBag.Description = objWP.Description;
                  ViewBag.YoutubeLink = objWP.YoutubeLink;

               
            return View();
        }
    }
}
