/*
 * Enumerator whose Current returns the complex object already held at the current index, if there
 * is one. Otherwise it fills a new GenericClassObject from row idx and returns it, or returns null
 * if GetObject reports failure.
 */
using System;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
    public class GenericClassObjectClassEnumerator : TCacheClassEnumerator
    {
        public GenericClassObjectClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object)
            : base(p_o_class, p_o_object)
        {
        }
        public override Object Current
        {
            get
            {
                Object local_return = _o_class.GetComplexObject(idx);

                if (local_return == null)
                {
                    // The cast requires the enumerator's class to be a GenericClassObjectClass.
                    local_return = new GenericClassObject((GenericClassObjectClass)_o_class);
                    if (_o_class.GetObject(idx, (TCacheObject)local_return))
                        return local_return;
                    else
                        return null;
                }
                else
                    return local_return;
            }
        }
    }
}
