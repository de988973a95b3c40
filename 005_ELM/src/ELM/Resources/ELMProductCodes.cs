/*
 * Product code enumeration with explicit integer values, starting with None at zero.
 */
namespace ELM.Resources
{
    public enum ELMProductCodes
    {
        None    = 0,
        EEM     = 1,
        ELM     = 2,
        EPM     = 3,
        EVM     = 4,
        ELMGeneral = 5
    }
}
