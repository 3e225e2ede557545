using System;
using System.Runtime.Serialization;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// Association méthode - type générique.
    /// </summary>
    /// <remarks>
    /// Contient les méthodes génériques associées aux types génériques
    /// </remarks>
    [Serializable()]
    public class GenericMethodType : TPersistObject
    {
        #region Attributs        
        /// <summary>
        /// GUID de la méthode générique.<br/> <b>Valeur par défaut: null</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GME_OI_ID du type T_GENERICMETHODTYPE_GMT
        /// </remarks> 
        public Guid? MethodId
        {
            get
            {
                return (Guid?)GetAttribute(GenericMethodTypeClass.ColumnNames.MethodId, null);
            }
            set
            {
                // A missing GUID is stored as DBNull.Value rather than null, so the column is
                // written as a database NULL. TypeId follows the same rule.
                if (!value.HasValue)
                    SetAttribute(GenericMethodTypeClass.ColumnNames.MethodId, DBNull.Value);
                else
                    SetAttribute(GenericMethodTypeClass.ColumnNames.MethodId, value);
            }

        }
        /// <summary>
        /// GUID du type générique.<br/> <b>Valeur par défaut: null</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GTY_OI_ID du type T_GENERICMETHODTYPE_GMT
        /// </remarks> 
        public Guid? TypeId
        {
            get
            {
                return (Guid?)GetAttribute(GenericMethodTypeClass.ColumnNames.TypeId, null);
            }
            set
            {
                if (!value.HasValue)
                    SetAttribute(GenericMethodTypeClass.ColumnNames.TypeId, DBNull.Value);
                else
                    SetAttribute(GenericMethodTypeClass.ColumnNames.TypeId, value);
            }

        }
        #endregion
        #region Constructeur de sérialisation
        /// <summary>
        /// Deserialization constructor. All state is restored by the base class, because this type
        /// keeps its values as attributes rather than fields.
        /// </summary>
        public GenericMethodType(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }
        #endregion
        #region Méthode de sérialization

        /// <summary>
        /// Méthode de sérialization
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
        #region Constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_o_Class">Classe propritaire de l'elements</param>
        public GenericMethodType(GenericMethodTypeClass p_o_Class) : base(p_o_Class) { }



        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_o_Oid">Clef primaire de l'objet</param>
        /// <param name="p_s_section_name">Nom de la section où il est définit</param>
        public GenericMethodType(object[] p_o_Oid, String p_s_section_name) : base(GenericMethodTypeClass.TableName, GenericMethodTypeClass.PrimaryKeyName, p_s_section_name, p_o_Oid, "") { }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_o_Class">Classe propritaire de l'elements</param>
        /// <param name="p_o_PkValue">Valeur de la clef primaire de l'élements</param>
        public GenericMethodType(GenericMethodTypeClass p_o_Class, object[] p_o_PkValue) : base(p_o_Class, p_o_PkValue)
        {

        }




        #endregion
        #region Destructeur
        bool _b_disposed = false;
        /// <summary>
        /// Méthode dispose, elle redirige vers la méthode dispose de base
        /// </summary>
        /// <param name="p_b_disposing">Détermine si on libère les ressources managées ou non</param>
        protected override void Dispose(bool p_b_disposing)
        {
            // Repeated calls do nothing, not even the base disposal, so base.Dispose runs at most
            // once through this override.
            if (!_b_disposed)
            {
                try
                {
                    if (p_b_disposing)
                    {

                    }

                    // Set before the base call, so the object counts as disposed even if the base
                    // disposal throws.
                    _b_disposed = true;
                }
                finally
                {
                    // Kept in the finally block so the base resources are released even when the
                    // managed cleanup above throws.
                    base.Dispose(p_b_disposing);
                }
            }
        }
        #endregion
    }
}
