using System;
using System.ComponentModel;
using TNTCMNLib;
using CalbeNia.ELM;

namespace ELM.Resources
{
    /// <summary>
    /// This license provider will validate licenses for ELM server components.  
    /// </summary>
    public class ELMServerLicenseProvider : LicenseProvider
    {
		private static DateTime		s_objDateTimeLastConnected;
		private static TimeSpan		s_objTimeSpanExpiration;

		static ELMServerLicenseProvider()
		{
			s_objTimeSpanExpiration		= new TimeSpan( 0, 1, 0, 0, 0 );
			s_objDateTimeLastConnected	= DateTime.MinValue.Add( s_objTimeSpanExpiration );
		}

        /// <summary>
        /// Get a License to use with the ELM server components.
        /// </summary>
        /// <param name="context">License Context</param>
        /// <param name="type">Server component service type</param>
        /// <param name="instance">Server instance</param>
        /// <param name="allowExceptions">Exceptions if no license</param>
        /// <returns>An ELMServerLicense object, or null if no license is granted</returns>
        public override License GetLicense(LicenseContext context,Type type,object instance, bool allowExceptions)
        {
            License objLicense = new ELMServerLicense();

			// If the session component cannot be created once the expiration interval has passed,
			// the license is revoked.
			DateTime objDateTimeExpireTime = DateTime.Now.Subtract(s_objTimeSpanExpiration);
			if (DateTime.Compare( s_objDateTimeLastConnected, objDateTimeExpireTime ) < 0)
			{
				try
				{
					Type session_type = Type.GetTypeFromProgID( "TNTCMN.SessionConnect" );
					ITNTSessionConnect session_connect = (ITNTSessionConnect) Activator.CreateInstance( session_type );
					s_objDateTimeLastConnected = DateTime.Now;
				}
				catch
				{
					objLicense.Dispose();
					objLicense = null;
				}
			}
			if ( objLicense == null )
			{
				if (allowExceptions)
				{
					throw new LicenseException( type, instance );
				}
			}
			return( objLicense );
        }
    }
}
