using System;
using Melreza.Data.Persistance;

/// <summary>
/// Classe fille de GenericPipelineStageClassEnumerator (pour enumeration)
/// </summary>
namespace Melreza.Data.Generic.Pipeline
{
    /// <summary>
    /// Parcours GenericPipelineStage
    /// </summary>
    public class GenericPipelineStageClassEnumerator : TCacheClassEnumerator
    {
        /// <summary>
        /// No doc
        /// </summary>                
        public GenericPipelineStageClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object) 
            : base(p_o_class, p_o_object) {}

		/// <summary>
        /// Renvoie l'objet courant
        /// </summary>
        public override Object Current
        {
            get
            {
				// No held object is checked here. Every Current read builds and loads a new stage,
				// so repeated reads at one position give distinct instances.
				_o_object = new GenericPipelineStage((GenericPipelineStageClass)_o_class);
				if (_o_class.GetObject(idx, _o_object))
					return _o_object;
				else
				    return null;
            }
        }
    }
}
