using System;
using System.Collections;
using Melreza.Data.Persistance;
using System.Runtime.Serialization;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// Class de table : GenericTypeGroup
    /// </summary>
    [Serializable]
    public class GenericTypeGroupClass : TPersistClass
    {
        /// <summary>
        /// Nom de table
        /// </summary>
		public const string TableName = "T_GENERICTYPEGROUP_GTG";

        /// <summary>
        /// Nom de clé primaire
        /// </summary>
        public const string PrimaryKeyName = "GTY_OI_ID;GTG_OI_IDEXT";

        /// <summary>
        /// Tracks disposal of this level separately from the base class.
        /// </summary>
        private bool _b_disposed = false;
        #region (Constructor / Destructor)

        /// <summary>
        /// Instance d'un objet purement mémoire
        /// </summary>
        /// <param name="p_s_section_name">Section de configuration</param>
        public GenericTypeGroupClass(string p_s_section_name)
            : base(
            TableName,
            PrimaryKeyName,
            p_s_section_name,
            string.Empty)
        {
        }

        /// <summary>
        /// Deserialization CTOR
        /// </summary>
        public GenericTypeGroupClass(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// No doc
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the base data is written; this class adds no serialized state.
            base.GetObjectData(info, context);
        }


        /// <summary>
        /// Exposition des objets instanciés de ce Classs
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            // A single GenericTypeGroup bound to this collection is given to the enumerator as its
            // item object.
            TCacheObject lo_GenericTypeGroup= new GenericTypeGroup(this);
            return new GenericTypeGroupClassEnumerator(this, lo_GenericTypeGroup);            
        }

        /// <summary>
        /// No doc
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {
            if (!_b_disposed)
            {
                // The guard makes repeated Dispose calls do nothing after the first.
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
                    // In a finally block so the base still releases its resources if the step
                    // above throws.
                    base.Dispose(p_b_disposing);
                }
            }
        }

        #endregion (Constructor / Destructor)

        #region (Getter)

        /// <summary>
        /// Property indexée en lecture seule
        /// </summary>
        public GenericTypeGroup this[int index]
        {
            get
            {
                // pos is a copy so the scan below can move forward without changing the requested
                // index.
                int pos = index;

                // Attention une property peut sortir par end of file
                if (index >= Count) return null;

                // The object already cached for this index is reused; the scan below only runs on
                // a miss.
                GenericTypeGroup lo_GenericTypeGroup = (GenericTypeGroup)GetComplexObject(index);

                // On est pas forcement sur le bon index au sein de la TList
                // On se positionne.
                if (lo_GenericTypeGroup == null)
                {
                    lo_GenericTypeGroup = new GenericTypeGroup(this);
                    // Scans forward from index until a row loads; with index 2 and Count 5, if
                    // rows 2 and 3 fail the object holds row 4. If none loads, the empty object is
                    // returned, not null.
                    while (pos < Count && !GetObject(pos, lo_GenericTypeGroup))
                    {
                        pos++;
                    }
                }
                return lo_GenericTypeGroup;
            }
        }

        /// <summary>
        /// Property indexée en lecture seule sur clé primaire
        /// </summary>
        public GenericTypeGroup this[Guid[] oid]
        {
            // The key is an array of Guids for the two-column primary key; the result of GetObject
            // is ignored, so a new object is returned even when nothing matches.
            get
            {
                // création de l'indice
                GenericTypeGroup lo_GenericTypeGroup = new GenericTypeGroup(this);

                // On récupère l'objet correspondant à l'oid
                GetObject(oid, lo_GenericTypeGroup);

                // On retourne l'objet
                return lo_GenericTypeGroup;
            }
        }

        #endregion (Getter)

        #region (Property column names)

        /// <summary>
        /// Noms de colonnes de la table T_GENERICTYPEGROUP_GTG
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// Nom de colonne de la propriété TypeId
            /// </summary>
            public const string TypeId = "GTY_OI_ID";
            /// <summary>
            /// Nom de colonne de la propriété GroupId
            /// </summary>
            public const string GroupId = "GTG_OI_IDEXT";
           
        }

        /// <summary>
        /// Noms de colonnes des proprietes
        /// </summary>
        public static class PropertyColumnNames
        {

            /// <summary>
            /// Nom de colonne de la propriété TypeId
            /// </summary>
            public const string TypeId = "GTY_OI_ID";
            /// <summary>
            /// Nom de colonne de la propriété GroupId
            /// </summary>
            public const string GroupId = "GTG_OI_IDEXT";
           
        }

        #endregion //Property column names

    }
}
