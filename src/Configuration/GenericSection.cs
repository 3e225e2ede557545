/*
 * Maps a configuration section with two child elements, "pipeline" and "upload", each read by key
 * from the base property collection.
 */
using System.Configuration;

namespace Melreza.Data.Generic.Configuration
{   
    public class GenericSection:ConfigurationSection
    {

        [ConfigurationProperty("pipeline")]
        public PipelineElement Pipeline
        {
            get
            {
                // The as-cast yields null instead of throwing if the stored value is not a
                // PipelineElement.
                return (base["pipeline"] as PipelineElement);
            }
        }

        [ConfigurationProperty("upload")]
        public UploadElement Upload
        {
            get
            {
                return (base["upload"] as UploadElement);
            }
        }

    }

   
}
