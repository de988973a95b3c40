using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ELM.Resources
{
	/// <summary>
	/// Validates Charting Server license
	/// </summary>


    public class ELMServerLicenseProvider: LicenseProvider
    {

        private static DateTime s_objDateTimeLastConnected;
        // Time to wait before rechecking licenses
        private static TimeSpan s_objTimeSpanExpiration;

        static ELMServerLicenseProvider()
        {
            s_objTimeSpanExpiration = new TimeSpan(0, 1, 0, 0, 0);
            s_objDateTimeLastConnected = DateTime.MinValue + s_objTimeSpanExpiration;
			
		}
                
		public ELMServerLicenseProvider()
		{
		}

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {

            License lic = new ELMServerLicense();
            DateTime datetimeCmp=DateTime.Now.Subtract(s_objTimeSpanExpiration);

            // If the last successful connection is beyond the allowable expiration, check the server component again.
			if (DateTime.Compare(s_objDateTimeLastConnected, datetimeCmp) < 0)
			{
				try
				{
					Type objClassType;

					objClassType = Type.GetTypeFromProgID("TNTCMN.SessionConnect");

					TNTCMNLib.ITNTSessionConnect objSessionConnect
						= (TNTCMNLib.ITNTSessionConnect)
						Activator.CreateInstance(objClassType);

					s_objDateTimeLastConnected = DateTime.Now;
				}
				catch
				{
					lic.Dispose();
					lic = null;
				}
			}
            if (lic == null)
            {
                if (allowExceptions)
                {
                    throw new LicenseException(type, instance);
                }
            }

            return lic;
        }
    }

    public class ELMServerLicense: License
    {
        // The dispose method is what the .NET common language 
        // runtime (CLR) will call when it disposes your class instance.
        public override void Dispose()
        {
      

        }

        // A property to return the license key.
        public override string LicenseKey
        {
            get 
            { 
                // This property will not normally be called externally.
                // It must be included by inheritance, however, as the
                // License class has it declared as abstract.
				return System.Guid.NewGuid().ToString();         
            }
        }
    }
}
