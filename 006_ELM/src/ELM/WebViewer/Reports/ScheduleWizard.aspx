<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ScheduleWizard" %>
<body id="body" runat="server"></body>
