using System;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{ 	
	public class GenericClassEnumerator : TCacheClassEnumerator
	{
		public GenericClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object) : base(p_o_class,p_o_object){}

        /// <summary>
        /// Gets le courant <see cref="Object">Object</see> dans la collection.
        /// </summary>
        /// <value>L'index de l'objet courrant</value>
        /// <returns>Une copie de l'objet courant dans la collection.</returns>
        /// <remarks>Retourne nul s'il n'y a pas d'objet courant.</remarks>
        public override object Current
        {
            get
            {
                // Reuses the object already built for position idx. Otherwise it fills a fresh
                // GenericClass from that row and yields null when the load fails.
                GenericClass _o_current= (GenericClass)_o_class.GetComplexObject(idx);
                if(_o_current==null)
                {
                    _o_current = new GenericClass((GenericClassClass)_o_class);
                    if (!_o_class.GetObject(idx, _o_current))
                        return null;
                }
                return _o_current;
            }
        }
		}
}
