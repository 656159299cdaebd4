<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AIData.aspx.cs" Inherits="IndigoFaceCollector.AIData" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>AIData</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
