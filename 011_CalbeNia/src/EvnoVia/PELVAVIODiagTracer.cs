/*
 * Interop declarations for the external tracer: the trace levels, and the dispatch interface whose
 * Trace method takes the array that PELVAVIOTrace fills, with the level in slot 2.
 */
namespace EvnoVia
{

    /// <summary>
    /// Members take implicit values 0 through 5 in declaration order, so reordering them changes
    /// the value the tracer receives.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F835C758-B06B-4BB8-91E4-5FEC40890AEB")]
    public enum TRACE_TYPE
    {
        PELVAVIO_TRACE_TYPE_INFO,
        PELVAVIO_TRACE_TYPE_ERROR,
        PELVAVIO_TRACE_TYPE_ENTER_EXIT,
        PELVAVIO_TRACE_TYPE_DEBUG,
        PELVAVIO_TRACE_TYPE_WARNING,
        PELVAVIO_TRACE_TYPE_CRIT_SECTION
    }
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("09723F63-EB72-46BA-8B75-0321B3071F09")]
    public interface ITNTTracer2
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Trace([System.Runtime.InteropServices.In()] System.Array SafeArrayData);
    }
}
