<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.SchedulerPage" %>
<body id="body" runat="server"></body>
