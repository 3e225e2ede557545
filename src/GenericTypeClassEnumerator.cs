/*
 * Enumerator over a GenericTypeClass whose Current returns the complex object at idx when one is
 * present, and otherwise a new GenericType loaded from that row.
 */
using System;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
    public class GenericTypeClassEnumerator : TCacheClassEnumerator
    {
        #region Constructeur
        public GenericTypeClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object)
            : base(p_o_class, p_o_object)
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
                    local_return = new GenericType((GenericTypeClass)_o_class);
                    // GetObject fills the new object in place; when it returns false, the
                    // enumerator yields null rather than the new GenericType.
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
