using System;
using System.Collections.Generic;
using Melreza.Data.Persistance;
using System.Runtime.Serialization;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// Collection de types générique.
    /// Contient des éléments du type <see cref="Melreza.Data.Generic.GenericType" />
    /// </summary>
    [Serializable()]
    public class GenericTypeClass : TPersistClass
    {
        #region Constantes

        /// <summary>
        /// Nom de la variable liée au type T_GENERICTYPE_GTY en base
        /// </summary>
        public const string TableName = "T_GENERICTYPE_GTY";

        /// <summary>
        /// Nom de la variable liée à la clef primaire du type générique T_GENERICTYPE_GTY en base
        /// </summary>
        public const string PrimaryKeyName = "GTY_OI_ID";

        /// <summary>
        /// Noms des propriétés liées aux colonnes de T_GENERICTYPE_GTY en base
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// ColumnNames and PropertyColumnNames hold the same strings, so a renamed column must
            /// be changed in both classes.
            /// </summary>
            public const string TypeId = "GTY_OI_ID";
            public const string Name = "GTY_SL_NAME";
            public const string DisplayName = "GTY_SL_DISPLAYNAME";
            public const string ParentTypeId = "GTY_OI_IDTYPEPARENT";
            public const string IsBaseType = "GTY_BL_ISBASETYPE";
            public const string DateCreated = "GTY_DT_CREATED";
            public const string DateUpdated = "GTY_DT_UPDATED";



        }

        /// <summary>
        /// Noms des propriétés liées aux champs de T_GENERICTYPE_GTY en base
        /// </summary>
        public static class PropertyColumnNames
        {
            public const string TypeId = "GTY_OI_ID";
            public const string Name = "GTY_SL_NAME";
            public const string DisplayName = "GTY_SL_DISPLAYNAME";
            public const string ParentTypeId = "GTY_OI_IDTYPEPARENT";
            public const string IsBaseType = "GTY_BL_ISBASETYPE";
            public const string DateCreated = "GTY_DT_CREATED";
            public const string DateUpdated = "GTY_DT_UPDATED";



        }

        #endregion


        #region Constructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_s_section_name">Nom de la section</param>
        public GenericTypeClass(string p_s_section_name) : base(TableName, PrimaryKeyName, p_s_section_name, "") { }

        #endregion

        #region Accès indexé
        /// <summary>
        /// Accès indexé dans la collection de types génériques
        /// </summary>
        /// <param name="index">Index de l'élement recherché</param>
        /// <returns>L'élement trouvé, null si aucun</returns>
        public new GenericType this[int index]
        {
            get
            {
                // An index at or past Count yields null rather than throwing.
                if (index >= Count)
                    return null;

                // The object already cached for this index is reused; a new one is only built on a
                // miss.
                GenericType o_object = (GenericType)GetComplexObject(index);
                if (o_object == null)
                {
                    // The new GenericType is bound to this collection and filled from the row at
                    // this index.
                    o_object = new GenericType(this);
                    GetObject(index, o_object);
                }

                return o_object;
            }
        }


        /// <summary>
        /// Accès indexé dans la collection de types génériques
        /// </summary>
        /// <param name="oid">GUID de l'élement recherché</param>
        /// <returns>L'élement trouvé, null si aucun</returns>
        public GenericType this[Guid oid]
        {
            get
            {
                // The cached object for this Guid is tried first, before reading the row.
                GenericType o_object = (GenericType)GetComplexObject(oid);
                if (o_object == null)
                {
                    o_object = new GenericType(this);
                    // A Guid with no matching row gives null rather than an empty GenericType.
                    if (!GetObject(oid, o_object))
                        o_object = null;
                }

                return o_object;
            }
        }
        #endregion
        #region Constructeur de sérialisation
        /// <summary>
        /// Constructeur pour la sérialisation
        /// </summary>
        public GenericTypeClass(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        #endregion
        #region Méthode de sérialization

        /// <summary>
        /// Méthode de sérialization
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Declared with new, so it hides the base method; this class adds no state, so only
            // the base data is written.
            base.GetObjectData(info, context);
        }
        #endregion
        #region Enumérateur
        /// <summary>
        ///  Retourne l'enumérateur de cet élement
        /// </summary>
        public override System.Collections.IEnumerator GetEnumerator()
        {
            // A single GenericType bound to this collection is given to the enumerator as its item
            // object.
            TCacheObject object_item = new GenericType(this);
            return new GenericTypeClassEnumerator(this, object_item);
        }
        #endregion
        #region Destructeur
        /// <summary>
        /// Tracks disposal of this level separately from the base class.
        /// </summary>
        bool _b_disposed = false;
        /// <summary>
        /// Méthode dispose, elle redirige vers la méthode dispose de base
        /// </summary>
        /// <param name="p_b_disposing">Détermine si on libère les ressources managées ou non</param>
        protected override void Dispose(bool p_b_disposing)
        {
            // The guard makes repeated Dispose calls do nothing after the first.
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
                    // In a finally block so the base still releases its resources if the step
                    // above throws.
                    base.Dispose(p_b_disposing);
                }

            }
        }


        #endregion
    }
}
