using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
	/// <summary>
	/// Cette classe permet de manipuler une liste d'objets de la classe GenericClassClass.
	/// Elle est une collection d'objets de la classe TPersistClass utilisable par l'intermédiaire de requêtes ou directement en cache.
	/// </summary>
	[Serializable]
	public class GenericClassClass : TPersistClass
	{
		/// <summary>Le nom de la table sur laquelle repose la classe GenericClassClass.</summary>
		public const string TableName = "T_GENERICCLASS_GNC";
		/// <summary>Le nom de la clé primaire de la classe GenericClassClass.</summary>
		public const string PrimaryKeyName = "GNC_OI_ID";

		private bool _b_disposed = false;

		#region Noms des colonnes en base

		/// <summary>Noms des colonnes de la table T_GENERICCLASS_GNC.</summary>
		public static class ColumnNames
		{
			/// <summary>Nom de colonne GNC_OI_ID.</summary>
			public const string ClassId = "GNC_OI_ID";
			/// <summary>Nom de colonne GNC_SL_NAME.</summary>
			public const string Name = "GNC_SL_NAME";
			/// <summary>Nom de colonne GNC_DT_CREATED.</summary>
			public const string DateCreated = "GNC_DT_CREATED";
			/// <summary>Nom de colonne GNC_DT_UPDATED.</summary>
			public const string DateUpdated = "GNC_DT_UPDATED";
			/// <summary>Nom de colonne GNC_OI_PARENTCLASS.</summary>
			public const string ParentClassId = "GNC_OI_PARENTCLASS";
			/// <summary>Nom de colonne GNC_SL_DISPLAYNAME.</summary>
			public const string DisplayName = "GNC_SL_DISPLAYNAME";
		}

		#endregion

		#region Noms des colonnes en tant que proprietes


		/// <summary>Noms des colonnes, en tant que proprietes, de la table T_GENERICCLASS_GNC.</summary>
		public static class PropertyColumnNames
		{
			/// <summary>Nom de colonne GNC_OI_ID.</summary>
			public const string ClassId = "GNC_OI_ID";
			/// <summary>Nom de colonne GNC_SL_NAME.</summary>
			public const string Name = "GNC_SL_NAME";
			/// <summary>Nom de colonne GNC_DT_CREATED.</summary>
			public const string DateCreated = "GNC_DT_CREATED";
			/// <summary>Nom de colonne GNC_DT_UPDATED.</summary>
			public const string DateUpdated = "GNC_DT_UPDATED";
			/// <summary>Nom de colonne GNC_OI_PARENTCLASS.</summary>
			public const string ParentClassId = "GNC_OI_PARENTCLASS";
			/// <summary>Nom de colonne GNC_SL_DISPLAYNAME.</summary>
			public const string DisplayName = "GNC_SL_DISPLAYNAME";
		}


		#endregion

		#region constructeurs

		/// <summary>
		/// Constructeur permettant de manipuler une liste d'objets de la classe GenericClassClass.
		/// </summary>
		/// <param name="p_s_section_name">Le nom de la section utilisée pour la connexion au SGBD.</param>
		public GenericClassClass(string p_s_section_name) : base(TableName, PrimaryKeyName, p_s_section_name, string.Empty)
		{
		}

		/// <summary>
		/// Le parcours d'une liste de GenericClass par indexeur.
		/// </summary>
		public GenericClass this[int index]
		{
			// Both the immediate caller and any class overriding this getter must hold the
			// unmanaged-code permission under code access security.
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode), SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{ 
				// An index at or past Count yields null rather than an exception.
				if(index >= Count) return null;
				// An object already built for this row is reused from the collection's cache;
				// otherwise a new GenericClass tied to this collection is filled from the row.
				GenericClass o = (GenericClass) GetComplexObject(index);
				if(o == null)
				{
					o = new GenericClass(this);
					GetObject(index, o);
				}
				return o;
			}
		}

		/// <summary>
		/// Le parcours d'une liste de GenericClass par indexeur.
		/// </summary>
		public GenericClass this[Guid oid]
		{
			// Same permission demands as the integer indexer.
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode), SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				// Lookup by identifier has no Count check: a cached object is reused, else a new
				// one is filled by GetObject.
				GenericClass o = (GenericClass)GetComplexObject(oid);
				if (o == null)
				{
					o = new GenericClass(this);
					GetObject(oid, o);
				}
				return o;			
			}
		}
		
		/// <summary>
		/// Constructeur utilisé lors de la sérialisation d'un objet de la classe GenericClassClass.
		/// </summary>
		/// <param name="info">SerializationInfo utilisé pour la désérialisation de l'objet.</param>
		/// <param name="context">StreamingContext utilisé pour la désérialisation de l'objet.</param>
		public GenericClassClass(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		#endregion constructeurs

		/// <summary>
		/// Cette méthode est appelée lors dans la sérialisation d'un objet de la classe GenericClassClass.
		/// </summary>
		/// <param name="info">SerializationInfo utilisé pour la sérialisation de l'objet.</param>
		/// <param name="context">StreamingContext utilisé pour la sérialisation de l'objet.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Adds nothing to what the base class writes.
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Permet de parcourir l'ensemble des GenericClass stockées dans l'instance de la classe GenericClassClass par un foreach.
		/// </summary>
		/// <returns>Un objet GenericClassClassEnumerator permettant le parcours.</returns>
		public override IEnumerator GetEnumerator()
		{
			// The enumerator is handed a GenericClass tied to this collection, the same type the
			// indexers return.
			TCacheObject o_object = new GenericClass(this);
			return new GenericClassEnumerator(this, o_object);
		}
		/// <summary>
		/// Libère l'espace mémoire occupé par l'instance de la classe GenericClassClass. Les instances de GenericClass contenues dans la collection NE seront PAS libérées.
		/// </summary>
		/// <param name="p_b_disposing">Indique qu'il faut libérer les objets inclus dans l'instance de la classe GenericClassClass.</param>
		protected override void Dispose(bool p_b_disposing)
		{
			// A second Dispose call returns here, so base.Dispose runs only once.
			if(_b_disposed) return;
			try
			{
				// Nothing extra is released when disposing; contained GenericClass instances stay
				// alive.
				if(p_b_disposing)
				{
				}
				_b_disposed = true;
			}
			finally
			{
				// Placed in the finally block so the base releases its resources even if the steps
				// above throw.
				base.Dispose(p_b_disposing);
			}
		}


	}
}
