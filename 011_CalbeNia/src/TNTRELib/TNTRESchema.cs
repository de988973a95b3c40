/*
 * COM interop declarations for the batch insert contract that EventBatchInsert implements: a base
 * interface with Initialize and InsertTable, an event interface that adds AddRow, and the event
 * row struct passed by value. The event interface redeclares the base methods with new so that its
 * own vtable lists them before AddRow.
 */
namespace TNTRELib
{

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("72C8CFBF-D3E2-4D47-9E34-A5629636715F")]
    public interface ITNTBatchInsert
    {

        void Initialize();

        void InsertTable([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrConnectionString, [System.Runtime.InteropServices.InAttribute()] int bUseTempTable);
    }

    /// <summary>
    /// Sequential layout with 8-byte packing fixes the field order and alignment. AddRow copies
    /// these fields, in order, into table columns 0 to 13.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
    [System.Runtime.InteropServices.GuidAttribute("0DA964A5-CA3D-4520-916C-7683C7B48B86")]
    public struct EventRowData
    {

        public int nTimeGenerated;

        public long nIndex;

        public int nTimeReceivedOffset;

        public byte byteTimeZoneDim;

        public int nComputerDim;

        public int nSourceDim;

        public int nEventId;

        /// <summary>
        /// Signed byte here; AddRow stores it in the EventType column, which is typed char.
        /// </summary>
        public sbyte charType;

        public int nLogDim;

        public int nCategoryDim;

        public int nUserDim;

        public int nMessageDim;

        public byte byteServerDim;

        /// <summary>
        /// Marshaled as a COM BSTR; AddRow stores it in the Parameter column.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrParameters;
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("7C1D28A2-3C88-4658-813B-2A8D11578471")]
    public interface ITNTEventInsert : TNTRELib.ITNTBatchInsert
    {

        new void Initialize();

        new void InsertTable([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrConnectionString, [System.Runtime.InteropServices.InAttribute()] int bUseTempTable);

        void AddRow([System.Runtime.InteropServices.InAttribute()] TNTRELib.EventRowData EventRowData);
    }
}
