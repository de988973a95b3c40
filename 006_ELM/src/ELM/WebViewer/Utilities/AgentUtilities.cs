/*
 * Provides static helpers that read agents and agent categories from the session's agent and
 * category collections. The lookups translate a GUID to an agent name and a category name to its
 * index, and they throw InvalidOperationException when there is no server session or the item is
 * not found. The collection helpers turn a whole collection into XML, read each TNTITEM's INDEX
 * and NAME, and return names or index-to-name pairs. Some of them release the collection objects
 * as COM objects once they are read.
 */
using System;
using TNTWZLib;
using System.Web.UI.WebControls;
using System.Collections;
using System.Xml;
using ELM.WebViewer.Data;
using System.Collections.Specialized;

namespace ELM.WebViewer.Utilities
{
	public class AgentUtilities
	{
		public AgentUtilities()
		{
		}


        public static String LookupAgentName (Session ELMSession, string sGUID)
        {
            TNTWZLib.ITNTItem pItem = null;
            if (ELMSession != null && ELMSession.PELVAVIOSession != null)
            {
                // The session must have a live server session; a missing agent and a missing
                // session throw with different messages.
                pItem = ELMSession.PELVAVIOSession.AgentCollection.Find(sGUID);
                if (pItem != null)
                {
                    return pItem.ItemName;
                }
                // raise error needed by caller
                throw new InvalidOperationException(
                      string.Format("Could not find an agent with the index {0}", sGUID));
            }
            // raise error needed by caller
            throw new InvalidOperationException(
                  Resources.LocalizedString.GetLocalizedStringByID("IDS_ERROR_NO_ELM_SERVER_SESSION"));
        }
		
		/// <summary>
		/// Returns a GUID for category matching the specified name
		/// </summary>
		public static String LookupCategoryGuid (Session ELMSession, string sName)
		{
			TNTWZLib.ITNTItem pItem = null;
			if (ELMSession != null && ELMSession.PELVAVIOSession != null)
			try
			{
				// The category collection is indexed by name, and the item's ItemIndex is returned
				// as the GUID.
				pItem	= ELMSession.PELVAVIOSession.AgentCategoryCollection[sName];
				if (pItem != null)
					return pItem.ItemIndex;
				else
					throw new InvalidOperationException (Resources.LocalizedString.GetLocalizedStringByID("IDS_ERROR_NAME_OF_CATEGORY_UNKNOWN"));
			}
			catch
			{
				// Any failure inside the try, including the not-found exception just above,
				// reaches the caller with this formatted message naming sName.
				throw new InvalidOperationException (string.Format("Could not find an category with the name {0}", sName));
			}
            throw new InvalidOperationException(Resources.LocalizedString.GetLocalizedStringByID("IDS_ERROR_NO_ELM_SERVER_SESSION"));
		}
		
		/// <summary>
		/// Gets a collection of available Agent Category names.
		/// </summary>
		public static ArrayList AgentCategories (Session ELMSession)
		{
			ArrayList 				categories	  = new ArrayList();
			ITNTItemCollection	 pCategories = ELMSession.PELVAVIOSession.AgentCategoryCollection;

			try
			{
				// The collection is converted to XML, and each child TNTITEM under the root's
				// TNTITEMCOLLECTION is one category.
				XmlDocument			 xmlDoc	= DocumentManagerXml.LoadXml (pCategories, (int)XmlXformType.xform_xml);
				foreach (XmlNode node in xmlDoc.SelectNodes ("/TNTITEM/TNTITEMCOLLECTION/TNTITEM"))
				{
					categories.Add (XmlHelper.NodeValue (node, "NAME"));
				}
			}
			finally
			{
				// Runs even if loading or parsing fails, so the collection object is released on
				// every path.
				if (pCategories != null)
					if (System.Runtime.InteropServices.Marshal.IsComObject(pCategories)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pCategories);
			}
			return categories;
		}

		/// <summary>
		/// Gets a collection of available Agent Category names.
		/// </summary>
		public static NameValueCollection AgentCategoriesValueCollection (Session ELMSession)
		{
			NameValueCollection		categories	  = new NameValueCollection();
			ITNTItemCollection	 pCategories = ELMSession.PELVAVIOSession.AgentCategoryCollection;

			try
			{
				XmlDocument			 xmlDoc	= DocumentManagerXml.LoadXml (pCategories, (int)XmlXformType.xform_xml);
				foreach (XmlNode node in xmlDoc.SelectNodes ("/TNTITEM/TNTITEMCOLLECTION/TNTITEM"))
				{
					// The indexer assignment replaces any existing entry, so a repeated INDEX
					// keeps the last NAME read.
					categories[XmlHelper.NodeValue (node, "INDEX")] = XmlHelper.NodeValue (node, "NAME");
				}
			}
			finally
			{
				if (pCategories != null)
					if (System.Runtime.InteropServices.Marshal.IsComObject(pCategories)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pCategories);
			}
			return categories;
		}
		
		/// <summary>
		/// Gets a collection of Agents for the specified Category
		/// </summary>
		public static NameValueCollection CategoryAgents (Session ELMSession, string sCategory)
		{
			NameValueCollection		agents	= new NameValueCollection();
			ITNTItemCollection	 pCategories = ELMSession.PELVAVIOSession.AgentCategoryCollection;
			ITNTItemCollection	 pAgents = ELMSession.PELVAVIOSession.AgentCollection;

			try
			{
				// sCategory is first treated as a category key whose item is itself a collection
				// of agents; any failure, such as a wrong key or a failed cast, is swallowed and
				// leaves the result empty.
				ITNTItemCollection pCollection = (ITNTItemCollection)pCategories.Find(sCategory);
				foreach (ITNTItem pAgent in pCollection)
				{
					agents.Add (pAgent.ItemIndex, pAgent.ItemName);
				}
			}
			catch
			{}

			// If no agents were found, sCategory is tried as an agent key, so the result holds
			// that single agent. An empty result means neither lookup matched.
			if (agents.Count == 0)
			{
				try
				{
					ITNTItem pAgent = pAgents.Find(sCategory);

					agents.Add (pAgent.ItemIndex, pAgent.ItemName);
				}
				catch
				{}
			}
			// Both catch blocks swallow every exception, so these releases always run before the
			// method returns.
			if (pAgents != null)
				if (System.Runtime.InteropServices.Marshal.IsComObject(pAgents)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pAgents);
			if (pCategories != null)
				if (System.Runtime.InteropServices.Marshal.IsComObject(pCategories)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pCategories);
			return agents;
		}
		
		/// <summary>
		/// Gets a collection of all Agents
		/// </summary>
		public static NameValueCollection AllAgents (Session ELMSession)
		{
			NameValueCollection		agents	= new NameValueCollection();
			ITNTItemCollection pItems = ELMSession.PELVAVIOSession.AgentCollection;
			XmlDocument			 xmlDoc	= DocumentManagerXml.LoadXml (pItems, (int)XmlXformType.xform_xml);
			// Uses the same XML path and INDEX-to-name mapping as AgentCategoriesValueCollection,
			// but this method does not release the collection object.
			XmlNodeList children = xmlDoc.SelectNodes("/TNTITEM/TNTITEMCOLLECTION/TNTITEM");
			foreach(XmlNode node in children)
			{
				agents[XmlHelper.NodeValue(node, "INDEX")] = XmlHelper.NodeValue(node, "NAME");
			}
			return agents;
		}
	}
}
