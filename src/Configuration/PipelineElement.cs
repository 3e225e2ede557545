/*
 * Reads a pipeline element holding a nested logs element and a debug flag through
 * System.Configuration; callers reach the log settings through Logs.
 */
using System.Configuration;

namespace Melreza.Data.Generic.Configuration
{
    /// <summary>
    /// <see cref="ConfigurationElement"/> representing a Melreza section &lt;pipeline&gt; 
    /// configuration element.
    /// </summary>
    public class PipelineElement : ConfigurationElement
    {

        [ConfigurationProperty("logs")]
        public LogsElement Logs
        {
            get
            {
                // The nested element comes from the same indexer, so its values follow the logs
                // child's attributes.
                return (LogsElement)this["logs"];
            }
        }

        [ConfigurationProperty("enabledPipelineDebug")]
        public bool EnabledPipelineDebug
        {
            get
            {
                return (bool) this["enabledPipelineDebug"];
            }
        }

    }
}
