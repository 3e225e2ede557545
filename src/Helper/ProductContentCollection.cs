using Melreza.Data.Generic.Services;

namespace Melreza.Data.Generic.Helper
{
    /// <summary>
    /// Objet ProductContentCollection permettant la recuperation ou l'insertion des contenus generic produit
    /// </summary>
    public class ProductContentCollection : GenericAttributeValueClass
    {
        /// <summary>
        /// Every instance binds to this section, since the only constructor offers no way to choose
        /// another.
        /// </summary>
        private const string K_SECTION = "GENERIC";
        /// <summary>
        /// Construit un objet ProductContentCollection 
        /// </summary>
        public ProductContentCollection()
            : base(K_SECTION)
        {
 
        }
       
 
    }
}
