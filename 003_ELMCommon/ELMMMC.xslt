<?xml version="1.0" encoding="utf-8"?>
<!-- Status XML of the ELM server and its agents as listview tables. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/unavailableAgents" priority="1">
    <table class="listview">
      <thead><tr><td colspan="2"><b>Agent Status</b></td></tr></thead>
      <tbody>
        <tr><td>Class</td><td>Name</td></tr>
        <tr><td colspan="2"><xsl:value-of select="count(*)" /> agents are not responding</td></tr>
        <xsl:for-each select="*">
          <tr>
            <td><xsl:value-of select="@class" /></td>
            <td><xsl:value-of select="@name" /></td>
          </tr>
        </xsl:for-each>
      </tbody>
    </table>
  </xsl:template>
  <xsl:template match="/*">
    <b><xsl:value-of select="name()" /></b>
    <table class="listview">
      <xsl:for-each select="@*">
        <tr><td><xsl:value-of select="name()" /></td><td><xsl:value-of select="." /></td></tr>
      </xsl:for-each>
      <xsl:for-each select="*">
        <tr>
          <td><xsl:value-of select="@name" /><xsl:if test="not(@name)"><xsl:value-of select="name()" /></xsl:if></td>
          <td>
            <xsl:for-each select="@*[name() != 'name']"><xsl:value-of select="name()" />: <xsl:value-of select="." />&#160; </xsl:for-each>
            <xsl:value-of select="text()" />
          </td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
