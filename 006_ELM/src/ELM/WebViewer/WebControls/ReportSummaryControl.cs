/*
 * Renders a summary of a report as a sequence of child controls: a chapters section, a
 * monitored-items section and an assigned-agents section. Each chapter and each monitored item
 * that can be resolved gets a checkbox, placed between literal HTML fragments. Each checkbox
 * remembers its list position in a custom attribute. On postback the handlers use that position to
 * find the matching XML node in the report definition and write its "enabled" attribute, which is
 * the same attribute read to set the box's initial state.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

using ELM.Resources;
using ELM.WebViewer.Data;
using ELM.WebViewer.Reports;


// Title: ReportSummaryControl Class
//  File: ReportSummaryControl.cs
//  Desc: Builds a simple summary of elements contained in the report
//        along with associated check boxes to enable/disable certain report items

namespace ELM.WebViewer.WebControls {

   public class ReportSummaryControl : System.Web.UI.UserControl {

      /// <summary>
      /// The ID is fixed, and the report kept here is the only state that CreateChildControls and
      /// both handlers share.
      /// </summary>
      public ReportSummaryControl ( PELVAVIOReport Report ) {

         this.ID = "ReportSummaryControl";
         this.Report = Report;

      } // cTor


      private PELVAVIOReport Report;



      /// <summary>
      /// Children are added strictly in display order, because each checkbox renders at the point
      /// where it is added among the literal fragments.
      /// </summary>
      protected override void CreateChildControls() {

         base.CreateChildControls();


         // we use a string builder to build up the summary as controls can't tag themselves between
         // other controls, and I didn't want to go back to building a table
         StringBuilder builder = new StringBuilder();


         // chapter summary
         XmlNodeList chapters = Report.ReportDefinitionXml.Chapters;
         builder.AppendFormat( "<p><b>{0}</b><br><small>{1}</small></p><blockquote><p><small>" , LocalizedString.GetLocalizedStringByID( "IDS_REPORT_CHAPTERS" ) , LocalizedString.GetLocalizedStringByID( "IDS_REPORT_CHAPTERS_DESCRIPTION" ) );
         // The section header must be emitted as its own literal before any checkbox is added,
         // otherwise it would render after them. The reset leaves the builder empty for the agents
         // section.
         Controls.Add( new LiteralControl( builder.ToString() ) ); // save off the current text context
         builder = new StringBuilder(); // reset the builder var

         for ( int i = 0 ; i < chapters.Count ; ++i ) {


            CheckBox chapterCheckBox = new CheckBox();
            chapterCheckBox.Text = HttpUtility.HtmlEncode( XmlHelper.AttributeValue( chapters[ i ] , "title" , "undefined" ) );
            // Copies this control's inline style onto each checkbox.
            chapterCheckBox.Attributes[ "style" ] = this.Attributes[ "style" ];
            chapterCheckBox.Font.Bold = true;
            // The box is unchecked only when the attribute equals "false" in any letter case; a
            // missing attribute defaults to "True". For example, "FALSE" gives unchecked and "no"
            // gives checked.
            chapterCheckBox.Checked = XmlHelper.AttributeValue( chapters[ i ] , "enabled" , "True" ).ToLower() != "false";
            // The loop index is stored so Chapter_CheckedChanged can find this chapter again by
            // position in Chapters.
            chapterCheckBox.Attributes[ "chapter" ] = i.ToString();
            chapterCheckBox.ToolTip = LocalizedString.GetLocalizedStringByID( "IDS_INCLUDE_ITEM" );

            // CheckedChanged fires on a postback in which the box state differs from its previous
            // state.
            chapterCheckBox.CheckedChanged += new System.EventHandler( this.Chapter_CheckedChanged );


            Controls.Add( chapterCheckBox );


            string description = XmlHelper.AttributeValue(chapters[i], "description", "");
            if (description != String.Empty)
            {
                Controls.Add(new LiteralControl(String.Format("\n<br><small>{0}</small>", HttpUtility.HtmlEncode(description))));
            }


            // Adds a break between entries only, so none follows the last chapter.
            if(i < chapters.Count-1)
               Controls.Add(new LiteralControl("\n<br>"));


         } // for each chapter


         Controls.Add( new LiteralControl( "</small></p></blockquote>\n" ) );






         // monitor item summary
         XmlNodeList monitorItems = Report.MonitorItemsXml ( ItemState.Any );
         // The whole section, header included, is omitted when there are no monitored items.
         if ( monitorItems != null && monitorItems.Count > 0 ) {

            Controls.Add( new LiteralControl( String.Format( "<p><b>{0}</b><br><small>{1}</small></p><blockquote><p><small>" , LocalizedString.GetLocalizedStringByID( "IDS_MONITOR_ITEMS" ), LocalizedString.GetLocalizedStringByID ( "IDS_MONITOR_ITEMS_DESCRIPTION" ) ) ) );


            for ( int i = 0 ; i < monitorItems.Count ; ++i ) {
               // The "id" value selects an Item inside the file named by "src".
               string itemIndex = XmlHelper.AttributeValue( monitorItems[ i ] , "id" );
               string fileLocation = XmlHelper.AttributeValue( monitorItems[ i ] , "src" );

               // since we cache these files, it can be quite fast
               XmlNode monitorItemFileXmlNode = Report.XmlNodeForMonitorItemFile( fileLocation );


               // get the item for this id from node
               XmlNode monitorItemXmlNode = null;

               // When the file node cannot be loaded, the lookup is skipped and the item gets no
               // checkbox.
               if ( monitorItemFileXmlNode != null ) {

                  // Elm 2.5 style
                  monitorItemXmlNode = monitorItemFileXmlNode.SelectSingleNode( "//Item[@Index='" + itemIndex + "']" );

                  if ( monitorItemXmlNode == null ) {
                     // Elm 2.6-3.5 (older versions) style
                     monitorItemXmlNode = monitorItemFileXmlNode.SelectSingleNode ( "//Item[@XmlParsedIndex='" + itemIndex + "']" );
                  }
               }



               // Unresolved items produce no output at all, but the loop index still advances, so
               // stored indices always match positions in the full list.
               if ( monitorItemXmlNode != null ) {

                  CheckBox monitorItemCheckbox = new CheckBox();
                  monitorItemCheckbox.Text = XmlHelper.AttributeValue(monitorItemXmlNode, "Name");
                  // The display name comes from the "Name" attribute, falling back to the value of
                  // a "NAME" child node.
                  if (monitorItemCheckbox.Text == null || monitorItemCheckbox.Text.Length < 1)
                     monitorItemCheckbox.Text = XmlHelper.NodeValue(monitorItemXmlNode, "NAME");
                  monitorItemCheckbox.Text = HttpUtility.HtmlEncode(monitorItemCheckbox.Text);

                  monitorItemCheckbox.Attributes[ "style" ] = this.Attributes[ "style" ];
                  monitorItemCheckbox.Font.Bold = true;
                  monitorItemCheckbox.Checked = XmlHelper.AttributeValue( monitorItems[ i ] , "enabled", "True" ).ToLower() != "false";
                  // The stored value is i, the position in the full item list including skipped
                  // entries, which Monitor_CheckedChanged uses as its index.
                  monitorItemCheckbox.Attributes[ "monitor" ] = i.ToString();
                  monitorItemCheckbox.ToolTip = LocalizedString.GetLocalizedStringByID( "IDS_INCLUDE_ITEM" );

                  monitorItemCheckbox.CheckedChanged += new System.EventHandler( this.Monitor_CheckedChanged );


                  Controls.Add ( monitorItemCheckbox );



                  // monitor item description
                  string descriptionText = XmlHelper.AttributeValue( monitorItemXmlNode , "DESCRIPTION" , "" );
                  // Tries the upper-case attribute name first, then the mixed-case one.
                  if ( descriptionText == string.Empty )
                     descriptionText = XmlHelper.AttributeValue( monitorItemXmlNode , "Description" , "" );
                  
                  if ( descriptionText != String.Empty )
                     Controls.Add( new LiteralControl( String.Format( "\n<br><small>{0}</small>" , HttpUtility.HtmlEncode( descriptionText ) ) ) );




                  // monitor item frequency
                  string frequencyText = XmlHelper.NodeValue( monitorItemXmlNode , "PROPERTY[NAME='Schedule']/TNTITEM/DESCRIPTION" );
                  // When the schedule description path gives nothing, the description of an Item
                  // with the given Type attribute is used instead.
                  if ( frequencyText == null || frequencyText.Length < 1 )
                  {
                     XmlNode pointCategoryNode = monitorItemXmlNode.SelectSingleNode( ".//Item[@Type='17825800']" );
                     frequencyText = XmlHelper.AttributeValue( pointCategoryNode, "Description" );
                  }

                  // The frequency line is added only when some text was found.
                  if ( frequencyText != string.Empty )
                     Controls.Add ( new LiteralControl( String.Format( "\n<br><small>{0} {1}</small>" , LocalizedString.GetLocalizedStringByID( "IDS_SCHEDULEDFREQUENCY" ) , HttpUtility.HtmlEncode( frequencyText ) ) ) );


                  // add line break
                  if ( i < monitorItems.Count - 1 )
                     Controls.Add ( new LiteralControl( "\n<br>" ) );

               } // if monitorItemXmlNode
            } // for each monitor item



            // Closes the markup opened by the monitored-items header.
            Controls.Add( new LiteralControl( "</small></p></blockquote>\n" ) );

         } // if monitorItems











         // agent related summary
         XmlNode agentsNode = Report.AssignedAgents;
         // The section appears only when the agents node has at least one child element.
         if ( agentsNode != null && agentsNode.SelectNodes( "*" ).Count > 0 ) {

            builder.AppendFormat( "<p><b>{0}</b><br><small>{1}</small></p><blockquote><p><small>" , LocalizedString.GetLocalizedStringByID("IDS_AGENTS") , LocalizedString.GetLocalizedStringByID("IDS_AGENTS_DESCRIPTION") );


            foreach ( XmlNode agentNode in agentsNode.SelectNodes( "*" ) ) {

               string name = XmlHelper.AttributeValue ( agentNode , "name" );
               // Agents without a name attribute are skipped, together with any error they carry.
               if ( name != null ) {

                  builder.AppendFormat ( "\n<br>{0}" , HttpUtility.HtmlEncode( name ) );

                  string error = XmlHelper.AttributeValue ( agentNode , "error" );
                  // An error shows under the agent's name, styled with the "error" class.
                  if ( error != null )
                     builder.AppendFormat( "<br><small class='error'>{0}</small>" , HttpUtility.HtmlEncode( error ) );

               } // if name

            } // foreach agent
            

            builder.Append( "</small></p></blockquote>\n" );

         } // if agent Node



         // Flushes the agents markup as one literal; when there are no agents, the literal is
         // empty.
         Controls.Add( new LiteralControl( builder.ToString() ) );


      } // CreateChildControls







      #region Event Handlers ////////////////////////////////////////////////////////////



      /// <summary>
      /// Handles a monitored-item checkbox change by writing the box's new state back into the
      /// report definition.
      /// </summary>
      private void Monitor_CheckedChanged ( object sender , EventArgs e ) {

         CheckBox monitorCheckBox = (CheckBox) sender;
         int monitorIndex = Convert.ToInt32 ( monitorCheckBox.Attributes["monitor"] );

         // The stored position is read back from the checkbox and used to index the definition's
         // item list, so that list must keep the order used when the boxes were built.
         XmlNode monitorItemXmlNode = Report.ReportDefinitionXml.MonitorItemsXml ( ItemState.Any )[ monitorIndex ];

         // bool.ToString writes "True" or "False", which the case-insensitive "false" test in
         // CreateChildControls reads back correctly.
         XmlHelper.SetAttributeValue( monitorItemXmlNode , "enabled" , monitorCheckBox.Checked.ToString() );

      } // Monitor Checkbox CheckedChanged event handler




      /// <summary>
      /// Handles a chapter checkbox change in the same way as the monitor handler, looking the
      /// chapter up by its stored index.
      /// </summary>
      private void Chapter_CheckedChanged ( object sender , EventArgs e ) {

         CheckBox chapterCheckBox = (CheckBox) sender;
         int chapterIndex = Convert.ToInt32 ( chapterCheckBox.Attributes["chapter"] );

         XmlNode chapterXmlNode = Report.ReportDefinitionXml.Chapters[ chapterIndex ];

         XmlHelper.SetAttributeValue( chapterXmlNode , "enabled" , chapterCheckBox.Checked.ToString() );

      } // Chapter Checkbox CheckedChanged event handler


      #endregion Event Handlers ////////////////////////////////////////////////////////////

   } // public class ReportSummaryControl
} // namespace ELM.WebViewer.WebControls
