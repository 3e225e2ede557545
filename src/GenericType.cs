using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Runtime.Serialization;
using Melreza.Data.Persistance;



namespace Melreza.Data.Generic
{
    /// <summary>
    /// Element de base de la génricité. Il représente un type.
    /// </summary>
    /// <remarks>
    /// Sur cette classe il est possible de parcourir les objets,les attributs et les méthodes.
    /// </remarks>
    [Serializable()]
    public class GenericType : TPersistObject
    {
        #region Attributs
        /// <summary>
        /// Collection de groupes de types associés au type
        /// </summary>
        GenericTypeGroupClass _groupsType = null;

        /// <summary>
        /// Collection de méthodes de types associées au type
        /// </summary>
        GenericMethodTypeClass _methodsType = null;

        #endregion

        #region Accesseurs publiques
        #region Collections d'element associées au type

        /// <summary>
        /// Collection de groupes de types associées au type
        /// </summary>
        public GenericTypeGroupClass GroupsType
        {
            get
            {
                // The component table entry is used only when it holds at least one row. An empty
                // entry falls through to a database load keyed on this type's Oid, which happens
                // once. After that the field stays set, so later reads return it even if it is
                // still empty.
                if (_ht_composants.ContainsKey("T_GENERICTYPEGROUP_GTG") && ((GenericTypeGroupClass)_ht_composants["T_GENERICTYPEGROUP_GTG"]).Count > 0)
                    _groupsType = (GenericTypeGroupClass)_ht_composants["T_GENERICTYPEGROUP_GTG"];
                else if (_groupsType == null)
                {
                    _groupsType = new GenericTypeGroupClass(Class._s_section_name);
                    // Oid's Guid text is only hex digits and dashes, so it needs no quote escaping
                    // in this clause.
                    LoadComponent("GTY_OI_ID='" + Oid.ToString() + "'", string.Empty, _groupsType);
                }

                return _groupsType;
            }
        }

        #endregion
        #region Accèdeurs sur les associations
        /// <summary>
        /// Supprimer l'association avec un groupe
        /// </summary>
        /// <param name="p_GroupId">Guid du groupe</param>
        public void DeleteGroup(Guid p_GroupId)
        {
            if (GroupsType.Count > 0)
            {
                // The composite key is given in the order (type, group). The method and pipeline
                // links below use (method or pipeline, type). Each order must stay as written.
                GenericTypeGroup o_GeneTypeGroup = new GenericTypeGroup(GroupsType, new object[] { Oid, p_GroupId });
                o_GeneTypeGroup.Delete();
            }
        }

        /// <summary>
        /// Ajouter une association avec un groupe
        /// </summary>
        /// <param name="p_GroupId">Guid du groupe</param>
        public void AddGroup(Guid p_GroupId)
        {
            if (GroupsType.IsValid)
            {
                GenericTypeGroup o_GenericGroup = new GenericTypeGroup(GroupsType, new object[] { Oid, p_GroupId });
                // The ids are filled in only when no link exists for this key; an existing link is
                // left untouched.
                if (!o_GenericGroup.IsValid)
                {
                    o_GenericGroup.TypeId = Oid;
                    o_GenericGroup.GroupId = p_GroupId;
                }
            }
        }
        #endregion

        #region Collections d'element des attributs
        /// <summary>
        /// Collection d'objets associés au type
        /// </summary>
        GenericObjectClass _objects;
        /// <summary>
        /// This is private. DeleteObject and LoadComponents read it to load this type's objects.
        /// </summary>
        GenericObjectClass Objects
        {
            get
            {
                if (_ht_composants.ContainsKey("T_GENERICOBJECT_GNO") && ((GenericObjectClass)_ht_composants["T_GENERICOBJECT_GNO"]).Count > 0)
                    _objects = (GenericObjectClass)_ht_composants["T_GENERICOBJECT_GNO"];
                else if (_objects == null)
                {
                    _objects = new GenericObjectClass(Class._s_section_name);
                    LoadComponent(_objects, string.Empty);
                }

                return _objects;
            }
        }

