<%@ Page language="c#" AutoEventWireup="false" Inherits="ELM.WebViewer.Reports.ReportPage" %>
