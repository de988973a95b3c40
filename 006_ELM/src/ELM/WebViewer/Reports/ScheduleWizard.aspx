<%@ Page language="c#" EnableViewState="false" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ScheduleWizard" %>
<body id="body" runat="server"></body>
