/*
 * Fetches the "melreza/generic" configuration section as a GenericSection. The 'as' cast yields
 * null when the section is missing or of another type, and that throws.
 */
using System;
using System.Configuration;

namespace Melreza.Data.Generic.Configuration
{
    public class MelrezaGenericConfiguration
    {
        public static GenericSection GetConfiguration()
        {
            GenericSection o_NativConfig = ConfigurationManager.GetSection("melreza/generic") as GenericSection;
            if (o_NativConfig == null)
            {
                throw (new Exception("La section generic n'a pas été trouvé !"));
            }
            else
                return o_NativConfig;
        }
    }
}
