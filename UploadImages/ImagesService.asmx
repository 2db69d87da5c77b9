<%@ WebService Language="C#" CodeBehind="ImagesService.asmx.cs" Class="UploadImages.ImagesService" %>
