namespace PELVAVIO.Data.Converters
{
    public class DataConverterDataTable : DataConverter
    {

        public override System.Collections.Generic.List<System.Type> CollectionTypes
        {
            get
            {
                if (base.CollectionTypes == null)
                {
                    base.CollectionTypes = new System.Collections.Generic.List<System.Type>();
                    base.CollectionTypes.Add(typeof(DataContainer));
                    base.CollectionTypes.Add(typeof(System.Data.DataTable));
                }
                return base.CollectionTypes;
            }
            set { base.CollectionTypes = value; }
        }

        /// <summary>
        /// Constructor.
        /// Initialize members. Holds Value, sets Collection of Types that Can Convert
        /// </summary>
        /// <param name="value">Variant: Expects Types:<br/>System.Data.DataTable<br/>PELVAVIO.Data.DataContainer</param>
        public DataConverterDataTable( object value )
        {
            Value = value;
        }

        public override System.Result Execute(object[] oAr)
        {
            System.Result oResult = new System.Result();

            try
            {
                if (Value is DataContainer)
                {
                    oResult = this._ToDataTable();
                }
                else if (Value is System.Data.DataTable)
                {
                    oResult = this._ToDataContainer();
                }
            }
            catch ( System.Exception oException )
            {
                oResult = System.Tracer.Exception( null, oException );
            }
            finally
            {
                if (!oResult.IsOK) oResult.Content = null;
            }
            return oResult;
        }

