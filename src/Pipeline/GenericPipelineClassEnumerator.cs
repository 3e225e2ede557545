/*
 * Enumerator over GenericPipelineClass whose Current builds a new GenericPipeline on each read. It
 * stores the object in _o_object, loads row idx into it and returns it, or returns null when
 * loading fails.
 */
using System;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Pipeline
{
    public class GenericPipelineClassEnumerator : TCacheClassEnumerator
    {
        public GenericPipelineClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object)
            : base(p_o_class, p_o_object)
        {
        }
        public override Object Current
        {
            get
            {
                _o_object = new GenericPipeline((GenericPipelineClass)_o_class);
                if (_o_class.GetObject(idx, _o_object))
                    return _o_object;
                else
                    return null;
            }
        }
    }
}
