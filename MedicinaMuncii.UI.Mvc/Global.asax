<%@ Application Codebehind="Global.asax.cs" Inherits="MedicinaMuncii.UI.Mvc.MvcApplication" Language="C#" %>
