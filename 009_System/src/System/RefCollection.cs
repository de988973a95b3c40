using System.Collections.Generic;

namespace System {
    /// <summary>
    ///  The Items or the Nodes of a Ref: a list of IRef with lookups by key
    ///  and the visit of a RefOperation over the tree
    /// =============================================================================
    /// </summary>
    public class RefCollection : List<IRef>
    {
        /// <summary>
        /// Role of the collection inside its parent Ref
        /// </summary>
        public enum CollectionType
        {
            Item,
            Node
        }

        private object m_oParent;
        /// <summary>
        /// The Ref that holds this collection
        /// </summary>
        public object Parent
        {
            get
            {
                return m_oParent;
            }
            set
            {
                m_oParent = value;
            }
        }

        private CollectionType m_eType;
        public CollectionType Type
        {
            get
            {
                return m_eType;
            }
            set
            {
                m_eType = value;
            }
        }

        /// <summary>
        /// Adds a new Ref of key and content, parented to the collection's parent
        /// =============================================================================
        /// </summary>
        public void AddItem(object oKey, object oContent)
        {
            Add(new Ref(oKey, oContent, m_oParent));
        }

        /// <summary>
        /// Adds the given reference
        /// =============================================================================
        /// </summary>
        public void AddItem(IRef oRef)
        {
            if (oRef != null)
                Add(oRef);
        }

        /// <summary>
        /// Gets the first member whose key equals oKey, else null
        /// =============================================================================
        /// </summary>
        public IRef GetItem(object oKey)
        {
            foreach (IRef oRef in this)
            {
                if (oRef != null && oRef.IsKeyEqual(oKey))
                    return oRef;
            }
            return null;
        }

        /// <summary>
        /// Gets the content of the first member whose key equals oKey, else null
        /// =============================================================================
        /// </summary>
        public object GetItemContent(object oKey)
        {
            IRef oRef = GetItem(oKey);
            if (oRef != null)
                return oRef.Content;
            return null;
        }

        /// <summary>
        /// Replaces the content of the member with key oKey, or adds it
        /// =============================================================================
        /// </summary>
        public void ReplaceItem(object oKey, object oContent)
        {
            IRef oRef = GetItem(oKey);
            if (oRef != null)
                oRef.Content = oContent;
            else
                AddItem(oKey, oContent);
        }

        /// <summary>
        /// Gets the first member whose key equals oKey, else null
        /// =============================================================================
        /// </summary>
        public Ref FindByKey(object oKey)
        {
            return GetItem(oKey) as Ref;
        }

        /// <summary>
        /// Gets the first member with key oKey whose Items hold an item of key
        /// oPropertyKey and content oPropertyValue, else null
        /// =============================================================================
        /// </summary>
        public Ref FindByKeyPropertyValue(object oKey, object oPropertyKey, object oPropertyValue)
        {
            foreach (IRef oRef in this)
            {
                if (oRef == null || !oRef.IsKeyEqual(oKey) || oRef.Items == null)
                    continue;
                IRef oProperty = oRef.Items.GetItem(oPropertyKey);
                if (oProperty != null && oProperty.IsContentEqual(oPropertyValue))
                    return oRef as Ref;
            }
            return null;
        }

        /// <summary>
        /// Executes the operation on every member and, depth first, on the
        /// members of their Nodes; stops at the first result that is not OK
        /// =============================================================================
        /// </summary>
        public Result Operation(RefOperation oOperation)
        {
            Result result = new Result();
            try
            {
                if (oOperation == null)
                    return Result.Return(Result.Values.ParamIsNull);
                foreach (IRef oRef in this)
                {
                    result = oOperation.Execute(oRef);
                    if (result.NotOK)
                        return result;
                    if (oRef.Nodes != null)
                    {
                        result = oRef.Nodes.Operation(oOperation);
                        if (result.NotOK)
                            return result;
                    }
                }
            }
            catch (Exception oEx)
            {
                result = Tracer.Exception(null, oEx);
            }
            return result;
        }
    }
    // end of class
}     // End of Namespace
