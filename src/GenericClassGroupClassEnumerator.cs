using System;
using Melreza.Data.Persistance;

/// <summary>
/// Classe fille de GenericClassGroupClassEnumerator (pour enumeration)
/// </summary>
namespace Melreza.Data.Generic
{
    /// <summary>
    /// Parcours GenericClassGroup
    /// </summary>
    public class GenericClassGroupClassEnumerator : TCacheClassEnumerator
    {
        /// <summary>
        /// No doc
        /// </summary>                
        public GenericClassGroupClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object) 
            : base(p_o_class, p_o_object) {}

        /// <summary>
        /// Renvoie l'objet courant
        /// </summary>
        public override Object Current
        {
            get
            {
                // Reuses the object the class already holds at this index. Only when none is held
                // is a new one built and filled from the row at idx.
                GenericClassGroup lo_GenericClassGroup = (GenericClassGroup)_o_class.GetComplexObject(idx);

                // Si l'objet existe deja on le retourne
                // sinon lecture de la base sur l'indice
                if (lo_GenericClassGroup == null)
                {
                    lo_GenericClassGroup = new GenericClassGroup((GenericClassGroupClass)_o_class);
                    // Returns null instead of an empty object when the row at idx cannot be read.
                    if (_o_class.GetObject(idx, lo_GenericClassGroup))
                        return lo_GenericClassGroup;
                    else
                        return null;
                }
                else
                    return lo_GenericClassGroup; 
            }
        }
          
    }
}
