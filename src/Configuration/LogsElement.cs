/*
 * Reads the optional enabled flag and file path of a logs element through System.Configuration;
 * both properties are read-only lookups into the element's indexer.
 */
using System.Configuration;

namespace Melreza.Data.Generic.Configuration
{
    /// <summary>
    /// <see cref="ConfigurationElement"/> representing a Melreza section &lt;logs&gt; 
    /// configuration element.
    /// </summary>
    public class LogsElement : ConfigurationElement
    {
        [ConfigurationProperty("enabled", IsRequired = false)]
        public bool Enabled
        {
            get
            {
                return (bool)this["enabled"];
            }
        }

        [ConfigurationProperty("filePath", IsRequired = false)]
        public string FilePath
        {
            get
            {
                // Returns the indexer's stored value for filePath as is, without any check.
                return (string)this["filePath"];
            }
        }
    }
}
