using Melreza.Data.Generic;

namespace Melreza.Data.Generic.Services
{
    /// <summary>
    /// Class which represents the relational table GenericAttributeValue
    /// </summary>
    public class CategoryContentCollection : GenericAttributeValueClass
    {
        /// <summary>
        /// Every instance uses the GENERIC data section; no constructor takes another.
        /// </summary>
        private const string K_SECTION = "GENERIC";

        /// <summary>
        /// Constructor
        /// </summary>
        public CategoryContentCollection()
            : base(K_SECTION) { }
    }
}
