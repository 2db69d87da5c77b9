<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="UploadImages._Default" %>
<!DOCTYPE html>
<html>
<head>
    <title>Upload images</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:FileUpload ID="fileUploadControl" runat="server" />
        <asp:Button ID="UploadButton" runat="server" Text="Upload" OnClick="UploadButton_Click" />
        <br />
        <asp:Label ID="StatusLabel" runat="server" />
    </form>
</body>
</html>
