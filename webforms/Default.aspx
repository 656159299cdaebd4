<%@ Page Language="C#" Inherits="_Default" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<%@ Register Assembly="WebForms" Namespace="BotDetect.Web.UI" TagPrefix="BotDetect" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Login</title>
<script type="text/javascript">
    // The password is sent AES-encrypted (CBC, PKCS7, base64), as the page decrypts it in DecryptStringAES.
    var passwordEncrypted = false;
    function encryptPassword(button) {
        if (passwordEncrypted) return true;
        var box = document.getElementById('<%= txt_Password.ClientID %>');
        if (!box.value) return true;
        var enc = new TextEncoder();
        var keyBytes = enc.encode('YOUR_AES_KEY_16B');
        crypto.subtle.importKey('raw', keyBytes, { name: 'AES-CBC' }, false, ['encrypt'])
            .then(function (key) { return crypto.subtle.encrypt({ name: 'AES-CBC', iv: keyBytes }, key, enc.encode(box.value)); })
            .then(function (cipher) {
                var bytes = new Uint8Array(cipher), text = '';
                for (var i = 0; i < bytes.length; i++) text += String.fromCharCode(bytes[i]);
                box.value = btoa(text);
                passwordEncrypted = true;
                button.click();
            });
        return false;
    }
</script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>Login</h2>
    <table>
        <tr><td>Login Name</td><td><asp:TextBox ID="txt_Login" runat="server" /></td></tr>
        <tr><td>Password</td><td><asp:TextBox ID="txt_Password" runat="server" TextMode="Password" /></td></tr>
        <tr><td><asp:Label ID="lbl_EnterCaptcha" runat="server" Text="Enter the code" /></td>
            <td><BotDetect:WebFormsCaptcha ID="WebFormsCaptcha1" runat="server" UserInputID="txt_CaptchaCode" /><br />
                <asp:TextBox ID="txt_CaptchaCode" runat="server" autocomplete="off" /></td></tr>
    </table>
    <asp:Button ID="btn_Login" runat="server" Text="Login" OnClick="btn_Login_Click" OnClientClick="return encryptPassword(this);" />
    <asp:HyperLink ID="lnk_DatabaseSettings" runat="server" NavigateUrl="~/DatabaseSettings.aspx" Text="Database Settings" />
    <br />
    <asp:Label ID="lbl_error2" runat="server" ForeColor="Red" />

    <asp:HiddenField ID="hdn_BMXDeviceCount" runat="server" />
    <asp:HiddenField ID="hdn_SSLDevCount" runat="server" />
    <asp:HiddenField ID="hdn_GKTechDevCount" runat="server" />
    <asp:HiddenField ID="hdn_AllSerialNumber" runat="server" />
    <asp:HiddenField ID="hdn_BMXDeviceSerialNumber" runat="server" />
    <asp:HiddenField ID="hdn_SSLSerialNumber" runat="server" />
    <asp:HiddenField ID="hdn_GKTechSerialNumber" runat="server" />
    <asp:HiddenField ID="hdn_Activationcode" runat="server" />
    <asp:HiddenField ID="hdn_LiecenceKey" runat="server" />
    <asp:HiddenField ID="hdn_ServerURL" runat="server" />

    <telerik:RadWindow ID="LicenseDialog" runat="server" Title="License Key">
        <ContentTemplate>
            <table>
                <tr><td>Activation Code</td><td><asp:TextBox ID="txt_ActivationCode" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>License Key</td><td><asp:TextBox ID="txt_LicenseKey" runat="server" TextMode="MultiLine" /></td></tr>
                <tr><td>Partner Name</td><td><asp:TextBox ID="txt_PartnerName" runat="server" /></td></tr>
                <tr><td>Partner E-Mail</td><td><asp:TextBox ID="txt_PartnerEmailId" runat="server" /></td></tr>
                <tr><td>Partner Address</td><td><asp:TextBox ID="txt_PartnerAddress" runat="server" /></td></tr>
                <tr><td>Partner Company</td><td><asp:TextBox ID="txt_PartnerCompanyName" runat="server" /></td></tr>
                <tr><td>Mobile Number</td><td><asp:TextBox ID="txt_MobileNumber" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btn_EditLicenseKey" runat="server" Text="Update License Key" OnClick="btn_EditLicenseKey_OnClick" />
            <br />
            <asp:Label ID="lbl_LicenseMessage" runat="server" />
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
