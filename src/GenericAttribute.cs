/*
 * Maps rows of the T_GENERICATTRIBUTE_GAT table, keyed by GAT_OI_ID, onto a collection class and a
 * per-row object built on the persistence base classes. GenericAttributeClass holds a set of
 * loaded rows and enumerates them as GenericAttribute instances. Each GenericAttribute reads and
 * writes its columns through GetAttribute and SetAttribute, with a fixed default for unset values.
 * The name lookups build a filter string and load it into a new collection under the caller's
 * section name, then either return that collection or fill one object from its first row. An
 * attribute's values live in a separate component collection that is loaded lazily on first
 * access, and Delete loads it before deleting.
 */
using System;
using System.Runtime.Serialization;
using Melreza.Data.Persistance;
using System.Collections;

namespace Melreza.Data.Generic
{
    /// <summary>Classe persistante d'accès aux attributs d'objet</summary>
    [Serializable]
    public class GenericAttributeClass : TPersistClass
    {
        #region Attributs
        /// <summary>
        /// Table and single-column key passed to the base constructor; GenericAttribute's key-only
        /// constructor reuses both constants.
        /// </summary>
        public const string TableName = "T_GENERICATTRIBUTE_GAT";
        public const string PrimaryKeyName = "GAT_OI_ID";
        /// <summary>
        /// Set on the first Dispose call, so later calls skip both the local step and base.Dispose.
        /// </summary>
        private bool _b_disposed = false;
        #endregion Attributs
        #region Constructeurs
        public GenericAttributeClass(string p_s_section_name) : base(TableName, PrimaryKeyName, p_s_section_name, "") { }

        public GenericAttributeClass(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Constructeurs

        #region Methodes
        public void GetObjectData
            (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Each enumerator gets the collection together with one GenericAttribute bound to it,
        /// built here.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            TCacheObject o = new GenericAttribute(this);
            return new TCacheClassEnumerator(this, o);
        }
        #endregion

        #region Indexer

        #endregion Indexer

        #region Destructeurs
        /// <summary>
        /// Méthode implémentant le dispose par défaut des objets
        /// </summary>
        /// <param name="p_b_disposing">true si déclenché par un dispose, 
        /// false si détruit par le garbage collector</param>
        protected override void Dispose(bool p_b_disposing)
        {
            // Guard that makes Dispose idempotent.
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
                    // In a finally block so the base class still disposes if the local step
                    // throws.
                    base.Dispose(p_b_disposing);
                }
            }
        }
        #endregion destructeurs

        #region Classes imbriquées

