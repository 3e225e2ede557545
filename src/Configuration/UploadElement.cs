/*
 * Reads one string setting, the "path" attribute, from an "upload" configuration element.
 */
using System.Configuration;

namespace Melreza.Data.Generic.Configuration
{
    public class UploadElement : ConfigurationElement
    {
        [ConfigurationProperty("path")]
        public string Path
        {
            get { return (string)this["path"]; }
        }
    }
}
