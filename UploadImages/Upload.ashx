<%@ WebHandler Language="C#" CodeBehind="Upload.ashx.cs" Class="UploadImages.Upload" %>
