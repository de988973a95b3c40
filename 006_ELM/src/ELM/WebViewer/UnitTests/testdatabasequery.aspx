<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.UnitTests.TestDatabaseQuery" %>
<html><body><form runat="server"></form></body></html>
