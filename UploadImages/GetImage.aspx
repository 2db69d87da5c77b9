<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetImage.aspx.cs" Inherits="UploadImages.GetImage" %>
<form id="form1" runat="server">
</form>
