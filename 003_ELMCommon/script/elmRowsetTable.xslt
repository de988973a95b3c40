<?xml version="1.0" encoding="utf-8"?>
<!-- A TNTROWSET as a listview table: one row a TNTROW (rowGrid) or one name/value list a TNTROW
     (columnGrid). Header cells sort (elmSortTable.js); the table keeps its filters (elmFilterTable.js). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:param name="sectionTitle" />
  <xsl:param name="sectionDescription" />
  <xsl:param name="sectionStyle" select="'rowGrid'" />

  <xsl:template match="/*">
    <xsl:variable name="columns" select="(TNTROW|TNTGROUP/TNTROW)[1]/@*" />
    <table class="listview" activeFilters="0">
      <thead>
        <tr><td colspan="{count($columns)}"><b><xsl:value-of select="$sectionTitle" /></b><br /><xsl:value-of select="$sectionDescription" /></td></tr>
        <xsl:if test="$sectionStyle = 'rowGrid'">
          <tr>
            <xsl:for-each select="$columns">
              <th onclick="sortTable(this)"><xsl:call-template name="columnName"><xsl:with-param name="name" select="name()" /></xsl:call-template></th>
            </xsl:for-each>
          </tr>
        </xsl:if>
      </thead>
      <tbody>
        <xsl:for-each select="TNTROW|TNTGROUP">
          <xsl:choose>
            <xsl:when test="self::TNTGROUP">
              <tr class="group"><td colspan="{count($columns)}"><b><xsl:value-of select="TNTROW[1]/@*[1]" /></b></td></tr>
              <xsl:apply-templates select="TNTROW" />
            </xsl:when>
            <xsl:otherwise><xsl:apply-templates select="." /></xsl:otherwise>
          </xsl:choose>
        </xsl:for-each>
      </tbody>
    </table>
  </xsl:template>

  <xsl:template match="TNTROW">
    <xsl:variable name="index" select="count(preceding::TNTROW)" />
    <xsl:choose>
      <xsl:when test="$sectionStyle = 'rowGrid'">
        <tr PELVAVIODatasourceRowIndex="{$index}">
          <xsl:if test="$index mod 2 = 1"><xsl:attribute name="class">alternaterow</xsl:attribute></xsl:if>
          <xsl:for-each select="@*"><td><xsl:value-of select="." /></td></xsl:for-each>
        </tr>
      </xsl:when>
      <xsl:otherwise>
        <xsl:for-each select="@*">
          <tr PELVAVIODatasourceRowIndex="{$index}">
            <td><b><xsl:call-template name="columnName"><xsl:with-param name="name" select="name()" /></xsl:call-template></b></td>
            <td><xsl:value-of select="." /></td>
          </tr>
        </xsl:for-each>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- Column names come XML-encoded: "Outage_x0020_Object" is "Outage Object". -->
  <xsl:template name="columnName">
    <xsl:param name="name" />
    <xsl:choose>
      <xsl:when test="contains($name, '_x0020_')">
        <xsl:value-of select="substring-before($name, '_x0020_')" /><xsl:text> </xsl:text>
        <xsl:call-template name="columnName"><xsl:with-param name="name" select="substring-after($name, '_x0020_')" /></xsl:call-template>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="$name" /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
