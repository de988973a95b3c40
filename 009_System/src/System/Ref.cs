/*
 * Represents a generic tree node that pairs an arbitrary Key and Content with an optional Parent
 * and two child lists, Items and Nodes. Both lists are RefCollections that every constructor
 * creates through InitializeFields and points back at this node. The indexer reads and writes item
 * contents by key through Items. Clone copies the node and its children recursively, cloning keys
 * and contents that support it and dropping the parent. CloneElement walks the properties of an
 * object whose type carries RefElement and turns them into a Ref tree of Property and Enumeration
 * nodes, recursing into nested RefElement objects.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Reflection;

namespace System {
	/// <summary>
	///  This class is an agnostic object used for storage/retrieval based on Key Identifier
    /// 
    /// 10.22.2010
    /// =============================================================================
	/// </summary>
    public class Ref : ICloneable, IRef
    {
        /// <summary>
        /// Any object may serve as the key; HasKey and IsKeyEqual treat null as having no key.
        /// </summary>
        object m_oKey;
        /// <summary>
        /// Returns the key for the object
        /// 
        /// =============================================================================
        /// </summary>
        [CategoryAttribute("PELVAVIO Common"),
        DescriptionAttribute("Get or Set Key identifier for this object"),
        DefaultValueAttribute(null)]
        public object Key
        {
            get
            {
                return m_oKey;
            }
            set
            {
                m_oKey = value;
            }
        }

        /// <summary>
        /// The payload that the indexer getter returns for a matching item. It may be any object,
        /// including another Ref, which Clone then copies deeply.
        /// </summary>
        object m_oContent;
        [CategoryAttribute("PELVAVIO Common"),
        DescriptionAttribute("Get or Set Content for this object"),
        DefaultValueAttribute(null)]
        public object Content
        {
            get
            {
                return m_oContent;
            }
            set
            {
                m_oContent = value;
            }
        }

        /// <summary>
        /// A plain back-reference with no bookkeeping: setting it does not add this node to the
        /// parent's lists. Clone resets it to null in the copy.
        /// </summary>
        private object m_oParent;
        /// <summary>
        /// Refs to its Parent
        /// </summary>
        [CategoryAttribute("PELVAVIO Common"),
        DescriptionAttribute("Get or Set Parent to this object"),
        DefaultValueAttribute(null)]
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

        /// <summary>
        /// _oItemCollection
        /// 
        /// 10.22.2010
        /// =============================================================================
        /// </summary>
        private RefCollection m_oItemCollection;
        /// <summary>
        /// Created non-null in every constructor. Replacing the list through the setter skips the
        /// Parent and Type setup that InitializeFields gives the original list.
        /// </summary>
        [CategoryAttribute("PELVAVIO Common"),
        DescriptionAttribute("Get or Set Collection of Items for this object")]
        public RefCollection Items
        {
            get
            {
                return m_oItemCollection;
            }
            set
            {
                m_oItemCollection = value;
            }
        }

        /// <summary>
        /// _oNodeCollection
        /// 
        /// 10.22.2010
        /// =============================================================================
        /// </summary>
        /// 
        private RefCollection m_oNodeCollection;
        /// <summary>
        /// The second child list, tagged CollectionType.Node. Clone copies it like Items, and
        /// CloneElement puts structural children here while Items holds name/value entries.
        /// </summary>
        [CategoryAttribute("PELVAVIO Common"),
        DescriptionAttribute("Get or Set Collection of Child Nodes for this object")]
        public RefCollection Nodes
        {
            get
            {
                return m_oNodeCollection;
            }
            set
            {
                m_oNodeCollection = value;
            }
        }

        #region Helper methods
        public bool HasKey
        {
            get
            {
                return !(m_oKey == null);
            }
        }

        public bool HasContent
        {
            get
            {
                return !(m_oContent == null);
            }
        }

        public bool HasParent
        {
            get
            {
                return !(m_oParent == null);
            }
        }

        /// <summary>
        /// False both when the list is null, which only happens after the setter assigns null, and
        /// when it is empty.
        /// </summary>
        public bool HasItems
        {
            get
            {
                if(m_oItemCollection!=null)
                {
                    if(m_oItemCollection.Count>0)
                        return true;
                }
                return false;
            }
        }

        public bool HasNodes
        {
            get
            {
                if (m_oNodeCollection != null)
                {
                    if (m_oNodeCollection.Count > 0)
                        return true;
                }
                return false;
            }
        }



        #endregion

        /// <summary>
        /// this[object] indexer for easy access
        /// gets or sets based on either key or index in THe Item Collection
        /// gets the content result
        /// =============================================================================
        /// </summary>
        /// <param name="oKey"></param>
        /// <returns></returns>
        public object this[object oKey]
        {
            // Looks the key up in Items and returns that item's Content. A missing item and an
            // item whose Content is null both give null.
            get {
                IRef tmp = Items.GetItem(oKey);
                if (tmp != null)
                    return tmp.Content;
                else
                    return null;
            }
            set
            {
                // Uses the Items list directly, so indexing a node whose Items was set to null
                // throws NullReferenceException.
                Items.ReplaceItem(oKey, value);
            }

        }

        /*****************************************************************************
         *      Construct without params
         * 
         *      =============================================================================
         */
        #region construct methods
        /// <summary>
        /// Default constructor
        /// =============================================================================
        /// </summary>
        public Ref()
        {
            //
            //Handle common initializations
            //
            InitializeFields();
        }

        /// <summary>
        /// Construct with initial value
        /// ============================================================================
        /// </summary>
        /// <param name="oKey"></param>
        public Ref(object oKey)
        {
            //
            //Handle common initializations
            //
            InitializeFields();
            //
            //Assign Construction params
            //
            this.Key = oKey;
        }

        /// <summary>
        /// Construct with initial value
        /// ============================================================================
        /// </summary>
        /// <param name="oContent"></param>
        public Ref(object oKey, object oContent)
        {
            //
            //Handle common initializations
            //
            InitializeFields();
            //
            //Assign Construction params
            //
            this.Key = oKey;
            this.Content = oContent;
        }

        /// <summary>
        /// Constructs a ref item with params
        /// ============================================================================
        /// </summary>
        /// <param name="oKey"></param>
        /// <param name="oContent"></param>
        /// <param name="oParent"></param>
        public Ref(object oKey, object oContent, object oParent)
        {
            //
            //Handle common initializations
            //
            InitializeFields();
            //
            //Assign Construction params
            //
            this.Key = oKey;
            this.Content = oContent;
            this.Parent = oParent;
        }
        #endregion

        /// <summary>
        /// Basic Ref is a ICloneable object
        /// 
        /// 8.16.2010
        /// =============================================================================
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {

            /********************
             *  this is a top level item, so no parent for clone items
             * 
             * 8.16.2010
             * *****************/
            Ref result = new Ref();

            #region parent

            // The copy is a top-level node: its parent is always null, even when the source had
            // one.
            result.m_oParent = null;

            #endregion

            #region KEY
            try
            {
                if (Key != null)
                {
                    // A Ref key is copied through its own Clone, so the whole subtree under it is
                    // duplicated.
                    if (Key is Ref)
                    {
                        Ref temp = Key as Ref;
                        result.Key = (Ref)temp.Clone();
                    }
                    else
                    {
                        // GetInterface with ignoreCase true finds ICloneable by name. A key
                        // without that interface is shared by reference, not copied, though a
                        // boxed value type is copied by the assignment anyway.
                        Type cloneableInterface = Key.GetType().GetInterface("ICloneable",true);

                        if (cloneableInterface != null)
                        {
                            ICloneable temp = (ICloneable)Key;
                            result.Key = temp.Clone();
                        }
                        else
                            result.Key = Key;
                    }
                }
            }
            catch (Exception oEx)
            {
                // A failure here is logged and the clone carries on without a key; content and
                // children are still copied.
                Tracer.Exception("Ref:Clone", oEx);
            }
            #endregion

            #region CONTENT
            // Content follows the same rules as the key: Ref contents are deep-copied, other
            // ICloneable contents are copied by their own Clone, and anything else is shared.
            try
            {
                if (Content != null)
                {
                    if (Content is Ref)
                    {
                        Ref temp = Content as Ref;
                        result.Content = (Ref)temp.Clone();
                    }
                    else
                    {
                        Type cloneableInterface = Content.GetType().GetInterface("ICloneable",true);

                        if (cloneableInterface != null)
                        {
                            ICloneable temp = (ICloneable)Content;
                            result.Content = temp.Clone();
                        }
                        else
                            result.Content = Content;
                    }
                }
            }
            catch (Exception oEx)
            {
                Tracer.Exception(null, oEx);
            }
            #endregion

            #region ITEM
            try
            {
                // The constructor has already created the copy's Items, so each source item is
                // cloned into them. Every entry is cast to Ref; a non-Ref entry throws, is logged,
                // and leaves the remaining items uncopied.
                foreach (Ref kv in this.Items)
                    result.Items.AddItem((Ref)kv.Clone());
            }
            catch (Exception oEx)
            {
                Tracer.Exception(null, oEx);
            }
            #endregion

            #region NODE
            try
            {
                // Nodes follow the same rule in a separate try, so a failure in Items does not
                // stop the nodes from being copied.
                foreach (Ref kv in this.Nodes)
                    result.Nodes.AddItem((Ref)kv.Clone());
            }
            catch (Exception oEx)
            {
                Tracer.Exception(null, oEx);
            }
            #endregion

            return result;
        }

        /// <summary>
        /// IsKeyEqual
        /// 
        /// true when the given key equals the key of this item
        /// 
        /// 10.3.2010
        /// ============================================================================
        /// </summary>
        /// <param name="oKey"></param>

        public bool IsKeyEqual(object oKey)
        {
            // Null on either side yields false, so two nodes with null keys never count as equal.
            // Otherwise object.Equals decides, which uses the key's own Equals override.
            if (oKey != null)
            {
                if (this.Key!=null)
                {
                    if (object.Equals(this.Key,oKey))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IsContentEqual
        /// 
        /// true when the given content equals the content of this item
        /// 
        /// 10.3.2010
        /// =============================================================================
        /// </summary>
        /// <param name="oContent"></param>

        public bool IsContentEqual(object oContent)
        {
            // Same null rule as IsKeyEqual, applied to Content; IsParentEqual below applies it to
            // Parent.
            if (oContent != null)
            {
                if (this.Content != null)
                {
                    if (object.Equals(this.Content, oContent))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IsParentEqual
        /// 
        /// true when the given parent equals the parent of this item
        /// 
        /// 10.3.2010
        /// =============================================================================
        /// </summary>
        /// <param name="oParent"></param>

        public bool IsParentEqual(object oParent)
        {
            if (oParent != null)
            {
                if (this.Parent != null)
                {
                    if (object.Equals(this.Parent, oParent))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// InitializeFields
        /// 
        /// for all the common object construction intialization
        /// 
        /// 10.3.2010
        /// =============================================================================
        /// </summary>
        private void InitializeFields()
        {
            // Both lists point back at this node and are tagged with their role. The properties
            // and Clone above assume these lists exist.
            Items = new RefCollection();
            Items.Parent = this;
            Items.Type = RefCollection.CollectionType.Item;
            Nodes = new RefCollection();
            Nodes.Parent = this;
            Nodes.Type = RefCollection.CollectionType.Node;
        }

        /// <summary>
        /// Builds, for example, "Key [ A ] Content [ 5 ]" from key "A" and content 5. Either part
        /// is left out when null, and the result is an empty string when both are null. If a
        /// ToString call throws, the base type name is returned instead.
        /// </summary>
        public override string ToString()
        {
            string rVal = string.Empty;
            Result result = new Result();
            try
            {
                if (Key != null)
                    rVal += "Key [ " + Key.ToString() + " ] ";
                if (Content != null)
                    rVal += "Content [ " + Content.ToString() + " ]";
            }
            catch (Exception oEx)
            {
                result = Tracer.Exception(null, oEx);
            }
            finally
            {
                if (!result.IsOK)
                    rVal = base.ToString();
            }
            return rVal;
        }

        /// <summary>
        /// Clones a Custom Constructed [ RefElement ] item to a generic Ref format Document
        /// 
        /// 6.25.2010
        /// =============================================================================
        /// </summary>
        /// <param name="oClone"></param>
        /// <returns></returns>
        public static Result CloneElement(object oClone)
        {
            // Returns a Result whose Content is the built Ref when the object's type carries
            // RefElement. A type without it returns OkNull with no tree, and exceptions come back
            // as the Tracer's exception result.
            Result result = new Result();
            Ref rRef = null;
            try
            {
                Type otype = oClone.GetType();
                // The type attribute is looked up with inherit true, so subclasses of a marked
                // type qualify; nested values below are checked with inherit false.
                object[] oAttributes = otype.GetCustomAttributes(typeof(RefElement), true);
                if (oAttributes.Length > 0)
                {
                    // Tree shape, e.g. for a marked class Foo with a [Ref] string Name of "x": a
                    // Ref keyed "Foo", whose Items hold XtmlKeys.Type "Foo" and its namespace. Its
                    // Nodes hold one XtmlKeys.Properties node, which holds one XtmlKeys.Property
                    // node with Name "Name", Value "x" and Type "System.String".
                    rRef = new Ref(otype.Name);
                    rRef.Items.AddItem(XtmlKeys.Type, otype.Name);
                    rRef.Items.AddItem(XtmlKeys.Namespace, otype.Namespace);

                    Ref rCollectionOps = new Ref(XtmlKeys.Properties);
                    // Public and non-public instance properties are both scanned, but only those
                    // marked RefAttribute are kept.
                    PropertyInfo[] properties = otype.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                    foreach (PropertyInfo propInfo in properties)
                    {
                        object[] refAttributes = propInfo.GetCustomAttributes(typeof(RefAttribute), false);
                        //
                        //Skip properties that are NOT Ref Attributes
                        //
                        if (refAttributes.Length <= 0)
                            continue;

                        // A TypeDescriptor property of the same name is preferred, so a custom
                        // type descriptor can supply the value; plain reflection is the fallback.
                        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(oClone)[propInfo.Name];
                        object value = descriptor != null ? descriptor.GetValue(oClone) : propInfo.GetValue(oClone, null);

                        // A property whose value is null leaves no Property node at all.
                        if (value == null)
                            continue;

                        Ref rProperty = new Ref(XtmlKeys.Property);
                        rProperty.Items.AddItem(XtmlKeys.Name, propInfo.Name);
                        // A value implementing ICollection is recorded element by element under an
                        // Enumeration node, with Type "IEnumerable". A string does not implement
                        // ICollection and is stored as a single value.
                        if (value.GetType().GetInterface("ICollection", true) != null)
                        {
                            rProperty.Items.AddItem(XtmlKeys.Type, "IEnumerable");
                            Ref rEnumeration = new Ref(XtmlKeys.Enumeration);
                            System.Collections.IEnumerator enumerator = ((System.Collections.IEnumerable)value).GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                object enumeratorCurrent = enumerator.Current;
                                // An element whose type lacks RefElement becomes a leaf holding
                                // its short type name, the element itself and its full type name.
                                // A marked element is converted recursively.
                                object[] nAttributes = enumeratorCurrent.GetType().GetCustomAttributes(typeof(RefElement), false);
                                //
                                //in enumerations, we need to explicitely CAST Eliment Properties o check
                                //
                                if (nAttributes.Length <= 0)
                                {
                                    Ref rEnumerationProperty = new Ref(XtmlKeys.Property);
                                    rEnumerationProperty.Items.AddItem(XtmlKeys.Name, enumeratorCurrent.GetType().Name);
                                    rEnumerationProperty.Items.AddItem(XtmlKeys.Value, enumeratorCurrent);
                                    rEnumerationProperty.Items.AddItem(XtmlKeys.Type, enumeratorCurrent.GetType().ToString());
                                    rEnumeration.Nodes.AddItem(rEnumerationProperty);
                                }
                                else
                                {
                                    // A nested conversion that fails adds no node, so the
                                    // enumeration can hold fewer nodes than the collection has
                                    // elements.
                                    Result objresult = CloneElement(enumerator.Current);
                                    if (objresult.IsOK)
                                        rEnumeration.Nodes.AddItem(objresult.Content as IRef);
                                }
                            }
                            rProperty.Nodes.AddItem(rEnumeration);
                        }
                        else
                        {
                            // A single value is stored as it is, with its full type name. If its
                            // type carries RefElement, its converted tree becomes a child node of
                            // the Property instead.
                            object[] rAttributes = value.GetType().GetCustomAttributes(typeof(RefElement), false);
                            //
                            //in enumerations, we need to explicitely CAST Eliment Properties o check
                            //
                            if (rAttributes.Length <= 0)
                            {
                                rProperty.Items.AddItem(XtmlKeys.Value, value);
                                rProperty.Items.AddItem(XtmlKeys.Type, value.GetType().ToString());
                            }
                            else
                            {
                                Result objresult = CloneElement(value);
                                if (objresult.IsOK)
                                    rProperty.Nodes.AddItem(objresult.Content as IRef);
                            }
                        }
                        rCollectionOps.Nodes.AddItem(rProperty);
                    }
                    rRef.Nodes.AddItem(rCollectionOps);
                }
                else
                    return Result.Return(Result.Values.OkNull);
            }
            catch (Exception oEx)
            {
                result = Tracer.Exception(null, oEx);
            }
            finally
            {
                if (result.IsOK)
                    result.Content = rRef;
            }
            return result;
        }

    }    
    // end of class
}     // End of Namespace