        #endregion

        #region Accès aux collection d'element des attributs

        /// <summary>
        /// Only root objects are returned: those whose parent is null or the empty Guid, both forms
        /// meaning "no parent". The filter is a prefix match on the code with apostrophes doubled,
        /// so "O'B" becomes "like 'O''B%'". An empty filter returns every root object, sorted by
        /// code.
        /// </summary>
        public GenericObjectClass GetObjects(string i_filter)
        {
            string s_clause = "GTY_OI_ID='" + Oid.ToString() + "'";
            s_clause += " AND (GNO_OI_IDPARENT is null OR GNO_OI_IDPARENT='" + Guid.Empty.ToString() + "') ";
            if (i_filter != string.Empty)
                s_clause = s_clause + " AND GNO_SL_CODE like '" + EscapeSqlValue(i_filter) + "%'";
            GenericObjectClass o_objects = new GenericObjectClass(Class._s_section_name);
            o_objects.Load(s_clause, "GNO_SL_CODE");
            return o_objects;
        }

        /// <summary>
        /// Renvoi les types génériques associé a un ID externe
        /// </summary>
        /// <param name="pSection">Section</param>
        /// <param name="pIDExtern">GUID de l'objet externe associé</param>
        /// <param name="pFilter">Filtre sur le nom</param>
        public static GenericTypeClass GetGenericTypeByIDExtern(string pSection, Guid pIDExtern, string pFilter)
        {
            GenericTypeClass o_listeNode = new GenericTypeClass(pSection);
            StringBuilder o_sb_select = new StringBuilder();
            // This joins the group links to the types, keeps only the types linked to the given
            // external id, and excludes base types. Results are sorted by name.
            o_sb_select.AppendFormat(@"select dbo.T_GENERICTYPE_GTY.* 
                                            from dbo.T_GENERICTYPEGROUP_GTG (nolock) inner join dbo.T_GENERICTYPE_GTY (nolock) on 
                                            dbo.T_GENERICTYPEGROUP_GTG.GTY_OI_ID = dbo.T_GENERICTYPE_GTY.GTY_OI_ID 
                                            where  GTY_BL_ISBASETYPE = 0 and GTG_OI_IDEXT = '{0}' ", pIDExtern.ToString());
            // A non-empty filter is a prefix match on the name, with apostrophes doubled.
            if (pFilter != string.Empty)
                o_sb_select.AppendFormat(" and GTY_SL_NAME like '{0}%' ", EscapeSqlValue(pFilter));

            o_listeNode.LoadBySQL(o_sb_select.ToString(), GenericTypeClass.ColumnNames.Name);
            return o_listeNode;
        }

        /// <summary>
        /// Double les apostrophes d'une valeur insérée dans une clause SQL
        /// </summary>
        /// <param name="i_value">Valeur à protéger</param>
        /// <returns>La valeur protégée, null si la valeur est null</returns>
        private static string EscapeSqlValue(string i_value)
        {
            // Doubling quotes keeps the value inside its SQL literal, so l'eau becomes l''eau. A
            // null value returns null.
            return i_value == null ? null : i_value.Replace("'", "''");
        }
        #endregion

        #region Méthodes de suppression d'objet générique
        /// <summary>
        /// Supprime un  objet générique
        /// </summary>
        /// <param name="p_ObjectId">GUID de l'élement à supprimer</param>
        public void DeleteObject(Guid p_ObjectId)
        {
            // Nothing is attempted when this type has no objects loaded.
            if (Objects.Count > 0)
            {
                GenericObject o_GenericObject = new GenericObject(Objects, p_ObjectId);
                o_GenericObject.Delete();
            }

        }
        #endregion


        #region Collections d'attributs du type
        /// <summary>
        /// Collection des attributs de ce type.
        /// <see cref="GenericAttribute"/>
        /// </summary>
        public GenericAttributeClass Attributes
        {
            get
            {
                LoadAttributes(false);
                return _attributes;
            }
        }

        GenericAttributeClass _attributes;

        /// <summary>
        /// Les attributs en cache comprennent ceux des types parents
        /// </summary>
        bool _b_attributesIncludeParent = false;

        /// <summary>
        /// The cached attributes are tied to the mode they were loaded in, which
        /// _b_attributesIncludeParent records. The component table copy is reused only when the
        /// mode matches and it has at least one row. A change of mode forces a reload. The
        /// Attributes property always asks for own attributes only, so reading it after
        /// GetAttributes(true) reloads without the parents' attributes.
        /// </summary>
        private void LoadAttributes(bool i_includedParent)
        {


            if (i_includedParent == _b_attributesIncludeParent && _ht_composants.ContainsKey("T_GENERICATTRIBUTE_GAT") && ((GenericAttributeClass)_ht_composants["T_GENERICATTRIBUTE_GAT"]).Count > 0)
                _attributes = (GenericAttributeClass)_ht_composants["T_GENERICATTRIBUTE_GAT"];
            else if (_attributes == null || i_includedParent != _b_attributesIncludeParent)
            {
                // The flag is set before loading, so that afterwards it describes what _attributes
                // holds.
                _b_attributesIncludeParent = i_includedParent;
                _attributes = new GenericAttributeClass(Class._s_section_name);
                LoadComponent(_attributes, "GTY_OI_ID", "GAT_NM_ORDER");

                // Attributs qu'il faut aussi joindre
                if (i_includedParent)
                {
                    GenericTypeClass o_types = getAllParentTypes(false);
                    foreach (GenericType o_type in o_types)
                    {
                        GenericAttributeClass o_attributesOfParent = new GenericAttributeClass(Class._s_section_name);

                        // Each parent loads its attributes keyed on its own GTY_OI_ID and ordered
                        // by GAT_NM_ORDER, and these are then merged into this type's collection.
                        o_type.LoadComponent(o_attributesOfParent, "GTY_OI_ID", "GAT_NM_ORDER");

                        // Unir avec les attributs actuels
                        _attributes.Union(o_attributesOfParent);
                    }
                }
            }
        }

        /// <summary>
        /// Renvoi l'attribut du type s'il existe
        /// </summary>
        /// <param name="i_Oid">Id de l'attribut</param>
        /// <returns>L'attribut trouvé</returns>
        public GenericAttribute GetAttribute(Guid i_Oid)
        {
            // The lookup covers this type's own attributes only, not those inherited from parents.
            return new GenericAttribute(Attributes, i_Oid);
        }

        /// <summary>
        /// Renvoi l'attribut du type s'il existe
        /// </summary>
        /// <param name="i_attributeName">Nom de l'attribut</param>
        /// <returns>L'attribut trouvé</returns>
        public GenericAttribute GetAttribute(String i_attributeName)
        {
            // The lookup is an exact match on GAT_SL_NAME among this type's own attributes only.
            GenericAttribute o_attribut = new GenericAttribute(Attributes);
            ArrayList o_lstColumn = new ArrayList();
            ArrayList o_lstValeurs = new ArrayList();
            o_lstColumn.Add("GAT_SL_NAME");
            o_lstValeurs.Add(i_attributeName);
            o_attribut.Load(o_lstColumn, o_lstValeurs);
            return o_attribut;
        }

        /// <summary>
        /// Collection des attributs liés à ce type
        /// </summary>
        /// <param name="i_includedParent">Détermine si on renvoi les attributs des types parents ou non</param>
        /// <returns>La collection des attributs</returns>
        public GenericAttributeClass GetAttributes(bool i_includedParent)
        {
            LoadAttributes(i_includedParent);
            return _attributes;
        }
        #region Attributes Management
        /// <summary>
        /// Collection des attributs unique de ce type.
        /// </summary>
        /// <param name="i_includedParent">Détermine si on renvoi les attributs des types parents ou non</param>
        /// <returns>La collection des attributs</returns>
        public GenericAttributeClass GetNotMultivaluateAttributes(bool i_includedParent)
        {
            LoadAttributes(i_includedParent);
            GenericAttributeClass o_attribute = new GenericAttributeClass(_attributes._s_section_name);
            // A null cardinality is read as '0,1', so attributes with no cardinality count as
            // single-valued. Only those stored as exactly '0,n' are left out.
            _attributes.GetChild(o_attribute, "isnull(GAT_SL_CARDINALITE,'0,1')<>'0,n'");
            return o_attribute;
        }

        /// <summary>
        /// Supprimer un attribut
        /// </summary>
        /// <param name="p_AttributeId">Id de l'attribut à supprimer</param>
        public void DeleteAttribute(Guid p_AttributeId)
        {
            GenericAttribute o_GenericAttribute = new GenericAttribute(Attributes, p_AttributeId);
            o_GenericAttribute.Delete();
        }

        #endregion
        #endregion

        #region Collections méthodes
        /// <summary>
        /// Collection des méthodes associées à ce type.
        /// <see cref="GenericMethod"/>
        /// </summary>
        public GenericMethodTypeClass MethodsType
        {
            get
            {
                if (_ht_composants.ContainsKey("T_GENERICMETHODTYPE_GMT") && ((GenericMethodTypeClass)_ht_composants["T_GENERICMETHODTYPE_GMT"]).Count > 0)
                    _methodsType = (GenericMethodTypeClass)_ht_composants["T_GENERICMETHODTYPE_GMT"];
                else if (_methodsType == null)
                {
                    _methodsType = new GenericMethodTypeClass(Class._s_section_name);
                    LoadComponent("GTY_OI_ID='" + Oid.ToString() + "'", string.Empty, _methodsType);
                }

                return _methodsType;
            }
        }

        /// <summary>
        /// Renvoi toutes les méthodes génériques associées a ce type
        /// </summary>
        /// <returns>La collection des méthodes</returns>
        public GenericMethodClass GetMethods()
        {
            // Callers get null when the association collection is not valid.
            if (MethodsType.IsValid)
            {
                // The clause is appended straight after the column name, so it must carry its own
                // operator.
                string s_clause = BuildClauseIn(MethodsType, GenericMethodTypeClass.ColumnNames.MethodId);
                GenericMethodClass o_methods = new GenericMethodClass(Class._s_section_name);
                o_methods.Load("GME_OI_ID" + s_clause, "GME_SL_NAME");
                return o_methods;
            }
            else
                return null;
        }

        /// <summary>
        /// Renvoi une méthode associée a ce type
        /// </summary>
        /// <param name="i_Name">Nom de la méthode</param>
        /// <returns>L'objet générique renvoyé</returns>
        public GenericMethod GetMethod(String i_Name)
        {
            GenericMethodClass o_methods = GetMethods();
            // The empty Guid only creates the object; the name filter below selects the actual
            // row.
            GenericMethod o_method = new GenericMethod(o_methods, System.Guid.Empty);
            Dictionary<String, Object> o_filtre = new Dictionary<string, object>();
            o_filtre.Add("GME_SL_NAME", i_Name);
            o_method.Load(o_filtre);
            return o_method;
        }
        /// <summary>
        /// Renvoi une méthode associée a ce type
        /// </summary>
        /// <param name="i_Oid">Id de la méthode</param>
        /// <returns>L'objet générique renvoyé</returns>
        public GenericMethod GetMethod(Guid i_Oid)
        {
            GenericMethodClass o_methods = GetMethods();
            GenericMethod o_method = new GenericMethod(o_methods, i_Oid);
            return o_method;
        }

        /// <summary>
        ///  Supprimer la méthode associée à ce type
        /// </summary>
        /// <param name="p_MethodId">Id de la méthode</param>
        public void DeleteMethod(Guid p_MethodId)
        {
            if (MethodsType.Count > 0)
            {
                // The key order here is (method, type), the reverse of the group link.
                GenericMethodType o_GenericMethod = new GenericMethodType(MethodsType, new object[] { p_MethodId, Oid });
                o_GenericMethod.Delete();
            }
        }

        /// <summary>
        /// Ajouter une méthode à ce type
        /// </summary>
        /// <param name="p_MethodId">Id de la méthode</param>
        public void AddMethod(Guid p_MethodId)
        {
            if (MethodsType.IsValid)
            {
                GenericMethodType o_Gmt = new GenericMethodType(MethodsType, new object[] { p_MethodId, Oid });
                if (!o_Gmt.IsValid)
                {
                    o_Gmt.TypeId = Oid;
                    o_Gmt.MethodId = p_MethodId;
                }
            }
        }

        #endregion

        GenericPipelineTypeClass _pipelinesType;
        /// <summary>
        /// Collection des associations pipelines - type de ce type.
        /// </summary>
        public GenericPipelineTypeClass PipelinesType
        {
            get
            {
                if (_ht_composants.ContainsKey("T_GENERICPIPELINETYPE_GPT") && ((GenericPipelineTypeClass)_ht_composants["T_GENERICPIPELINETYPE_GPT"]).Count > 0)
                    _pipelinesType = (GenericPipelineTypeClass)_ht_composants["T_GENERICPIPELINETYPE_GPT"];
                else if (_pipelinesType == null)
                {
                    _pipelinesType = new GenericPipelineTypeClass(Class._s_section_name);
                    LoadComponent("GTY_OI_ID='" + Oid.ToString() + "'", string.Empty, _pipelinesType);
                }

                return _pipelinesType;
            }
        }


        /// <summary>
        /// Renvoi tous les pipelines génériques associés a ce type
        /// </summary>
        /// <returns>La collection des pipelines</returns>
        public Pipeline.GenericPipelineClass GetPipelines()
        {
            if (PipelinesType.IsValid)
            {
                // This uses the _pipelinesType field directly and relies on the PipelinesType read
                // just above having filled it.
                string s_clause = BuildClauseIn(_pipelinesType, "GPI_OI_ID");
                Pipeline.GenericPipelineClass o_Pipelines = new Pipeline.GenericPipelineClass(Class._s_section_name);
                o_Pipelines.Load("GPI_OI_ID" + s_clause, "GPI_SL_NAME");
                return o_Pipelines;
            }
            else
                return null;
        }
        /// <summary>
        /// Renvoi un pipeline associé a ce type
        /// </summary>
        /// <param name="i_Name">Nom du pipeline</param>
        /// <returns>Le pipeline générique renvoyé</returns>
        public Pipeline.GenericPipeline GetPipeline(String i_Name)
        {
            Pipeline.GenericPipelineClass o_Pipelines = GetPipelines();
            // The empty Guid only creates the object; the name filter below selects the pipeline.
            Pipeline.GenericPipeline o_Pipeline = new Pipeline.GenericPipeline(o_Pipelines, System.Guid.Empty);
            Dictionary<String, Object> o_filtre = new Dictionary<string, object>();
            o_filtre.Add("GPI_SL_NAME", i_Name);
            o_Pipeline.Load(o_filtre);
            return o_Pipeline;
        }



        /// <summary>
        ///  Supprimer le pipeline associé à ce type
        /// </summary>
        /// <param name="p_PipelineId">Id du pipeline</param>
        public void DeletePipeline(Guid p_PipelineId)
        {
            if (PipelinesType.Count > 0)
            {
                GenericPipelineType o_GenericPipeline = new GenericPipelineType(PipelinesType, new object[] { p_PipelineId, Oid });
                o_GenericPipeline.Delete();
            }
        }

        /// <summary>
        /// Ajouter un pipeline à ce type
        /// </summary>
        /// <param name="p_PipelineId">Id du pipeline</param>
        public void AddPipeline(Guid p_PipelineId)
        {
            // The key order is (pipeline, type), matching the method link.
            GenericPipelineType o_Gpt = new GenericPipelineType(PipelinesType, new object[] { p_PipelineId, Oid });
            if (!o_Gpt.IsValid)
            {
                o_Gpt.TypeId = Oid;
                o_Gpt.PipelineId = p_PipelineId;
            }
        }
        #endregion
        #region Recherche d'informations
        /// <summary>
        /// Renvoi le type générique parent
        /// </summary>
        /// <param name="i_type">Type dont on cherche le parent</param>
        /// <param name="i_section">Section</param>
        public static GenericTypeClass GetParentType(GenericType i_type, String i_section)
        {
            GenericTypeClass o_types = new GenericTypeClass(i_section);
            // A type without a parent yields an empty collection without any query.
            if (i_type.ParentTypeId.HasValue)
                o_types.Load(GenericTypeClass.ColumnNames.TypeId + "='" + i_type.ParentTypeId.ToString() + "'", string.Empty);
            return o_types;
        }
        /// <summary>
        /// Renvoi les types génériques enfants
        /// </summary>
        /// <param name="i_type">Type dont on cherche les enfants</param>
        /// <param name="i_section">Section</param>
        static GenericTypeClass GetChildTypes(GenericType i_type, String i_section)
        {
            GenericTypeClass o_types = new GenericTypeClass(i_section);
            // Only direct children are returned; getAllChildTypes handles deeper levels.
            o_types.Load(GenericTypeClass.ColumnNames.ParentTypeId + "='" + i_type.Oid.ToString() + "'", string.Empty);
            return o_types;
        }
        /// <summary>
        /// Renvoi le type générique parent
        /// </summary>
        public GenericType GetParentType()
        {
            GenericTypeClass o_types = GetParentType(this, Class._s_section_name);
            // This returns null when the type has no parent.
            if (o_types.IsValid && o_types.Count > 0)
            {
                GenericType o_type = new GenericType(o_types, Guid.Empty);
                o_types.GetFirstObject(o_type);
                return o_type;
            }
            return null;
        }
        /// <summary>
        /// Renvoi les types génériques enfants
        /// </summary>
        public GenericTypeClass getAllChildTypes()
        {
            // Each child's own descendants are fetched recursively, so the depth of recursion
            // equals the depth of the type tree. Parent links must not form a cycle, or this never
            // ends. The foreach enumerates the child list read on this line; reassigning o_types
            // inside the loop does not change what is being enumerated, because C# evaluates the
            // foreach expression once. The loop stops at the first invalid child.
            GenericTypeClass o_types = GetChildTypes(this, Class._s_section_name);
            GenericTypeClass o_types_temp = null;
            if (o_types.IsValid && o_types.Count > 0)
            {
                foreach (GenericType o_type in o_types)
                {
                    if (o_type.IsValid)
                    {
                        o_types_temp = o_type.getAllChildTypes();
                        if (o_types_temp.IsValid && o_types_temp.Count > 0)
                        {
                            o_types_temp.Union(o_types);
                            o_types = o_types_temp;
                        }
                    }
                    else
                        break;
                }
            }
            return o_types;
        }
        /// <summary>
        /// Renvoi tous les types génériques parents
        /// </summary>
        /// <param name="i_includedCurrentType">Détermine si on doit renvoyer le type courant ou non</param>
        public GenericTypeClass getAllParentTypes(bool i_includedCurrentType)
        {
            // This walks upward one parent at a time until a type has no parent, so the parent
            // chain must be acyclic. LoadAttributes passes false here so that the current type's
            // own attributes, which it has already loaded, are not added a second time.
            GenericTypeClass o_types = GetParentType(this, Class._s_section_name);
            GenericTypeClass o_types_temp = null;
            if (o_types.IsValid && o_types.Count > 0)
            {
                GenericType o_type = new GenericType(o_types, Guid.Empty);
                o_types.GetFirstObject(o_type);
                while (true)
                {
                    if (o_type.IsValid)
                    {
                        o_types_temp = GetParentType(o_type, Class._s_section_name);
                        if (o_types_temp.IsValid && o_types_temp.Count > 0)
                        {
                            o_type = new GenericType(o_types, Guid.Empty);
                            o_types_temp.GetFirstObject(o_type);
                            o_types_temp.Union(o_types);
                            o_types = o_types_temp;
                        }
                        else
                            break;
                    }
                    else
                        break;
                }
            }
            // When requested, the collection this instance belongs to is merged in as well.
            if (i_includedCurrentType)
                o_types.Union(base.Class);
            return o_types;
        }
        /// <summary>
        /// Renvoi tous les types parents par rapport a un type
        /// </summary>
        /// <param name="i_section">Section</param>
        /// <param name="i_typeName">Nom du type</param>
        public static GenericTypeClass GetAllParentTypes(string i_section, string i_typeName)
        {
            GenericTypeClass o_types = new GenericTypeClass(i_section);
            // The name is upper-cased before it is quoted, so stored type names are expected in
            // upper case. A null name throws on ToUpper.
            o_types.Load(GenericTypeClass.ColumnNames.Name + "='" + EscapeSqlValue(i_typeName.ToUpper()) + "'", string.Empty);
            GenericType o_type = new GenericType(o_types, Guid.Empty);
            o_types.GetFirstObject(o_type);
            // When no type has that name, the empty collection loaded above is returned.
            if (o_type.IsValid)
                return o_type.getAllParentTypes(true);
            return o_types;
        }
        /// <summary>
        /// Charge les objets
        /// </summary>
        public void LoadComponents()
        {
            // Reading each property forces its collection to load; the locals themselves are not
            // used.
            GenericMethodTypeClass o_methodType = MethodsType;
            GenericObjectClass o_objects = Objects;
            GenericPipelineTypeClass o_pipelineType = PipelinesType;
            GenericTypeGroupClass o_groupType = GroupsType;
            GenericAttributeClass o_attribute = Attributes;
        }

        /// <summary>
        ///  Détruit l'objet et ses enfants en base
        /// </summary>
        public override void Delete()
        {
            // The children must be loaded before base.Delete runs, so this order matters.
            LoadComponents();
            base.Delete();
        }
        /// <summary>
        /// Check if a value is correct for this type
        /// </summary>
        /// <param name="i_value">Value to check</param>
        /// <returns>True if it's ok</returns>
        public Boolean CheckAttributeValue(Object i_value)
        {
            // Only the INT, DECIMAL and DATE type names are checked. Any other name, a null value
            // or a value whose text is empty is accepted. A failed conversion returns false,
            // whatever the exception. For example, "3000000000" overflows Int32, so INT rejects
            // it. Decimal and date parsing of strings follows the current culture, so "1,5" may
            // pass or fail depending on that culture.
            try
            {
                if (i_value != null)
                {
                    switch (Name.ToUpper())
                    {
                        // Entier
                        case "INT":
                            if ((i_value.ToString() != string.Empty))
                            {
                                // The converted value is discarded; only whether the conversion
                                // throws matters.
                                int i = Convert.ToInt32(i_value);
                            }
                            break;
                        // Décimal
                        case "DECIMAL":
                            if ((i_value.ToString() != string.Empty))
                            {
                                decimal d = Convert.ToDecimal(i_value);
                            }
                            break;
                        // Date
                        case "DATE":
                            if ((i_value.ToString() != string.Empty))
                            {
                                DateTime dt = Convert.ToDateTime(i_value);
                            }
                            break;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///  Renvoi le type par rapport a son nom
        /// </summary>
        /// <param name="i_Section">Section</param>
        /// <param name="i_UniqueTypeName">Nom du type à trouver</param>
        public static GenericType GetTypeByName(string i_Section, String i_UniqueTypeName)
        {
            GenericTypeClass o_types = new GenericTypeClass(i_Section);
            // The name is upper-cased like in GetAllParentTypes. If nothing matches, the returned
            // type is not valid, not null.
            o_types.Load("GTY_SL_NAME='" + EscapeSqlValue(i_UniqueTypeName.ToUpper()) + "'", string.Empty);
            GenericType o_type = new GenericType(o_types, Guid.Empty);
            o_types.GetFirstObject(o_type);
            return o_type;
        }
        #endregion

        #region Attributs
        /// <summary>
        /// Nom du type générique.<br/> <b>Valeur par défaut: String.Empty</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GTY_SL_NAME du type T_GENERICTYPE_GTY
        /// </remarks> 
        public String Name
        {
            get
            {
                return (String)GetAttribute(GenericTypeClass.ColumnNames.Name, string.Empty);
            }
            set
            {
                SetAttribute(GenericTypeClass.ColumnNames.Name, value);
            }
        }
        /// <summary>
        /// Nom d'affichage du type générique.<br/> <b>Valeur par défaut: String.Empty</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GTY_SL_DISPLAYNAME du type T_GENERICTYPE_GTY
        /// </remarks> 
        public String DisplayName
        {
            get
            {
                return (String)GetAttribute(GenericTypeClass.ColumnNames.DisplayName, string.Empty);
            }
            set
            {
                SetAttribute(GenericTypeClass.ColumnNames.DisplayName, value);
            }
        }

        /// <summary>
        /// GUID du type parent du type générique.<br/> <b>Valeur par défaut: null</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GTY_OI_IDTYPEPARENT du type T_GENERICTYPE_GTY
        /// </remarks> 
        public Guid? ParentTypeId
        {
            get
            {
                // This returns null when the column has no value.
                return (Guid?)GetAttribute(GenericTypeClass.ColumnNames.ParentTypeId, null);
            }
            set
            {
                // A null value is stored as DBNull.Value, so the column is written as SQL NULL.
                if (!value.HasValue)
                    SetAttribute(GenericTypeClass.ColumnNames.ParentTypeId, DBNull.Value);
                else
                    SetAttribute(GenericTypeClass.ColumnNames.ParentTypeId, value);
            }

        }



        /// <summary>
        /// Date de création du type générique.<br/> <b>Valeur par défaut: DateTime.MinValue</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GTY_DT_CREATED du type T_GENERICTYPE_GTY
        /// </remarks> 
        public DateTime DateCreated
        {
            get
            {
                return (DateTime)GetAttribute(GenericTypeClass.ColumnNames.DateCreated, DateTime.MinValue);
            }
            set
            {
                SetAttribute(GenericTypeClass.ColumnNames.DateCreated, value);
            }
        }

        /// <summary>
        /// Date de mise à jour du type générique.<br/> <b>Valeur par défaut: DateTime.MinValue</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GTY_DT_UPDATED du type T_GENERICTYPE_GTY
        /// </remarks> 
        public DateTime DateUpdated
        {
            get
            {
                return (DateTime)GetAttribute(GenericTypeClass.ColumnNames.DateUpdated, DateTime.MinValue);
            }
            set
            {
                SetAttribute(GenericTypeClass.ColumnNames.DateUpdated, value);
            }
        }

        /// <summary>
        /// Est un type de base (ne peut etre affecté).<br/> <b>Valeur par défaut: false</b>
        /// </summary>
        /// <remarks>
        /// Cette colonne correspond au champ GTY_BL_ISBASETYPE du type T_GENERICTYPE_GTY
        /// </remarks> 
        public Boolean IsBaseType
        {
            get
            {
                return (Boolean)GetAttribute(GenericTypeClass.ColumnNames.IsBaseType, false);
            }
            set
            {
                SetAttribute(GenericTypeClass.ColumnNames.IsBaseType, value);
            }
        }
        #endregion

        #region Constructeur de sérialisation
        public GenericType(SerializationInfo info, StreamingContext context) : base(info, context)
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
        public GenericType(GenericTypeClass p_o_Class) : base(p_o_Class) { }



        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="pOid">GUID du type</param>
        /// <param name="p_s_section_name">Nom de la section où il est définit</param>
        public GenericType(System.Guid pOid, String p_s_section_name) : base(GenericTypeClass.TableName, GenericTypeClass.PrimaryKeyName, p_s_section_name, pOid, string.Empty) { }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_o_Class">Classe propritaire de l'elements</param>
        /// <param name="p_o_PkValue">Valeur de la clef primaire de l'élements</param>
        public GenericType(GenericTypeClass p_o_Class, object p_o_PkValue) : base(p_o_Class, p_o_PkValue)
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
            // Repeated calls do nothing here, and base.Dispose runs only on the first call.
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
