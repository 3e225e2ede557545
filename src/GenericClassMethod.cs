using System;
using System.Runtime.Serialization;
using Melreza.Data.Persistance;


namespace Melreza.Data.Generic
{
    /// <summary>
    /// The serialization constructor and GetObjectData defer entirely to TPersistObject, so this
    /// class adds no state of its own to the stream.
    /// </summary>
    [Serializable()]
	public class GenericClassMethod : TPersistObject
	{
        /// <summary>
        /// Permet de savoir si l'objet a déjà été supprimé.
        /// Ce Booleen est vérifié en interne par la méthode Dispose() pour assurer que l'objet n'a pas déjà été supprimé.
        /// </summary>
		private bool _b_disposed = false;

        #region Serialisation
        public GenericClassMethod(SerializationInfo info, StreamingContext context) : base(info, context){}
		 
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		 }
        #endregion

        #region Declaration des attributs
        /// <summary>
        /// Null is stored as DBNull.Value, so the column receives a database null rather than a CLR
        /// null.
        /// </summary>
        public System.Guid? MethodId
		{
			get	{return (System.Guid?) base.GetAttribute(GenericClassMethodClass.ColumnNames.MethodId,null);}
            set
			{
			    if(value == null)
				    SetAttribute(GenericClassMethodClass.ColumnNames.MethodId,DBNull.Value);
                else
                    SetAttribute(GenericClassMethodClass.ColumnNames.MethodId,value);
			}
		}

		/// <summary>
		/// Same null-to-DBNull mapping as MethodId.
		/// </summary>
		public System.Guid? ClassId
		{
			get	{return (System.Guid?) base.GetAttribute(GenericClassMethodClass.ColumnNames.ClassId,null);}
            set
			{
			    if(value == null)
				    SetAttribute(GenericClassMethodClass.ColumnNames.ClassId,DBNull.Value);
                else
                    SetAttribute(GenericClassMethodClass.ColumnNames.ClassId,value);
			}
		}
		#endregion

		#region Pk nulle

		public GenericClassMethod(GenericClassMethodClass p_o_Class) : base(p_o_Class) {}
		/// <summary>
		/// The composite key string lists both columns separated by ';'. It must stay in step with
		/// GenericClassMethodClass.TableName and PrimaryKeyName, which repeat these literals.
		/// </summary>
		public GenericClassMethod(object[] p_o_Oid,string p_s_section_name) : base("T_GENERICMETHODCLASS_GMC", "GME_OI_ID;GNC_OI_ID", p_s_section_name, p_o_Oid, "") {}
        #endregion

        #region Pk non nulle

        public GenericClassMethod(GenericClassMethodClass p_o_Class, object[] p_o_PkValue) : base(p_o_Class, p_o_PkValue) {}
		#endregion

        #region Liberation des ressources

        /// <summary>
        /// The flag makes a second call a no-op, including the base call. The finally block still
        /// reaches the base if local cleanup throws.
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {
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

    /// <summary>
    /// Enumerator pour les items de la collection <see cref="GenericClassMethodClass"/>
    /// </summary>
    public class GenericClassMethodClassEnumerator : TCacheClassEnumerator
	{
		public GenericClassMethodClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object) : base(p_o_class,p_o_object){}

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
                // Prefers the cached object at idx. Otherwise it loads row idx into a new object
                // bound to this collection and returns null if the load fails.
                GenericClassMethod _o_current= (GenericClassMethod)_o_class.GetComplexObject(idx);
                if(_o_current==null)
                {
                    _o_current = new GenericClassMethod((GenericClassMethodClass)_o_class);
                    if (!_o_class.GetObject(idx, _o_current))
                        return null;
                }
                return _o_current;
            }
        }
	}
}
