<%@ Page language="c#" EnableViewState="false" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ReportSettings" %>
<body id="body" runat="server"></body>
