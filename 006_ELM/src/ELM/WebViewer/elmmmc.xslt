<?xml version="1.0"?>
<!-- Shows a container's rows (TNTROWSET/TNTROW) as a table. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/">
    <table class="rowset">
      <tr><xsl:for-each select="//TNTROW[1]/@*"><th><xsl:value-of select="name()" /></th></xsl:for-each></tr>
      <xsl:for-each select="//TNTROW">
        <tr><xsl:for-each select="@*"><td><xsl:value-of select="." /></td></xsl:for-each></tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
