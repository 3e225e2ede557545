using System;
using Melreza.Data.Persistance;
using System.Runtime.Serialization;

/// <summary>
/// Classe fille de GenericClassGroup
/// </summary>
namespace Melreza.Data.Generic
{
    /// <summary>
    /// No doc
    /// </summary>
    [Serializable]
    public class GenericClassGroup : TPersistObject
    {
        /// <summary>
        /// Stops a second Dispose call from running this cleanup again and from calling the base
        /// Dispose again.
        /// </summary>
        private bool _b_disposed = false;
        #region (Constructor / Destructor)

        /// <summary>
        /// Deserialization CTOR
        /// </summary>
        public GenericClassGroup(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Deserialization GetObjectData
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }


        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Class"></param>
        public GenericClassGroup(GenericClassGroupClass p_o_Class)
            : base(p_o_Class) { }

        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Oid">Cle primaire de la table</param>
        /// <param name="p_s_section_name">Section de configuration</param> 
        public GenericClassGroup(object[] p_o_Oid, string p_s_section_name)
            : base(
            GenericClassGroupClass.TableName,
            GenericClassGroupClass.PrimaryKeyName,
            p_s_section_name,
            p_o_Oid,
            string.Empty
            )
        {
        }

        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Class"></param>
        /// <param name="p_o_PkValue"></param>
        public GenericClassGroup(GenericClassGroupClass p_o_Class, object[] p_o_PkValue)
            : base(p_o_Class, p_o_PkValue) { }

        /// <summary>
        /// No doc
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {
            if (!_b_disposed)
            {
                try
                {
                    if (p_b_disposing)
                    {
                        // Dispose all managed resources.
                    }
                    // Release all unmanaged resources.

                    _b_disposed = true;
                }
                finally
                {
                    // This sits in finally so the base class still cleans up if anything above
                    // throws.
                    base.Dispose(p_b_disposing);
                }
            }
        }

        #endregion (Constructor / Destructor)

        

        #region (Class properties)

        /// <summary>
        /// No documentation
        /// </summary>
        public Guid? ClassId
        {
            get
            {
                // null is the fallback passed to GetAttribute, so an unset column reads back as a
                // Guid? with no value.
                return (Guid?)GetAttribute(GenericClassGroupClass.ColumnNames.ClassId, null);
            }
            set
            {
                // A cleared value is stored as DBNull so the column is written as SQL NULL rather
                // than being skipped.
                if (!value.HasValue) SetAttribute(GenericClassGroupClass.ColumnNames.ClassId, DBNull.Value);
                else SetAttribute(GenericClassGroupClass.ColumnNames.ClassId, value);
            }
        }

        /// <summary>
        /// No documentation
        /// </summary>
        public Guid? GroupId
        {
            get
            {
                return (Guid?)GetAttribute(GenericClassGroupClass.ColumnNames.GroupId, null);
            }
            set
            {
                if (!value.HasValue) SetAttribute(GenericClassGroupClass.ColumnNames.GroupId, DBNull.Value);
                else SetAttribute(GenericClassGroupClass.ColumnNames.GroupId, value);
            }
        }

        #endregion

        #region (Method)

        /// <summary>
        /// Méthode de chargement des classes par CustomerID
        /// </summary>
        /// <param name="pCustomerID"></param>
        /// <param name="pSection"></param>
        /// <returns></returns>
        public static GenericClassClass LoadGenericClassByCustomerID(Guid pCustomerID, string pSection)
        {
            // The customer ID is a Guid, so its text is only hex digits and hyphens and fits
            // inside the quoted literal as is. Only the class table's columns are selected, so
            // each row matches GenericClassClass. With nolock, rows are read without shared locks
            // and can include uncommitted changes.
            string query = string.Format(
                            @"SELECT T_GENERICCLASS_GNC.*
                            FROM T_GENERICCLASS_GNC(nolock)
                            inner join T_GENERICCLASSGROUP_GNG(nolock) on T_GENERICCLASS_GNC.GNC_OI_ID = T_GENERICCLASSGROUP_GNG.GNC_OI_ID
                            where GNG_OI_IDEXT ='{0}' ",
                            pCustomerID.ToString());

            // The result collection uses the caller's configuration section, not this object's.
            GenericClassClass GenericClassResult = new GenericClassClass(pSection);
            GenericClassResult.LoadBySQL(query, "GNC_SL_NAME");
            return GenericClassResult;
        }

        #endregion // (Method)
        
    }
}
