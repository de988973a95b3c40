<%@ Page language="c#" EnableViewState="false" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ErrorDetails" %>
<body id="body" runat="server"></body>
