// Plain stand-in for the vendor's upload and progress controls, written from the WebForms pages' calls.
// RadAsyncUpload is a plain file input whose files come with the postback (Request.Files); the progress
// controls and RadProgressContext are plain holders for the values the pages set.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>A file posted through a RadAsyncUpload.</summary>
    public class UploadedFile
    {
        private readonly HttpPostedFile _file;

        internal UploadedFile(HttpPostedFile file) { _file = file; }

        /// <summary>The name the browser sent (some browsers send the full client path).</summary>
        public string FileName { get { return _file.FileName; } }
        public string ContentType { get { return _file.ContentType; } }
        public Stream InputStream { get { return _file.InputStream; } }

        /// <summary>The file name without any client folder.</summary>
        public string GetName()
        {
            string name = _file.FileName ?? "";
            return name.Substring(Math.Max(name.LastIndexOf('\\'), name.LastIndexOf('/')) + 1);
        }

        public string GetExtension() { return Path.GetExtension(GetName()); }

        public void SaveAs(string fileName) { SaveAs(fileName, true); }

        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName))
                throw new IOException("The file '" + fileName + "' already exists.");
            _file.SaveAs(fileName);
        }
    }

    public class UploadedFileCollection : ReadOnlyCollection<UploadedFile>
    {
        internal UploadedFileCollection(IList<UploadedFile> files) : base(files) { }
    }

    /// <summary>A file input; UploadedFiles holds the files posted with it.</summary>
    public class RadAsyncUpload : WebControl
    {
        private UploadedFileCollection _uploadedFiles;

        public RadAsyncUpload() : base(HtmlTextWriterTag.Input) { MaxFileInputsCount = 1; }

        /// <summary>How many files can be chosen at once; 0 means any number.</summary>
        public int MaxFileInputsCount { get; set; }

        /// <summary>Kept for the pages that set it: files arrive with the postback, no temporary copy is kept.</summary>
        public TimeSpan TemporaryFileExpiration { get; set; }

        [Browsable(false)]
        public UploadedFileCollection UploadedFiles
        {
            get
            {
                if (_uploadedFiles == null)
                {
                    // Mono's HttpFileCollection has no GetMultiple: take every posted file of this input by its key.
                    IList<HttpPostedFile> posted = new List<HttpPostedFile>();
                    if (Page != null && Page.IsPostBack)
                    {
                        HttpFileCollection files = Page.Request.Files;
                        for (int i = 0; i < files.Count; i++)
                            if (files.GetKey(i) == UniqueID) posted.Add(files[i]);
                    }
                    _uploadedFiles = new UploadedFileCollection(posted
                        .Where(f => f != null && !string.IsNullOrEmpty(f.FileName))
                        .Take(MaxFileInputsCount > 0 ? MaxFileInputsCount : int.MaxValue)
                        .Select(f => new UploadedFile(f)).ToList());
                }
                return _uploadedFiles;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null && Page.Form != null)
                Page.Form.Enctype = "multipart/form-data";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (MaxFileInputsCount != 1)
                writer.AddAttribute("multiple", "multiple");
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>The progress of the current request's long operation, as the page reports it.</summary>
    public class RadProgressContext
    {
        private const string ContextKey = "Telerik.Web.UI.RadProgressContext";

        public static RadProgressContext Current
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null)
                    return new RadProgressContext();
                RadProgressContext progress = context.Items[ContextKey] as RadProgressContext;
                if (progress == null)
                    context.Items[ContextKey] = progress = new RadProgressContext();
                return progress;
            }
        }

        public object PrimaryTotal { get; set; }
        public object PrimaryValue { get; set; }
        public object PrimaryPercent { get; set; }
        public object SecondaryValue { get; set; }
        public object SecondaryPercent { get; set; }
        public string CurrentOperationText { get; set; }
        public object TimeEstimated { get; set; }
        public bool OperationComplete { get; set; }
    }

    /// <summary>The area where progress is shown during a long request; plain stand-in, it stays hidden.</summary>
    public class RadProgressArea : WebControl
    {
        public RadProgressArea() : base(HtmlTextWriterTag.Div) { }

        public string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? ""; }
            set { ViewState["HeaderText"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.WriteEncodedText(HeaderText);
        }
    }

    /// <summary>Plain stand-in: nothing to render without the progress polling.</summary>
    public class RadProgressManager : Control
    {
    }
}
