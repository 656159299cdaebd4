// Plain stand-in for the vendor's window, alert and AJAX-container controls, written from the WebForms pages'
// calls. RadWindow renders a plain block (its content or an iframe) that page scripts open and close through
// $find(id).show()/.close(); RadAlert and RadConfirm show a browser alert and confirm; the AJAX controls are plain
// containers, so the pages post back normally.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// A dialog block. Its ContentTemplate is instantiated once, straight into the page, so the controls in it are
    /// the page's own fields; with NavigateUrl it shows that page in an iframe instead.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadWindow : WebControl
    {
        private ITemplate _contentTemplate;

        public RadWindow() : base(HtmlTextWriterTag.Div) { }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate
        {
            get { return _contentTemplate; }
            set
            {
                _contentTemplate = value;
                Controls.Clear();
                if (value != null)
                    value.InstantiateIn(this);
            }
        }

        public string Title
        {
            get { return (string)ViewState["Title"] ?? ""; }
            set { ViewState["Title"] = value; }
        }

        public string NavigateUrl
        {
            get { return (string)ViewState["NavigateUrl"] ?? ""; }
            set { ViewState["NavigateUrl"] = value; }
        }

        /// <summary>Shows the window when the page loads (otherwise it opens from script).</summary>
        public bool VisibleOnPageLoad
        {
            get { object o = ViewState["VisibleOnPageLoad"]; return o != null && (bool)o; }
            set { ViewState["VisibleOnPageLoad"] = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Registers a small client object under the window's id, so $find(id).show()/.close() work.
            string id = HttpUtility.JavaScriptStringEncode(ClientID);
            string el = "document.getElementById('" + id + "')";
            string script = "(function(){if(!window.Sys||!Sys.Application||Sys.Application.findComponent('" + id + "'))return;"
                + "Sys.Application.addComponent({get_id:function(){return '" + id + "';},"
                + "show:function(){var e=" + el + ";if(e)e.style.display='block';},"
                + "close:function(){var e=" + el + ";if(e)e.style.display='none';},"
                + "hide:function(){var e=" + el + ";if(e)e.style.display='none';},"
                + "setUrl:function(u){var e=" + el + ";var f=e?e.getElementsByTagName('iframe')[0]:null;if(f)f.src=u;},"
                + "dispose:function(){}});})();";
            ScriptManager.RegisterStartupScript(this, typeof(RadWindow), "RadWindow_" + ClientID, script, true);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, VisibleOnPageLoad ? "block" : "none");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderBeginTag(HtmlTextWriterTag.B);
            writer.WriteEncodedText(Title);
            writer.RenderEndTag();
            writer.Write(" ");
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "document.getElementById('" + HttpUtility.JavaScriptStringEncode(ClientID) + "').style.display='none';return false;");
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write("Close");
            writer.RenderEndTag();
            writer.RenderEndTag();

            if (!string.IsNullOrEmpty(NavigateUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(NavigateUrl));
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
                if (!Height.IsEmpty)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString(CultureInfo.InvariantCulture));
                writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
                writer.RenderEndTag();
            }
            else
                RenderChildren(writer);
        }
    }

    /// <summary>Shows messages for the page (RadAlert) and asks for a confirmation (RadConfirm).</summary>
    public class RadWindowManager : WebControl
    {
        private int _alertCount;

        public void RadAlert(string text, int? width, int? height, string title, string callBackFn)
        {
            RadAlert(text, width, height, title, callBackFn, null);
        }

        /// <summary>Shows the text (its HTML line breaks as new lines, other tags dropped) in a browser alert,
        /// then calls the named client function if there is one.</summary>
        public void RadAlert(string text, int? width, int? height, string title, string callBackFn, string imgUrl)
        {
            string message = Regex.Replace(text ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            message = HttpUtility.HtmlDecode(Regex.Replace(message, "<[^>]*>", ""));
            string script = "window.setTimeout(function(){alert('" + HttpUtility.JavaScriptStringEncode(message) + "');";
            if (!string.IsNullOrEmpty(callBackFn))
                script += "if(typeof window['" + HttpUtility.JavaScriptStringEncode(callBackFn) + "']==='function')window['"
                    + HttpUtility.JavaScriptStringEncode(callBackFn) + "'](true);";
            script += "},0);";
            ScriptManager.RegisterStartupScript(Page, typeof(RadWindowManager), ClientID + "_alert" + (_alertCount++), script, true);
        }

        /// <summary>Asks the text in a browser confirm and passes the answer (true or false) to the named client function.</summary>
        public void RadConfirm(string text, string callBackFn, int? width, int? height, Control callerControl, string title)
        {
            string fn = HttpUtility.JavaScriptStringEncode(callBackFn ?? "");
            string script = "window.setTimeout(function(){var a=confirm('" + HttpUtility.JavaScriptStringEncode(text ?? "") + "');"
                + "if(typeof window['" + fn + "']==='function')window['" + fn + "'](a);},0);";
            ScriptManager.RegisterStartupScript(Page, typeof(RadWindowManager), ClientID + "_alert" + (_alertCount++), script, true);
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Plain stand-in: no AJAX requests are made, so postbacks are full postbacks.</summary>
    public class RadAjaxManager : Control
    {
    }

    /// <summary>A plain panel; ResponseScripts run in the browser when the page comes back.</summary>
    public class RadAjaxPanel : Panel
    {
        private readonly List<string> _responseScripts = new List<string>();

        [Browsable(false)]
        public List<string> ResponseScripts { get { return _responseScripts; } }

        public string LoadingPanelID { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // The startup scripts share one script block, so each one is closed with ';' (pages add them without).
            for (int i = 0; i < _responseScripts.Count; i++)
                ScriptManager.RegisterStartupScript(this, typeof(RadAjaxPanel), ClientID + "_script" + i, _responseScripts[i].TrimEnd().TrimEnd(';') + ";", true);
        }
    }

    /// <summary>The content shown while an AJAX request runs; with full postbacks it stays hidden.</summary>
    public class RadAjaxLoadingPanel : Panel
    {
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>A plain container for markup with code blocks.</summary>
    public class RadCodeBlock : PlaceHolder
    {
    }

    public class RadScriptManager : ScriptManager
    {
    }

    /// <summary>Plain stand-in: the page's controls keep their own look.</summary>
    public class RadFormDecorator : Control
    {
        public string DecoratedControls { get; set; }
    }
}
