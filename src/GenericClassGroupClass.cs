using System;
using System.Collections;
using Melreza.Data.Persistance;
using System.Runtime.Serialization;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// Class de table : GenericClassGroup
    /// </summary>
    [Serializable]
    public class GenericClassGroupClass : TPersistClass
    {
        /// <summary>
        /// Nom de table
        /// </summary>
		public const string TableName = "T_GENERICCLASSGROUP_GNG";

        /// <summary>
        /// Nom de clé primaire
        /// </summary>
        public const string PrimaryKeyName = "GNC_OI_ID;GNG_OI_IDEXT";

        /// <summary>
        /// Makes Dispose run its body only once.
        /// </summary>
        private bool _b_disposed = false;
        #region (Constructor / Destructor)

        /// <summary>
        /// No doc
        /// </summary>
        public GenericClassGroupClass(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// No doc
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }


        /// <summary>
        /// Instance d'un objet purement mémoire
        /// </summary>
        /// <param name="p_s_section_name">Section de configuration</param>
        public GenericClassGroupClass(string p_s_section_name)
            : base(
            TableName,
            PrimaryKeyName,
            p_s_section_name,
            string.Empty)
        {
        }

        /// <summary>
        /// Exposition des objets instanciés de ce Classs
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            // The enumerator is built around a fresh GenericClassGroup bound to this collection.
            TCacheObject lo_GenericClassGroup= new GenericClassGroup(this);
            return new GenericClassGroupClassEnumerator(this, lo_GenericClassGroup);            
        }

        /// <summary>
        /// No doc
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {
            // The flag is set before the base Dispose is called, and the finally block calls the
            // base even if setting it throws.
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
                    base.Dispose(p_b_disposing);
                }
            }
        }

        #endregion (Constructor / Destructor)

        #region (Getter)

        /// <summary>
        /// Property indexée en lecture seule
        /// </summary>
        public GenericClassGroup this[int index]
        {
            // Past Count this returns null. Otherwise the cached complex object is preferred.
            get
            {
                int pos = index;

                // Attention une property peut sortir par end of file
                if (index >= Count) return null;

                GenericClassGroup lo_GenericClassGroup = (GenericClassGroup)GetComplexObject(index);

                // On est pas forcement sur le bon index au sein de la TList
                // On se positionne.
                if (lo_GenericClassGroup == null)
                {
                    // With no cached object, the search moves forward from index until GetObject
                    // succeeds or the rows run out. If none succeeds, an empty item is returned,
                    // not null.
                    lo_GenericClassGroup = new GenericClassGroup(this);
                    while (pos < Count && !GetObject(pos, lo_GenericClassGroup))
                    {
                        pos++;
                    }
                }
                return lo_GenericClassGroup;
            }
        }

        /// <summary>
        /// Property indexée en lecture seule sur clé primaire
        /// </summary>
        public GenericClassGroup this[Guid[] oid]
        {
            get
            {
                // création de l'indice
                GenericClassGroup lo_GenericClassGroup = new GenericClassGroup(this);

                // On récupère l'objet correspondant à l'oid
                GetObject(oid, lo_GenericClassGroup);

                // On retourne l'objet
                return lo_GenericClassGroup;
            }
        }

        #endregion (Getter)

        #region (Property column names)

        /// <summary>
        /// Noms de colonnes de la table T_GENERICCLASSGROUP_GNG
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Nom de colonne de la propriété ClassId
            /// </summary>
            public const string ClassId = "GNC_OI_ID";

            /// <summary>
            /// Nom de colonne de la propriété GroupId
            /// </summary>
            public const string GroupId = "GNG_OI_IDEXT";

        }

        /// <summary>
        /// Noms de colonnes des proprietes
        /// </summary>
        public static class PropertyColumnNames
        {
            /// <summary>
            /// Nom de colonne de la propriété ClassId
            /// </summary>
            public const string ClassId = "GNC_OI_ID";

            /// <summary>
            /// Nom de colonne de la propriété GroupId
            /// </summary>
            public const string GroupId = "GNG_OI_IDEXT";

        }

        #endregion //Property column names

    }
}
