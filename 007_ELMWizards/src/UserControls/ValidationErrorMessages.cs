/*
 * The messages a validating wizard control shows, one per validation type, held in
 * ValidationErrorMessages.resx beside this file.
 */
using System.Resources;

namespace ELM.Wizards.UserControls
{
    internal class ValidationErrorMessages
    {
        private static ResourceManager m_pResourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (m_pResourceManager == null)
                    m_pResourceManager = new ResourceManager(typeof(ValidationErrorMessages));
                return m_pResourceManager;
            }
        }
    }
}
