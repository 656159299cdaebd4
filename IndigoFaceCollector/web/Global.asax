<%@ Application Codebehind="Global.asax.cs" Inherits="IndigoFaceCollector.Global" Language="C#" %>
