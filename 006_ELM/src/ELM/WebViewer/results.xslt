<?xml version="1.0"?>
<!-- Shows the ELM server's results XML (TNTITEM with TNTROWSET/TNTROW rows) as a table, sorted by the SortColumn parameter. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:param name="SortColumn" select="''" />
  <xsl:param name="SortOrder" select="'ascending'" />
  <xsl:template match="/">
    <xsl:for-each select="//TNTROWSET">
      <table class="rowset">
        <tr>
          <xsl:for-each select="TNTROW[1]/@*">
            <th><xsl:value-of select="name()" /></th>
          </xsl:for-each>
        </tr>
        <xsl:for-each select="TNTROW">
          <xsl:sort select="@*[name() = $SortColumn]" order="{$SortOrder}" />
          <tr>
            <xsl:for-each select="@*"><td><xsl:value-of select="." /></td></xsl:for-each>
          </tr>
        </xsl:for-each>
      </table>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
