<%@ Page validateRequest="false" language="C#" aspCompat=true ResponseEncoding="UTF-8" Codebehind="default.aspx.cs" Inherits="ELM.WebViewer._default" %>