        /// <summary>Noms de colonnes et propriétés indexées</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Same column names as the string literals in GenericAttribute's properties and
            /// filters; renaming a column means changing both.
            /// </summary>
            public const string AttributeId         = "GAT_OI_ID";
            public const string TypeId              = "GTY_OI_ID";
            public const string AttributeTypeId     = "GTY_OI_ATTRIBUTETYPE";
            public const string Name                = "GAT_SL_NAME";
            public const string Cardinality         = "GAT_SL_CARDINALITE";
            public const string IsComposition       = "GAT_BL_ISCOMPOSITION";
            public const string DisplayName         = "GAT_SL_DISPLAYNAME";
            public const string Order               = "GAT_NM_ORDER";
        }
        /// <summary>Noms de colonnes et propriétés indexées</summary>
        public static class PropertyColumnNames
        {
            /// <summary>
            /// Same values as ColumnNames, entry for entry.
            /// </summary>
            public const string AttributeId         = "GAT_OI_ID";
            public const string TypeId              = "GTY_OI_ID";
            public const string AttributeTypeId     = "GTY_OI_ATTRIBUTETYPE";
            public const string Name                = "GAT_SL_NAME";
            public const string Cardinality         = "GAT_SL_CARDINALITE";
            public const string IsComposition       = "GAT_BL_ISCOMPOSITION";
            public const string DisplayName         = "GAT_SL_DISPLAYNAME";
            public const string Order               = "GAT_NM_ORDER";
        }
        #endregion Classes imbriquées

    }

    [Serializable]
    public class GenericAttribute : TPersistObject
    {
        #region Reference Inverse vers le type
        /// <summary>
        /// Holds whichever type GetAttributeType or GetOwnerType loaded last; each call to either
        /// method overwrites it.
        /// </summary>
        private GenericType _Type;

        /// <summary>
        /// Allow to get the type for the attribute
        /// </summary>
        /// <returns>The GenericType object </returns>
        public GenericType GetAttributeType()
        {
            // Queries through a new collection under this attribute's section name, filtering
            // GTY_OI_ID on AttributeTypeId formatted by Guid.ToString; every call queries again
            // instead of reusing _Type.
            GenericTypeClass attType = new GenericTypeClass(Class._s_section_name);
            attType.Load("GTY_OI_ID='" + AttributeTypeId.ToString() + "'", string.Empty);
            _Type = new GenericType(attType, AttributeTypeId);
            return _Type;
        }
        /// <summary>
        /// Allow to get the parent type for the attribute
        /// </summary>
        /// <returns>The GenericType object </returns>
        public GenericType GetOwnerType()
        {
            // Same query as GetAttributeType, but on TypeId, the type that owns this attribute,
            // rather than the type of its values.
            GenericTypeClass attType = new GenericTypeClass(Class._s_section_name);
            attType.Load("GTY_OI_ID='" + TypeId.ToString() + "'", string.Empty);
            _Type = new GenericType(attType, TypeId);
            return _Type;
        }
        /// <summary>
        /// Allow to get a list of attributes with this name.
        /// </summary>
        public static GenericAttributeClass GetAttributesByName(string i_section,Guid i_TypeOid, string i_Name)
        {
            // Matches names case-insensitively by upper-casing both sides, and doubles single
            // quotes so the name stays inside the literal: a'b becomes 'A''B'. Only attributes of
            // the given owning type are loaded.
            GenericAttributeClass newAttributeClass = new GenericAttributeClass(i_section);
            newAttributeClass.Load("upper(GAT_SL_NAME)='" + i_Name.ToUpper().Replace("'", "''") + "' AND GTY_OI_ID='" + i_TypeOid.ToString() + "'", string.Empty);  
            return newAttributeClass;
        }
        /// <summary>
        /// Same name filter without the type restriction, so attributes of every type sharing that
        /// name are loaded together.
        /// </summary>
        public static GenericAttributeClass GetAttributesByName(string i_section,string i_Name)
        {
            GenericAttributeClass newAttributeClass = new GenericAttributeClass(i_section);
            newAttributeClass.Load("upper(GAT_SL_NAME)='" + i_Name.ToUpper().Replace("'", "''") + "'", string.Empty);
            return newAttributeClass;
        }
        /// <summary>
        /// Allow to get an attribute by type id and attribute name.
        /// </summary>
        public static GenericAttribute GetAttributeByName(string i_section, Guid i_TypeOid, string i_AttributeUniqueName)
        {
            // Delegates to the (name, type id, section) constructor, which fills the new object
            // from the first matching row.
            return new GenericAttribute(i_AttributeUniqueName, i_TypeOid, i_section);
        }
        #endregion

        #region Attributs composants
        /// <summary>
        /// Component collection for this attribute's values; null until AttributeValues first
        /// builds it.
        /// </summary>
        private GenericAttributeValueClass _attributeValues = null;


        /// <summary>Valeurs d'attribut saisies, associées à des objets</summary>
        public GenericAttributeValueClass AttributeValues
        {
            // version avec lazy loading
            // effectue un lazy-loading du composant AttributeValue (valeurs d'attribut) à l'acces par la 
            // propriété AttributeValues, équivalent en fait à l'appel de LoadComponents()
            get
            {
                // si composant déjà dans le cache ?
                if (_ht_composants.ContainsKey("T_GENERICATTRIBUTEVALUE_GAV")
                    && ((GenericAttributeValueClass)_ht_composants["T_GENERICATTRIBUTEVALUE_GAV"]).Count > 0)
                {
                    // A non-empty cached component takes precedence and replaces any collection
                    // built earlier; an empty cached one falls through to the field.
                    _attributeValues = (GenericAttributeValueClass)_ht_composants["T_GENERICATTRIBUTEVALUE_GAV"];
                }
                else
                {
                    // Loads at most once per object: once built, the field is returned even if the
                    // query found no rows, so later reads do not query again.
                    if (_attributeValues == null)
                    {
                        _attributeValues = new GenericAttributeValueClass(Class._s_section_name);
                        // Selects the values whose GAT_OI_ID equals this attribute's Oid.
                        LoadComponent("GAT_OI_ID='" + Oid.ToString() + "'",
                                      "",
                                      _attributeValues);
                    }
                }
                return _attributeValues;
            }
        }
        #region Methodes pour la gestion des composants
        public void LoadComponents()
        {
            // Reads the property only for its loading side effect; the local is not used.
            GenericAttributeValueClass vals = AttributeValues;
        }
        #endregion

        #region Surcharge Delete
        /// <summary>Surcharge de Delete pour charger les composants</summary>
        public override void Delete()
        {
            // Loads the values component before base.Delete runs, so it is in place when deletion
            // proceeds.
            LoadComponents();
            base.Delete();
        }
        #endregion Surcharge Delete
        #endregion Attributs composants

        #region Attributs persistants

        /// <summary>
        /// identifiant du typeglobal
        /// </summary>
        public Guid TypeId
        {
            // An unset owning type reads as Guid.Empty.
            get { return (Guid)GetAttribute("GTY_OI_ID", Guid.Empty); }
            set { SetAttribute("GTY_OI_ID", value); }
        }
        /// <summary>
        /// Nom d'identification unique
        /// </summary>
        public string Name
        {
            get { return (string)GetAttribute("GAT_SL_NAME", string.Empty); }
            set { SetAttribute("GAT_SL_NAME", value); }
        }
        /// <summary>
        /// Type ref
        /// </summary>
        public Guid AttributeTypeId
        {
            get { return (Guid)GetAttribute("GTY_OI_ATTRIBUTETYPE", Guid.Empty); }
            set { SetAttribute("GTY_OI_ATTRIBUTETYPE", value); }
        }

        /// <summary>
        /// Type ref cardinality
        /// </summary>
        public string Cardinality
        {
            // Reads as the string "0,1" when no value is stored.
            get { return (string)GetAttribute("GAT_SL_CARDINALITE", "0,1"); }
            set { SetAttribute("GAT_SL_CARDINALITE", value); }
        }


        /// <summary>
        /// Nom d'affichage
        /// </summary>
        public string DisplayName
        {
            get { return (string)GetAttribute("GAT_SL_DISPLAYNAME", string.Empty); }
            set { SetAttribute("GAT_SL_DISPLAYNAME", value); }
        }

        /// <summary>
        /// IsComposition
        /// </summary>
        public bool IsComposition
        {
            get { return (bool)GetAttribute("GAT_BL_ISCOMPOSITION", false); }
            set { SetAttribute("GAT_BL_ISCOMPOSITION", value); }
        }
        public int Order
        {
            // int.MinValue is returned when no order is stored, so unset entries compare lower
            // than any real order value.
            get { return (int)GetAttribute("GAT_NM_ORDER", int.MinValue); }
            set { SetAttribute("GAT_NM_ORDER", value); }
        }
        #endregion attributs persistants
        #region Constructeurs
        public GenericAttribute(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Constructeurs

        #region methodes
        public void GetObjectData
            (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion methodes



        /// <summary>
        /// Binds to a collection without loading a row; GetEnumerator uses this form.
        /// </summary>
        public GenericAttribute(GenericAttributeClass p_o_Class) : base(p_o_Class) { }

        /// <summary>
        /// Stand-alone object for one key value, using this file's table and key column under the
        /// given section.
        /// </summary>
        public GenericAttribute(Guid p_o_Oid, string p_s_section_name) : base(GenericAttributeClass.TableName,
                                              GenericAttributeClass.PrimaryKeyName,
                                              p_s_section_name,
                                              p_o_Oid,
                                              string.Empty) { }
        public GenericAttribute(string p_s_Name, GenericAttributeClass p_o_Class)
            : base(p_o_Class)
        {
            // Parallel lists: Load receives the column name GAT_SL_NAME and the value p_s_Name at
            // matching positions.
            ArrayList prop = new ArrayList();
            prop.Add("GAT_SL_NAME");
            ArrayList val = new ArrayList();
            val.Add(p_s_Name);
            this.Load(prop, val);
        }
        public GenericAttribute(string p_s_Name, Guid p_TypeOid, string p_s_section_name)
            : base(null)
        {
            // The base is given null, so the collection is created and assigned here before any
            // query.
            Class = new GenericAttributeClass(p_s_section_name);
            ((GenericAttributeClass)Class).Load("GTY_OI_ID='" + p_TypeOid.ToString() + "' AND upper(GAT_SL_NAME)='" + p_s_Name.ToUpper().Replace("'", "''") + "'", string.Empty);
            // Copies the first loaded row into this instance; the filter pairs the owning type
            // with a case-insensitive, quote-doubled name, as in GetAttributesByName.
            Class.GetFirstObject(this);
        }

        public GenericAttribute(GenericAttributeClass p_o_Class, object p_o_PkValue) : base(p_o_Class, p_o_PkValue) { }
    }
}
