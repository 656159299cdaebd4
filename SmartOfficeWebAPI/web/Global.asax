<%@ Application Codebehind="Global.asax.cs" Inherits="SmartOffice__WebAPI.WebApiApplication" Language="C#" %>
