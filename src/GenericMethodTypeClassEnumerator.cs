/*
 * Enumerator over a GenericMethodTypeClass. Current prefers the complex object already held at
 * index idx; otherwise it builds a GenericMethodType and fills it from that row.
 */
using System;
using System.Collections;
using Melreza.Data.Persistance;


namespace Melreza.Data.Generic
{
    public class GenericMethodTypeClassEnumerator : TCacheClassEnumerator
    {
        #region Constructeur
        public GenericMethodTypeClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object) : base(p_o_class, p_o_object)
        {
        }
        #endregion

        #region ICollection & IList & IDictionary enumerator implementation
        /// <summary>
        /// Current property returning current item.
        /// </summary>
        public override Object Current
        {
            get
            {
                Object local_return = _o_class.GetComplexObject(idx);

                if (local_return == null)
                {
                    // Casting _o_class throws InvalidCastException unless the enumerator was built
                    // over a GenericMethodTypeClass. A false result from GetObject makes Current
                    // null.
                    local_return = new GenericMethodType((GenericMethodTypeClass)_o_class);
                    if (_o_class.GetObject(idx, (TCacheObject)local_return))
                        return local_return;
                    else
                        return null;
                }
                else
                    return local_return;
            }
        }
        #endregion
    }
}
