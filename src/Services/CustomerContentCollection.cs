/*
 * Attribute-value collection whose parameterless constructor binds it to the fixed section name
 * "GENERIC".
 */
namespace Melreza.Data.Generic.Services
{
    public class CustomerContentCollection : GenericAttributeValueClass
    {
        private const string K_SECTION = "GENERIC";
        public CustomerContentCollection()
            : base(K_SECTION)
        {
            
        }
    }
}
