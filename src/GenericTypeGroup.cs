using System;
using Melreza.Data.Persistance;
using System.Runtime.Serialization;

/// <summary>
/// Classe fille de GenericTypeGroup
/// </summary>
namespace Melreza.Data.Generic
{
    /// <summary>
    /// No doc
    /// </summary>
    [Serializable]
    public class GenericTypeGroup : TPersistObject
    {
        #region (Class properties)

        /// <summary>
        /// No documentation
        /// </summary>
        public Guid? TypeId
        {
            get
            {
                // null is the fallback passed to GetAttribute, so an unset column reads back as a
                // Guid? with no value.
                return (Guid?)GetAttribute(GenericTypeGroupClass.ColumnNames.TypeId, null);
            }
            set
            {
                // A cleared value is stored as DBNull so the column is written as SQL NULL.
                if (!value.HasValue) SetAttribute(GenericTypeGroupClass.ColumnNames.TypeId, DBNull.Value);
                else SetAttribute(GenericTypeGroupClass.ColumnNames.TypeId, value);
            }
        }

        /// <summary>
        /// No documentation
        /// </summary>
        public Guid? GroupId
        {
            get
            {
                return (Guid?)GetAttribute(GenericTypeGroupClass.ColumnNames.GroupId, null);
            }
            set
            {
                if (!value.HasValue) SetAttribute(GenericTypeGroupClass.ColumnNames.GroupId, DBNull.Value);
                else SetAttribute(GenericTypeGroupClass.ColumnNames.GroupId, value);
            }
        }

        #endregion

        /// <summary>
        /// Stops a second Dispose call from running this cleanup again and from calling the base
        /// Dispose again.
        /// </summary>
        private bool _b_disposed = false;
        #region (Constructor / Destructor)

        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Class"></param>
        public GenericTypeGroup(GenericTypeGroupClass p_o_Class)
            : base(p_o_Class) { }

        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Oid">Cle primaire de la table</param>
        /// <param name="p_s_section_name">Section de configuration</param> 
        public GenericTypeGroup(object[] p_o_Oid, string p_s_section_name)
            : base(
            GenericTypeGroupClass.TableName,
            GenericTypeGroupClass.PrimaryKeyName,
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
        public GenericTypeGroup(GenericTypeGroupClass p_o_Class, object[] p_o_PkValue)
            : base(p_o_Class, p_o_PkValue) { }

        /// <summary>
        /// Deserialization CTOR
        /// </summary>
        public GenericTypeGroup(SerializationInfo info, StreamingContext context)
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

        #region (Method)

        /// <summary>
        /// Méthode de chargement des types par CustomerID
        /// </summary>
        /// <param name="pCustomerID"></param>
        /// <param name="pSection"></param>
        /// <returns></returns>
        public static GenericTypeClass LoadGenericTypesByCustomerID(Guid pCustomerID, string pSection)
        {
            // The customer ID is a Guid, so its text can go inside the quoted literal without
            // escaping. Only the type table's columns are selected, so each row matches
            // GenericTypeClass. With nolock, rows are read without shared locks and can include
            // uncommitted changes.
            string query = string.Format(
                            @"SELECT [T_GENERICTYPE_GTY].*
                            FROM [T_GENERICTYPE_GTY](nolock)
                            inner join dbo.T_GENERICTYPEGROUP_GTG(nolock) on [T_GENERICTYPE_GTY].GTY_OI_ID = dbo.T_GENERICTYPEGROUP_GTG.GTY_OI_ID
                            where GTG_OI_IDEXT ='{0}' ",
                            pCustomerID.ToString());

            // The result collection uses the caller's configuration section, not this object's.
            GenericTypeClass GenericTypeResult = new GenericTypeClass(pSection);
            GenericTypeResult.LoadBySQL(query, "GTY_SL_NAME");
            return GenericTypeResult;
        }

        /// <summary>
        /// Méthode de chargement des types par CustomerID et Type name
        /// </summary>
        /// <param name="pCustomerID"></param>
        /// <param name="pTypeName"></param>
        /// <param name="pSection"></param>
        /// <returns></returns>
        public static GenericTypeClass LoadGenericTypesByTypeNameAndCustomerID(Guid pCustomerID, string pTypeName, string pSection)
        {
            // Single quotes in the type name are doubled so the name stays inside its SQL literal,
            // e.g. O'Neil becomes O''Neil. A null name is turned into an empty string, so it
            // matches only types whose name is empty.
            string query = string.Format(
                            @"SELECT [T_GENERICTYPE_GTY].*
                            FROM [T_GENERICTYPE_GTY](nolock)
                            inner join dbo.T_GENERICTYPEGROUP_GTG(nolock) on [T_GENERICTYPE_GTY].GTY_OI_ID = dbo.T_GENERICTYPEGROUP_GTG.GTY_OI_ID
                            where GTG_OI_IDEXT ='{0}' and GTY_SL_NAME ='{1}' ",
                            pCustomerID.ToString(),
                            (pTypeName ?? string.Empty).Replace("'", "''"));

            // The type name filter only narrows the rows; the load call is the same as in the
            // customer-only query.
            GenericTypeClass GenericTypeResult = new GenericTypeClass(pSection);
            GenericTypeResult.LoadBySQL(query, "GTY_SL_NAME");
            return GenericTypeResult;
        }

        #endregion (Method)      
    }
}
