<%@ Page language="c#" EnableViewState="false" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ReportHistory" %>
<body id="body" runat="server"></body>
