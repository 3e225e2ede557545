/*
 * Maps the T_GENERICPIPELINETYPE_GPT table, whose key spans the pipeline id and type id columns,
 * onto a collection class, a row object and a typed enumerator. The indexer and the enumerator
 * hand out GenericPipelineType objects by position. Each first reuses an object the base class
 * returns from GetComplexObject, and otherwise fills a new one with GetObject. Both key properties
 * are nullable Guids, written as DBNull.Value when set to null, and the key-based constructors
 * take an object array in line with the two-column key.
 */
using System;
using Melreza.Data.Persistance;
using System.Runtime.Serialization;
using System.Collections;

namespace Melreza.Data.Generic
{
    /// <summary>Classe persistante permettant d'accéder à l'association entre pipeline et type</summary>
    [Serializable]
    public class GenericPipelineTypeClass : TPersistClass
    {
        #region Attributs
        public const string TableName = "T_GENERICPIPELINETYPE_GPT";
        /// <summary>
        /// Two key columns joined by a semicolon, pipeline id first, then type id.
        /// </summary>
        public const string PrimaryKeyName = "GPI_OI_ID;GTY_OI_ID";
        private bool _b_disposed = false;
        #endregion Attributs
        #region Constructeurs
        public GenericPipelineTypeClass(string p_s_section_name) : base(TableName, PrimaryKeyName, p_s_section_name, "") { }

        public GenericPipelineTypeClass(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Constructeurs

        #region Methodes
        public void GetObjectData
            (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public override IEnumerator GetEnumerator()
        {
            // Returns the typed enumerator below, whose Current performs the same reuse-or-fill
            // lookup as the indexer.
            TCacheObject o = new GenericPipelineType(this);
            return new GenericPipelineTypeClassEnumerator(this, o);
        }
        #endregion

        #region Indexer
        public GenericPipelineType this[int index]
        {
            get
            {
                // Any index at or beyond Count yields null before the base lookups are reached:
                // with Count 3, index 3 returns null.
                if (index >= Count) return null;
                // An object already held for this position is returned as is; otherwise a new one
                // bound to this collection is filled from the row.
                GenericPipelineType o = (GenericPipelineType)GetComplexObject(index);
                if (o == null)
                {
                    o = new GenericPipelineType(this);
                    GetObject(index, o);
                }
                return o;
            }
        }
        #endregion Indexer

        #region Destructeurs
        /// <summary>
        /// Méthode implémentant le dispose par défaut des objets
        /// </summary>
        /// <param name="p_b_disposing">true si déclenché par un dispose, 
        /// false si détruit par le garbage collector</param>
        protected override void Dispose(bool p_b_disposing)
        {
            if (_b_disposed == false)
            {
                try
                {
                    if (p_b_disposing == true)
                    {
                        // On détruit nos propres instances
                    }
                    _b_disposed = true;
                }
                finally
                {
                    base.Dispose(p_b_disposing);
                }
            }
        }
        #endregion destructeurs

        #region Autres méthodes
        #endregion Autres méthodes

        #region Méthodes static

        #endregion Méthodes static

        #region Classes imbriquées

        /// <summary>Noms de colonnes et propriétés indexées</summary>
        public static class ColumnNames
        {
            public const string PipelineId = "GPI_OI_ID";
            public const string TypeId = "GTY_OI_ID";
        }
        /// <summary>Noms de colonnes et propriétés indexées</summary>
        public static class PropertyColumnNames
        {
            public const string PipelineId = "GPI_OI_ID";
            public const string TypeId = "GTY_OI_ID";
        }
        #endregion Classes imbriquées

    }

    [Serializable]
    public class GenericPipelineType : TPersistObject
    {

        #region Attributs persistants
        /// <summary>
        /// identifiant du pipeline
        /// </summary>
        public Guid? PipelineId
        {
            // An unset pipeline id reads as null rather than Guid.Empty.
            get { return (Guid?)GetAttribute("GPI_OI_ID", null); }
            set
            {
                // Null is stored as DBNull.Value, the ADO.NET marker for a database null.
                if (value == null) SetAttribute("GPI_OI_ID", DBNull.Value);
                else SetAttribute("GPI_OI_ID", value);
            }
        }

        /// <summary>
        /// Identifiant de type
        /// </summary>
        public Guid? TypeId
        {
            // Same null handling as PipelineId, on the type id column.
            get { return (Guid?)GetAttribute("GTY_OI_ID", null); }
            set
            {
                if (value == null) SetAttribute("GTY_OI_ID", DBNull.Value);
                else SetAttribute("GTY_OI_ID", value);
            }
        }
        #endregion attributs persistants
        /// <summary>
        /// Dispose guard for the row object, separate from the collection's own flag.
        /// </summary>
        private bool _b_disposed = false;
        #region Constructeurs
        public GenericPipelineType(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Constructeurs

        #region methodes
        public void GetObjectData
            (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion methodes

        #region Constructeurs avec les parametres de la classe
        public GenericPipelineType(GenericPipelineTypeClass p_o_Class) : base(p_o_Class) { }

        /// <summary>
        /// Key values come as an array, in line with the two key columns in PrimaryKeyName.
        /// </summary>
        public GenericPipelineType(object[] p_o_Oid, string p_s_section_name) : base(GenericPipelineTypeClass.TableName,
                                              GenericPipelineTypeClass.PrimaryKeyName,
                                              p_s_section_name,
                                              p_o_Oid,
                                              string.Empty) { }

        public GenericPipelineType(GenericPipelineTypeClass p_o_Class, object[] p_o_PkValue) : base(p_o_Class, p_o_PkValue) { }
        #endregion Constructeurs avec les parametres de la classe


        #region Destructeurs
        /// <summary>
        /// Méthode implémentant le dispose par défaut des objets
        /// </summary>
        /// <param name="p_b_disposing">true si déclenché par un dispose, 
        /// false si détruit par le garbage collector</param>
        protected override void Dispose(bool p_b_disposing)
        {
            // Only the first call sets the flag; base.Dispose runs from the finally block on that
            // call alone.
            if (_b_disposed == false)
            {
                try
                {
                    if (p_b_disposing == true)
                    {
                        // On détruit nos propres instances
                    }
                    _b_disposed = true;
                }
                finally
                {
                    base.Dispose(p_b_disposing);
                }
            }
        }
        #endregion destructeurs

    }

    /// <summary>
    /// Enumerator that yields typed GenericPipelineType objects; idx and _o_class come from the
    /// base enumerator.
    /// </summary>
    public class GenericPipelineTypeClassEnumerator : TCacheClassEnumerator
    {
        public GenericPipelineTypeClassEnumerator(TCacheClass p_o_class,
            TCacheObject p_o_object)
            : base(p_o_class, p_o_object)
        { }

        /// <summary>Object courant</summary>
        public override object Current
        {
            get
            {
                // Reuses an object the collection already holds at idx; otherwise fills a new one.
                GenericPipelineType o = (GenericPipelineType)_o_class.GetComplexObject(idx);
                if (o == null)
                {
                    o = new GenericPipelineType((GenericPipelineTypeClass)_o_class);
                    // A failed fill yields null, whereas the indexer returns the new object
                    // whatever GetObject reports.
                    if (_o_class.GetObject(idx , o) == true)
                        return o;
                    else
                        return null;
                }

                return o;
            }
        }

    }
}
