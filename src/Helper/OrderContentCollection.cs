/*
 * Binds the generic attribute value collection to the fixed GENERIC data section, so callers can
 * create it without passing a section name.
 */
using Melreza.Data.Persistance;
using System.Data.SqlClient;
using Melreza.Data.Generic;

namespace Melreza.Data.Generic.Helper
{
    public class OrderContentCollection:GenericAttributeValueClass
    {
        #region Constant
        //Nom de la section
        private const string K_SECTION = "GENERIC";
        #endregion
        
        public OrderContentCollection()
            : base(K_SECTION)
        {
            //Constructeur BDD
        }
       
    }
}
