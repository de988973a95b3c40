<?xml version="1.0" encoding="utf-8"?>
<!-- An agent's last report: one row for each element of the report that carries values. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/">
    <table class="listview">
      <xsl:for-each select="//*[@* or text()]">
        <tr>
          <td><b><xsl:value-of select="name()" /></b></td>
          <td><xsl:for-each select="@*"><xsl:value-of select="name()" />: <xsl:value-of select="." /><br /></xsl:for-each><xsl:value-of select="text()" /></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
