/*
 * Enumerates a cached component collection, building a new GenericPipelineComponent on each read
 * of Current and letting the class cache fill it.
 */
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Pipeline
{
	/// <summary>
	///     Represents a TCacheClassEnumerator over GenericPipelineComponent objects.
	/// </summary>
	public class GenericPipelineComponentClassEnumerator : TCacheClassEnumerator
	{
		public GenericPipelineComponentClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object)
			: base(p_o_class, p_o_object)
		{
		}

		public override object Current
		{
			get
			{
				_o_object = new GenericPipelineComponent((GenericPipelineComponentClass) _o_class);
				// Yields null when the cache cannot fill position idx.
				if (_o_class.GetObject(idx, _o_object))
					return _o_object;
				else
					return null;
			}
		}
	}
}
