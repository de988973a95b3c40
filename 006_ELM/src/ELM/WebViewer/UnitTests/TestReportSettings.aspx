<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.UnitTests.TestReportSettings" %>
<html><body><form runat="server"></form></body></html>
