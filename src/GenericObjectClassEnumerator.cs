using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// Enumérateur sur les collections de Melreza.Data.Generic.GenericObject
    /// </summary>
    /// <seealso cref="GenericObject" />
    /// <seealso cref="GenericObjectClass" />
    public class GenericObjectClassEnumerator : TCacheClassEnumerator
    {
        #region Constructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_o_class">Classe à encapsuler</param>
        /// <param name="p_o_object">Element type de la collection</param>
        public GenericObjectClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object) : base(p_o_class, p_o_object) { }
        #endregion
        #region override

        /// <summary>
        /// Renvoi l'element courant, enumère si nécessaire
        /// </summary>
        public override object Current
        {
            get
            {
                // An object already cached for this index is returned as is. Otherwise a new
                // GenericObject is filled by GetObject for idx, and null is returned when that
                // load fails.
                GenericObject o_obj = (GenericObject)_o_class.GetComplexObject(idx);
                if (o_obj == null)
                {
                    o_obj = new GenericObject((GenericObjectClass)_o_class);
                    if (_o_class.GetObject(idx, o_obj))
                        return o_obj;
                    else
                        return null;
                }
                else
                    return o_obj;
            }
        }

        #endregion
    }
}
