using System;
using System.Security.Permissions;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
	/// <summary>
	/// Description résumée de GenericMethodClassEnumerator.
	/// </summary>
	public class GenericMethodClassEnumerator : TCacheClassEnumerator
	{
		/// <summary>
		/// Constructeur de GenericMethodClassEnumerator.
		/// </summary>
		/// <param name="p_o_class">Voir TCacheClassEnumerator.</param>
		/// <param name="p_o_object">Voir TCacheClassEnumerator.</param>
		public GenericMethodClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object) : base(p_o_class, p_o_object) {}
		
		/// <summary>Retourne l'objet actuel du parcours de la collection.</summary>
		public override object Current 
		{ 
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode), SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				// A cached GenericMethod at idx is returned as is; otherwise a new one tied to the
				// collection is filled from the row, and null is returned when that load fails.
				GenericMethod o = (GenericMethod)_o_class.GetComplexObject(idx);
				if (o == null)
				{
					o = new GenericMethod((GenericMethodClass) _o_class);
					if (_o_class.GetObject(idx, o)) return o;
					return null;
				}
				return o;
			}
		}
	}
}
