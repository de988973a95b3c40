<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.UnitTests.TestReportScheduler" %>
<html><body><form runat="server"></form></body></html>
