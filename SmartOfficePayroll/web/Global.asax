<%@ Application Codebehind="Global.asax.cs" Inherits="SmartOfficePayroll.MvcApplication" Language="C#" %>
