/*
 * Three configuration modes: Startup, DesignTime and RunTime, with Startup as zero.
 */
using Valdezo.Elements;

namespace Valdezo.Glib.Design.Configuration
{
    public enum ConfigutionMode
    {
        Startup,
        DesignTime,
        RunTime       
    }
}
