<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.UnitTests.TestSettingsDialog" %>
<html><body><form runat="server"></form></body></html>