        private System.Result _ToDataContainer()
        {
            System.Result oResult = new System.Result();
            DataContainer oNewContainer = null;

            try
            {
                if (Value == null) return System.Tracer.Developer("Param [ value ] IsNullOrEmpty", System.Result.Values.IsNull);
                
                System.Data.DataTable source = Value as System.Data.DataTable;
                if (source == null)  return System.Tracer.Developer("Param [ value ] IsWrongType", System.Result.Values.InvalidType);

                oNewContainer = new DataContainer();
                oNewContainer.Key = GetType().Name;

                oNewContainer.Items.AddItem(System.XtmlKeys.ApiLogVer, DataManager.FormatVersion );

                System.IRef oResultRef = new System.Ref(System.XtmlKeys.Table);

                oResultRef.Items.AddItem(System.XtmlKeys.Name, source.TableName);

                System.IRef oRootTableRef = new System.Ref(System.XtmlKeys.Rows);
                
                int iRowCounter = 0;

                System.IRef oTR = new System.Ref(System.XtmlKeys.Row);
                oTR.Items.AddItem(System.XtmlKeys.Number, iRowCounter);

                foreach(System.Data.DataColumn column in source.Columns)
                {
                    System.IRef oTD = new System.Ref(System.XtmlKeys.Column);
                    oTD.Items.AddItem(System.XtmlKeys.Content, column.ColumnName);
                    oTD.Items.AddItem(System.XtmlKeys.Type, column.DataType);
                    oTR.Nodes.AddItem(oTD);   //  Add to Nodes
                }
                oRootTableRef.Nodes.AddItem(oTR);   //  Add to Nodes
                iRowCounter++;

                // Data Rows
                foreach (System.Data.DataRow row in source.Rows)
                {
                    System.IRef rowReferenceItem = new System.Ref(System.XtmlKeys.Row);
                    rowReferenceItem.Items.AddItem(System.XtmlKeys.Number, iRowCounter);
                    for (int i= 0; i < row.ItemArray.Length; i++)
                    {
                        System.IRef oTD = new System.Ref(System.XtmlKeys.Column);
                        oTD.Items.AddItem(System.XtmlKeys.Content, row.ItemArray[i]);
                        rowReferenceItem.Nodes.AddItem(oTD);
                    }
                    oRootTableRef.Nodes.AddItem(rowReferenceItem);
                    iRowCounter++;
                }
                oResultRef.Nodes.AddItem(oRootTableRef);
                oNewContainer.Content = oResultRef;
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            finally
            {
                if (oResult.IsOK) oResult.Content = oNewContainer;
                else oResult.Content = null;
            }
            return oResult;
        }

        private System.Result _ToDataTable()
        {
            System.Result oResult = new System.Result();
            System.Data.DataTable oNewTable = null;

            try
            {
                if (Value == null) return System.Tracer.Developer("Param [ value ] IsNullOrEmpty", System.Result.Values.IsNull);

                PELVAVIO.Data.DataContainer source = Value as PELVAVIO.Data.DataContainer;
                if (source == null) return System.Tracer.Developer("Param [ value ] IsWrongType", System.Result.Values.InvalidType);

                System.IRef oBase = null;

                if (source.HasContent)
                    oBase = source.Content as System.IRef;
                else
                    return System.Tracer.Developer("DataContainer.Content IsNull", System.Result.Values.IsNull);

                System.IRef oTable = null;

                if ((System.XtmlKeys)oBase.Key == System.XtmlKeys.Table)
                {
                    oTable = oBase;
                }
                else
                {
                    oTable = oBase.Nodes.FindByKey(System.XtmlKeys.Table);
                }

                if (oTable == null) return System.Tracer.Developer("DataContainer.Content Has no Table", System.Result.Values.NotFound);
                
                System.IRef oRowCollectionRef = oTable.Nodes.FindByKey( System.XtmlKeys.Rows );
                if (oRowCollectionRef == null) return System.Tracer.Developer("DataContainer.Content Has no Table Rows", System.Result.Values.NotFound);

                oNewTable = new System.Data.DataTable();
                object oName = oTable.Items.GetItemContent(System.XtmlKeys.Name);
                if (oName != null)
                    oNewTable.TableName = oName.ToString();
                else
                {
                    oName = oTable.Items.GetItemContent(System.XtmlKeys.CoreGuid);
                    if (oName != null)
                        oNewTable.TableName = oName.ToString();
                }
                //  Find First Row where Number = 0
                System.IRef oHeaderRowRef = oRowCollectionRef.Nodes.FindByKeyPropertyValue(System.XtmlKeys.Row, System.XtmlKeys.Number, 0);
                if (oHeaderRowRef == null)
                    oHeaderRowRef = oRowCollectionRef.Nodes.FindByKeyPropertyValue(System.XtmlKeys.Row, System.XtmlKeys.Number, "0");

                if (oHeaderRowRef == null) return System.Tracer.Developer("DataContainer.Content Has no Header Row", System.Result.Values.NotFound);

                //  Find Second Table Row. This Row is Type Info.
                System.IRef oColumnTypesRef = null;
                if ( oRowCollectionRef.Nodes.Count > 1 )
                {
                    oColumnTypesRef = oRowCollectionRef.Nodes[1];
                }
                else
                {
                    return System.Tracer.Developer("DataContainer.Content Has no Column Type Row", System.Result.Values.NotFound);
                }

                //  If Column Header Row <> Column Type Row. 
                if ( oHeaderRowRef.Nodes.Count != oColumnTypesRef.Nodes.Count) return System.Tracer.Developer("Table Column Header and Row Record Counts do not match.", System.Result.Values.InvalidState);

                System.Collections.Generic.Dictionary<string, System.Type> oColumnDefs = new System.Collections.Generic.Dictionary<string, System.Type>();

                //  Create Column Definition Table from Row 0 HeaderRow, Row 1 Type Info.
                int iRowItemCount = oColumnTypesRef.Nodes.Count;
                for( int i=0; i< iRowItemCount; i++ )
                {
                    object oColumnName = oHeaderRowRef.Nodes[i].Items.GetItemContent(System.XtmlKeys.Content);
                    object oColumnDataType = oHeaderRowRef.Nodes[i].Items.GetItemContent(System.XtmlKeys.Type);
                    if( oColumnName != null)
                    {
                        System.Type oType = typeof(System.String);
                        if( oColumnDataType != null)
                        {
                            oType = System.Type.GetType(oColumnDataType.ToString());
                        }
                        oColumnDefs.Add( oColumnName.ToString(), oType);
                    }
                    else
                    {
                        return System.Tracer.Developer("Table Records are Invalid.", System.Result.Values.InvalidState);
                    }
                }

                foreach (System.Collections.Generic.KeyValuePair<string, System.Type> oPair in oColumnDefs)
                {
                    //  oPair.Key = Column Name
                    //  oPair.Value = Column Type
                    oNewTable.Columns.Add(oPair.Key, oPair.Value);
                }

                int iRowCounter = 0;
                foreach (System.IRef oDataRowRef in oRowCollectionRef.Nodes)
                {
                    if ((System.XtmlKeys)oDataRowRef.Key == System.XtmlKeys.Row && iRowCounter > 0)
                    {
                        object[] oData = new object[oColumnDefs.Count];
                        for (int i = 0; i < oColumnDefs.Count; i++)
                        {
                            if (i < oDataRowRef.Nodes.Count)
                            {
                                object oCell = oDataRowRef.Nodes[i].Items.GetItemContent(System.XtmlKeys.Content);
                                if (oCell.GetType() != oNewTable.Columns[i].DataType)
                                {
                                    oCell = PELVAVIO.Utils.Strings.StringConverter.FromString(oDataRowRef.Nodes[i].Items.GetItemContent(System.XtmlKeys.Content).ToString(), oNewTable.Columns[i].DataType.ToString());
                                    if (oCell == null) return System.Tracer.Developer("Method [ StringConverter ] Failed", System.Result.Values.Failed);
                                }
                                oData[i] = oCell;
                            }
                            else
                            {
                                oData[i] = null;
                            }
                        }
                        oNewTable.Rows.Add(oData);
                    }
                    iRowCounter++;
                }
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            finally
            {
                if (oResult.IsOK) oResult.Content = oNewTable;
            }
            return oResult;
        }
    }
}
