using System;
using System.Collections.Generic;
using Melreza.Data.Persistance;
using System.Runtime.Serialization;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// Collection d'association méthode - type générique.
    /// Contient des éléments du type <see cref="Melreza.Data.Generic.GenericMethodType" />
    /// </summary>
    [Serializable()]
    public class GenericMethodTypeClass : TPersistClass
    {
        #region Constantes

        /// <summary>
        /// Nom de la variable liée au type T_GENERICMETHODTYPE_GMT en base
        /// </summary>
        public const string TableName = "T_GENERICMETHODTYPE_GMT";

        /// <summary>
        /// Nom de la variable liée à la clef primaire du type <see cref="GenericMethodType" /> T_GENERICMETHODTYPE_GMT en base
        /// </summary>
        public const string PrimaryKeyName = "GME_OI_ID;GTY_OI_ID";

        /// <summary>
        /// Noms des propriétés liées aux colonnes de T_GENERICMETHODTYPE_GMT en base
        /// </summary>
        public static class ColumnNames
        {
            public const string MethodId = "GME_OI_ID";
            public const string TypeId = "GTY_OI_ID";



        }

        /// <summary>
        /// Noms des propriétés liées aux champs de T_GENERICMETHODTYPE_GMT en base
        /// </summary>
        public static class PropertyColumnNames
        {
            /// <summary>
            /// Same strings as ColumnNames: for this table each property name equals its column
            /// name.
            /// </summary>
            public const string MethodId = "GME_OI_ID";
            public const string TypeId = "GTY_OI_ID";



        }

        #endregion

        #region Constructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_s_section_name">Nom de la section</param>
        public GenericMethodTypeClass(string p_s_section_name) : base(TableName, PrimaryKeyName, p_s_section_name, "") { }

        #endregion
        #region Constructeur de sérialisation
        /// <summary>
        /// Constructeur pour la sérialisation
        /// </summary>
        public GenericMethodTypeClass(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        #endregion
        #region Méthode de sérialization

        /// <summary>
        /// Méthode de sérialization
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Declared with new, so a call through a base-typed reference runs the base method.
            // This one only forwards, so both paths give the same data.
            base.GetObjectData(info, context);
        }
        #endregion
        #region Enumérateur
        /// <summary>
        ///  Retourne l'enumérateur de cet élement
        /// </summary>
        public override System.Collections.IEnumerator GetEnumerator()
        {
            // The enumerator receives the collection together with an element bound to it, to use
            // as its item object.
            TCacheObject object_item = new GenericMethodType(this);
            return new GenericMethodTypeClassEnumerator(this, object_item);
        }
        #endregion
        #region Accès indexé
        /// <summary>
        /// Accès indexé dans la collection d'associations méthodes - types génériques
        /// </summary>
        /// <param name="index">Index de l'élement recherché</param>
        /// <returns>L'élement trouvé, null si aucun</returns>
        public new GenericMethodType this[int index]
        {
            get
            {
                // Indexes at or beyond Count return null instead of throwing, as the summary
                // states.
                if (index >= Count)
                    return null;

                // An element already built for this index is returned as is; otherwise a new
                // element bound to this collection is filled from that row.
                GenericMethodType o_object = (GenericMethodType)GetComplexObject(index);
                if (o_object == null)
                {
                    o_object = new GenericMethodType(this);
                    GetObject(index, o_object);
                }

                return o_object;
            }
        }


        /// <summary>
        /// Accès indexé dans la collection d'associations méthodes - types génériques
        /// </summary>
        /// <param name="oid">Clef composé de l'élement recherché, dans l'ordre défini dans <see cref="GenericMethodType" /></param>
        /// <returns>L'élement trouvé, null si aucun</returns>
        public GenericMethodType this[Guid oid]
        {
            get
            {
                GenericMethodType o_object = (GenericMethodType)GetComplexObject(oid);
                if (o_object == null)
                {
                    o_object = new GenericMethodType(this);
                    // Unlike the integer indexer, a failed lookup by key gives null, not an
                    // unfilled element.
                    if (!GetObject(oid, o_object))
                        o_object = null;
                }

                return o_object;
            }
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
            // The flag makes repeated Dispose calls do nothing. base.Dispose sits in finally, so
            // it still runs if the managed branch throws.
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
