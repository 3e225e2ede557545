using System;
using System.Collections.Generic;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
	[Serializable()]
	public class GenericClassMethodClass : TPersistClass
	{
	
		#region Define tablename, primary key column, and property column names.
		
		// These should be constants for the subclasses.  We have both here in case we need to override one or the other in the subclass.
		public const string TableName = "T_GENERICMETHODCLASS_GMC";
		/// <summary>
		/// Every accessor in GenericClassMethod reads and writes through ColumnNames.
		/// PropertyColumnNames currently holds the same values.
		/// </summary>
		public static class ColumnNames
		{
			public const string MethodId = "GME_OI_ID";
			public const string ClassId = "GNC_OI_ID";

		}

		public static class PropertyColumnNames
		{
			public const string MethodId = "GME_OI_ID";
			public const string ClassId = "GNC_OI_ID";

		}
		/// <summary>
		/// The composite key is both columns joined by ';'. GenericClassMethod's Oid constructor
		/// repeats this literal, so a change here must be made there as well.
		/// </summary>
		public const string PrimaryKeyName = "GME_OI_ID;GNC_OI_ID";
	
        /// <summary>
        /// Permet de savoir si l'objet a déjà été supprimé.
        /// Ce Booleen est vérifié en interne par la méthode Dispose() pour assurer que l'objet n'a pas déjà été supprimé.
        /// </summary>
		private bool _b_disposed = false;
		#endregion

		#region Constructeur
		/// <summary>
		/// Constructeur utilisé pour construire une collection vide pour une section donnée
		/// </summary>
		/// <param name="p_s_section_name">nom de la section</param>
		public GenericClassMethodClass(string p_s_section_name) : base(TableName,PrimaryKeyName,p_s_section_name,"") {}
		#endregion
	
		#region Serialisation
		public GenericClassMethodClass(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
		 
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		#endregion

        #region Fonction utile
        /// <summary>
        /// Permet d'obtenir un enumerator pour naviguer au travers de la collection.
        /// </summary>
        /// <returns>The <see cref="GenericClassMethodClassEnumerator"/>. pour naviguer dans la collection</returns>
        public override System.Collections.IEnumerator GetEnumerator()
		{
			// The prototype object handed to the enumerator is bound to this collection.
			TCacheObject _o_object = new GenericClassMethod(this);
			return new GenericClassMethodClassEnumerator(this, _o_object);
		}

        #endregion

        #region Autre

        /// <summary>
        /// Renvoi un  item dans la collection à pqrtir de son index.
        /// </summary>
        /// <value>L'index de l'item qu'on cherche.</value>
        /// <returns>Le <see cref="GenericClassMethod"/> demandé.</returns>
        /// <remarks>Utilisé pour l'indexed property GenericClassMethod.</remarks>
        public GenericClassMethod this[int index]
		{
			get
			{
				// An index at or past Count returns null rather than throwing.
				if (index >= Count)
                    return null;

				GenericClassMethod _o_genericclassmethod = (GenericClassMethod) base.GetComplexObject(index);
				// When nothing is cached, the row is loaded into a new object. Unlike the
				// enumerator, this returns that object even if GetObject reports failure.
				if(_o_genericclassmethod == null)
				{
					_o_genericclassmethod = new GenericClassMethod(this);
					this.GetObject(index, _o_genericclassmethod);
				}
				return _o_genericclassmethod;
			}
		}

        /// <summary>
        /// Renvoi un  item dans la collection à pqrtir de son Oid.
        /// </summary>
        /// <value>L'Oid de l'élément à rechercher.</value>
        /// <returns>Le <see cref="GenericClassMethod"/> demandé.</returns>
        /// <remarks>Utilisé pour l'indexed property GenericClassMethod.</remarks>
        public GenericClassMethod this[System.Guid oid]
        {
            get
            {
                // Lookup goes by Oid with no bounds check. On a cache miss, the new object is
                // returned whatever GetObject reports.
                GenericClassMethod _o_genericclassmethod = (GenericClassMethod)base.GetComplexObject(oid);
                if (_o_genericclassmethod == null)
                {
                    _o_genericclassmethod = new GenericClassMethod(this);
                    this.GetObject(oid, _o_genericclassmethod);
                }
                return _o_genericclassmethod;
            }
        }

        /// <summary>
        /// Libère les ressources de la collection.
        /// </summary>
        /// <param name="p_b_disposing"></param>
        protected override void Dispose(bool p_b_disposing)
        {
            // The flag makes repeated calls no-ops, base call included. The finally block still
            // runs base.Dispose if local cleanup throws.
            if (!_b_disposed)
            {
                try
                {
                    if (p_b_disposing)
                    {
                    }

                    _b_disposed = true;
                }
                finally
                {
                    base.Dispose(p_b_disposing);
                }
            }
        }
		#endregion 
	
	}
}
