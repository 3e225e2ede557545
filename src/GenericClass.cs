/*
 * Represents one stored generic class and its link sets to groups, objects, methods and pipelines.
 * Each link set is a lazily loaded collection that prefers a non-empty entry already held in
 * _ht_composants. The Add and Delete methods build a link row from a composite key, then either
 * fill in its key fields or delete it. Query helpers reach the objects, methods and pipelines
 * through those links and walk the GNC_OI_PARENTCLASS column up to ancestors or down to
 * descendants. Delete forces every link set to load before it defers to the base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;

using Melreza.Data.Persistance;
using Melreza.Data.Generic.Pipeline;


namespace Melreza.Data.Generic
{
    /// <summary> 
    /// TGenericClass.
    /// </summary> 
    [Serializable]
    public class GenericClass : TPersistObject
    {
		/// <summary> 
        /// Constructeur de validation.  
        /// </summary> 
        /// <param name="p_o_Class">Classe de la classe.</param>
        public GenericClass(GenericClassClass p_o_Class) : base(p_o_Class)
        {
		}


		/// <summary> 
        /// Constructeur de chargement.  
        /// </summary> 
        /// <param name="pOid">Identifiant.</param> 
        /// <param name="p_s_section_name">Nom de la section de données.</param> 
        public GenericClass(Guid pOid, string p_s_section_name)
            : base("T_GENERICCLASS_GNC", "GNC_OI_ID", p_s_section_name, pOid, string.Empty)
        {
		}


		/// <summary> 
        /// Constructeur de chargement.  
        /// </summary> 
        /// <param name="p_o_Class">Classe de la classe.</param> 
        /// <param name="p_o_PkValue">Identifiant.</param> 
		public GenericClass(GenericClassClass p_o_Class, object p_o_PkValue) : base(p_o_Class, p_o_PkValue)
        {
		}
        #region Deserialization et Seralization

        /// <summary>
        /// Deserialization constructor; all state is restored by the base class.
        /// </summary>
        public GenericClass(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
	    /// <summary>
	    /// Forwards to the base serializer because the class keeps its columns in the base
	    /// attribute store.
	    /// </summary>
	    public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion Deserialization et Seralization
        #region Attributs



		/// <summary>Accesseur de l'attribut Name de l'objet.</summary>
		public string Name
		{
			// The empty-string fallback means callers never receive null for a missing name.
			get { return (string) GetAttribute("GNC_SL_NAME", string.Empty); }
			set { SetAttribute("GNC_SL_NAME", value); }
		}


		/// <summary>Accesseur de l'attribut DisplayName de l'objet.</summary>
		public string DisplayName
		{
			get { return (string) GetAttribute("GNC_SL_DISPLAYNAME", string.Empty); }
			set { SetAttribute("GNC_SL_DISPLAYNAME", value); }
		}


        /// <summary>Accesseur de l'attribut ParentClassId de l'objet.</summary>
        public Guid? ParentClassId
        {
            // A null fallback yields null for a root class that has no parent. The setter writes
            // DBNull.Value for null, so the column is cleared to database null.
            get { return (Guid?)GetAttribute("GNC_OI_PARENTCLASS", null); }
            set { if (!value.HasValue) SetAttribute("GNC_OI_PARENTCLASS", DBNull.Value); 
                  else SetAttribute("GNC_OI_PARENTCLASS", value); }
        }
        
        
		/// <summary>Accesseur de l'attribut DateCreated de l'objet.</summary>
		public DateTime DateCreated
		{
			// DateTime.MinValue stands in for a missing date, so callers test against it rather
			// than against null.
			get { return (DateTime) GetAttribute("GNC_DT_CREATED", DateTime.MinValue); }
			set { SetAttribute("GNC_DT_CREATED", value); }
		}


		/// <summary>Accesseur de l'attribut DateUpdated de l'objet.</summary>
		public DateTime DateUpdated
		{
			get { return (DateTime) GetAttribute("GNC_DT_UPDATED", DateTime.MinValue); }
			set { SetAttribute("GNC_DT_UPDATED", value); }
		}


		/// <summary>Accesseur de l'attribut ClassId de l'objet.</summary>
		public Guid ClassId
		{
			// Mirrors the GNC_OI_ID column; Guid.Empty is returned when it is absent.
			get { return (Guid) GetAttribute("GNC_OI_ID", Guid.Empty); }
			set { SetAttribute("GNC_OI_ID", value); }
		}
		#endregion Attributs
        #region Composites


		// - Composite : Groups
        private GenericClassGroupClass _groupsClass = null;


        /// <summary>Accesseur du composant Groupss.</summary>
        public GenericClassGroupClass GroupsClass
		{
			get
            {
                // A non-empty collection already registered in _ht_composants always wins. An
                // empty registered entry is ignored and falls through to the cached field.
                if ( _ht_composants.ContainsKey("T_GENERICCLASSGROUP_GNG") && (((GenericClassGroupClass)_ht_composants["T_GENERICCLASSGROUP_GNG"]).Count > 0))
                {
                    _groupsClass = (GenericClassGroupClass)_ht_composants["T_GENERICCLASSGROUP_GNG"];
                }
                else 
                {
                    // Loads once, filtered on GNC_OI_ID = this Oid. Later reads reuse the field
                    // unless _ht_composants gains a non-empty entry.
                    if (_groupsClass == null)
                    {
                        _groupsClass = new GenericClassGroupClass(Class._s_section_name);
                        LoadComponent("GNC_OI_ID" + "='" + Oid + "'", string.Empty, _groupsClass);
                    }
                }
                return _groupsClass;
			}
		}

        /// <summary>Méthode de suppression d'un composant Group dans la collection des groupes</summary>
        public void DeleteGroup(Guid p_GroupId)
        {
            // Skips the delete when the link set is empty. The group link key order is (class Oid,
            // group id), the reverse of the object, method and pipeline links below.
            if (GroupsClass.Count > 0)
            {
                GenericClassGroup tmpGeneric = new GenericClassGroup(GroupsClass, new object[] { this.Oid, p_GroupId});
                tmpGeneric.Delete();
            }
        }
        
		/// <summary>Méthode d'ajout d'un groupe d'id p_GroupId de l'objet.</summary>
		public void AddGroup(Guid p_GroupId)
		{
			if (GroupsClass.IsValid)
            {
				// Loads the existing link by its composite key; when none exists the instance is
				// invalid and only its key fields are filled.
				GenericClassGroup l_o_Group = new GenericClassGroup(GroupsClass, new object[] { this.Oid, p_GroupId});
                if (!l_o_Group.IsValid)
                {
                    l_o_Group.ClassId = this.Oid;
                    l_o_Group.GroupId = p_GroupId;
                }
			}
		}


        /// <summary> Méthode de chargement des objets de la classe à partir du paramètre de filtre i_filter.</summary>
        /// <param name="i_filter">Filter.</param>
        /// <returns>DataTable des objets.</returns>
        public DataTable GetObjects(string i_filter)
        {
            // Restricts the rows to this class. For example, the filter "O'B" adds AND GNO_SL_CODE
            // like 'O''B%', with single quotes doubled for the SQL literal.
            string l_customFilter = "GNC_OI_ID" + "='" + this.Oid + "'";
            // A null filter is not equal to string.Empty, so it passes the test, and the ?? turns
            // it into like '%', which matches every code. Only an exact empty string skips the
            // code condition.
            if(i_filter != string.Empty) l_customFilter = l_customFilter + " AND " + "GNO_SL_CODE" + " like '" + (i_filter ?? string.Empty).Replace("'", "''") + "%'";
            TDAL DBExecute = new TDAL(Class._s_section_name);
            // Returns distinct objects linked to this class, joined with their type name and
            // ordered by most recently updated first.
            return DBExecute.LoadDataTableBySQL(@"SELECT distinct GNO.GNO_OI_ID, GNO_SL_CODE,GNO_NM_VERSION,GNO_DT_UPDATED, GTY_SL_NAME 
                            from  T_GENERICOBJECT_GNO GNO(nolock)
                            inner join T_GENERICTYPE_GTY GTY(nolock) on  GNO.GTY_OI_ID=GTY.GTY_OI_ID
                            inner join T_GENERICOBJECTCLASS_GOC GOC(nolock) on GNO.GNO_OI_ID=GOC.GNO_OI_ID
                            WHERE   " + l_customFilter + " ORDER BY GNO_DT_UPDATED DESC", -1, -1);
        }
        public GenericObjectClass GetObjects()
        {
            if (this.ObjectsClass.IsValid)
            {
                // The text returned by BuildClauseIn is appended directly to the column name to
                // form the filter, and the results are sorted by GNO_SL_CODE. The method returns
                // null when the link set is not valid.
                string l_ids = BuildClauseIn(this.ObjectsClass, "GNO_OI_ID");
                GenericObjectClass returnClass = new GenericObjectClass(Class._s_section_name);
                returnClass.Load("GNO_OI_ID" + l_ids, "GNO_SL_CODE");
                return returnClass;
            }
            else return null;
        }
        public static GenericObjectClass GetObjects(string i_Section, string i_UniqueClassName)
        {
            // Looks the class up by name. When that lookup fails, an empty loaded collection is
            // returned instead of null. The instance overload can still return null when the class
            // exists but its object links are not valid.
            GenericClass l_class = GetClassByName(i_Section, i_UniqueClassName);
            if (l_class.IsValid)
                return l_class.GetObjects();
            else
            {
                GenericObjectClass retVal = new GenericObjectClass(i_Section);
                retVal.LoadEmpty();
                return retVal;
            }
        }

		// - Composite : Objecs
        private GenericClassObjectClass _objectsClass = null;


        /// <summary>Accesseur du composant Objects.</summary>
        public GenericClassObjectClass ObjectsClass
		{
			get
            {
                // Same preference rule as GroupsClass: a non-empty entry in _ht_composants wins
                // over the cached field.
                if (_ht_composants.ContainsKey("T_GENERICOBJECTCLASS_GOC") && (((GenericClassObjectClass)_ht_composants["T_GENERICOBJECTCLASS_GOC"]).Count > 0))
                {
                    _objectsClass = (GenericClassObjectClass)_ht_composants["T_GENERICOBJECTCLASS_GOC"];
                }
                else 
                {
                    if (_objectsClass == null)
                    {
                        _objectsClass = new GenericClassObjectClass(Class._s_section_name);
                        // Unlike the other link sets, this call passes no explicit GNC_OI_ID
                        // filter; the overload that takes only a collection does the loading.
                        LoadComponent(_objectsClass, string.Empty);
                    }
                }
                return _objectsClass;
			}
		}

        /// <summary>Méthode de suppression d'un composant Object dans la collection des objets</summary>
        public void DeleteObject(Guid p_ObjectId)
        {
            if (ObjectsClass.Count > 0)
            {
                // Object links are keyed (object id, class Oid), the reverse of group links.
                GenericClassObject tmpGeneric = new GenericClassObject(ObjectsClass, new object[] { p_ObjectId, this.Oid });
                tmpGeneric.Delete();
            }
        }


		/// <summary>Méthode d'ajout d'un objet d'id p_ObjectId de l'objet.</summary>
		public void AddObject(Guid p_ObjectId)
		{
            // Unlike AddGroup and AddMethod, this does not first check that the link set is valid.
            // It only fills the keys when no link exists yet.
            GenericClassObject l_o_Group = new GenericClassObject(ObjectsClass, new object[] { p_ObjectId, this.Oid });
            if (!l_o_Group.IsValid)
            {
                l_o_Group.ObjectId = p_ObjectId;
                l_o_Group.ClassId = this.Oid;
            }
		}


        public  bool HasChildrenClasses()
        {
            GenericClassClass retVal = new GenericClassClass(Class._s_section_name);
            // Runs one query for direct children, so it is true when at least one class names this
            // one as its parent.
            retVal.Load("GNC_OI_PARENTCLASS" + "='" + this.Oid + "'", string.Empty);
            
            return retVal.Count > 0;
        }

        public static GenericClassClass GetParentClasse(GenericClass i_class, string i_section)
        {
       
            
            GenericClassClass retVal = new GenericClassClass(i_section);
            // A class without a parent gets an empty loaded collection, so callers always receive
            // a usable collection and test Count.
            if(i_class.ParentClassId.HasValue)
                retVal.Load("GNC_OI_ID" + "='" + i_class.ParentClassId.ToString() + "'", string.Empty);
            else
                retVal.LoadEmpty();

            return retVal;
        }

        
        private static GenericClassClass GetChildClasses(GenericClass i_class, string i_section)
        {
            GenericClassClass retVal = new GenericClassClass(i_section);
            // Returns only direct children; GetAllChildClasses recurses over these.
            retVal.Load("GNC_OI_PARENTCLASS" + "='" + i_class.Oid + "'", string.Empty);
            
            return retVal;
        }

        public GenericClass GetParentClasse()
        {
            GenericClassClass retVal =  GetParentClasse(this, Class._s_section_name);

            // The parent row is copied into a fresh GenericClass with GetFirstObject. The result
            // is null when the class has no parent.
            if (retVal.IsValid && retVal.Count > 0)
            {
                GenericClass retObj = new GenericClass(retVal, Guid.Empty);
                retVal.GetFirstObject(retObj);
                return retObj;
            }
            else
                return null;
        }

        public GenericClassClass GetAllChildClasses(bool i_includedCurrentClasse)
        {
            GenericClassClass retVal=null;
            if (i_includedCurrentClasse)
            {
                retVal = new GenericClassClass(Class._s_section_name);
                // Including the current class adds the rows of this object's owning collection
                // Class, then its direct children.
                retVal.Union(Class);
                GenericClassClass childClassClass = GetChildClasses(this, Class._s_section_name);
                retVal.Union(childClassClass);
            }
            else
            {
                retVal = GetChildClasses(this, Class._s_section_name);
            }

            GenericClassClass nextClassClass = null;
            if (retVal.IsValid && retVal.Count > 0)
            {               
                // foreach evaluates retVal once, so reassigning retVal inside the loop does not
                // change which collection is iterated. For example, if A has children B and C and
                // B has child D, then visiting B gives [D] unioned with the running set, and the
                // result holds B, C and D. Parent links must not form a cycle, or the recursion
                // does not end.
                foreach (GenericClass tmpClass in retVal)
                {
                     if (tmpClass.IsValid)
                     {
                         nextClassClass = tmpClass.GetAllChildClasses(false);
                         if ( nextClassClass.IsValid && nextClassClass.Count > 0)
                         {
                             nextClassClass.Union(retVal);
                             retVal = nextClassClass;
                         }
                     }
                     else
                     break;
                }
            }

            return retVal;
        }

        public static GenericClassClass GetAllChildClasses( string i_section,
                     string i_applicationName, string i_className)
        {
            // Defaults to including the named class itself in the result.
            return GetAllChildClasses(i_section, i_applicationName, i_className, true);
        }


        public static GenericClassClass GetAllChildClasses(string i_section,
                            string i_applicationName, string i_className, bool i_includedCurrentClass)
        {
            
            GenericClassClass tmpClassClass = new GenericClassClass(i_section);
            // Matches the class name and the application label case-insensitively, because both
            // sides are upper-cased and single quotes in the inputs are doubled.
            tmpClassClass.LoadBySQL(@"select T_GENERICCLASS_GNC.* from T_GENERICCLASS_GNC (nolock)
                                inner join T_GENERICAPPLICATIONCLASS GNCGNA(nolock) on T_GENERICCLASS_GNC.GNC_OI_ID=GNCGNA.GNC_OI_ID 
                                inner join T_GENERICAPPLICATION GNA(nolock) on GNCGNA.GNA_OI_ID=GNA.GNA_OI_ID
                                WHERE  UPPER(GNC_SL_NAME)='"
                          + i_className.ToUpper().Replace("'", "''") + @"' AND UPPER(GNA_SL_LABEL)='" + i_applicationName.ToUpper().Replace("'", "''") + "'", string.Empty);
            GenericClass tmp = new GenericClass(tmpClassClass, Guid.Empty);
            // Only the first matching row is used. When it is not valid, the loaded collection
            // itself is returned as the result.
            tmpClassClass.GetFirstObject(tmp);

            if (tmp.IsValid) 
                return tmp.GetAllChildClasses(i_includedCurrentClass);
            else
                return tmpClassClass;
        }


        public GenericClassClass GetAllParentClasses(bool i_includedCurrentClasse)
        {
            GenericClassClass curentParentClass = GetParentClasse(this, Class._s_section_name);
            GenericClassClass nextParentClass = null;

            if (curentParentClass.IsValid && curentParentClass.Count > 0)
            {
                GenericClass curClass = new GenericClass(curentParentClass, Guid.Empty);
                // curClass starts at the direct parent. Each pass loads the parent of curClass and
                // prepends it with Union, so for C→B→A, called on C, the set grows from [B] to one
                // holding A and B. It stops when a class has no parent, so parent links must not
                // form a cycle.
                curentParentClass.GetFirstObject(curClass);
                while (true)
                {
                    if (curClass.IsValid)
                    {
                        nextParentClass = GetParentClasse(curClass, Class._s_section_name);
                        if (nextParentClass.IsValid && nextParentClass.Count > 0)
                        {
                            // The new instance is owned by the running collection but is then
                            // filled from the first row of nextParentClass, which makes it the
                            // next ancestor to inspect.
                            curClass = new GenericClass(curentParentClass, Guid.Empty);
                            nextParentClass.GetFirstObject(curClass);

                            nextParentClass.Union(curentParentClass);
                            curentParentClass = nextParentClass;
                        }
                        else
                            break;
                    }
                    else
                        break;
                }
            }

            // The current class's owning collection is added last, after the whole ancestor chain.
            if (i_includedCurrentClasse) curentParentClass.Union(this.Class);

            return curentParentClass;
        }

        #endregion Composites
			#region Methodes



		// - Composite : Methodss
        private GenericClassMethodClass _methodsClass = null;
        public GenericClassMethodClass MethodsClass
        {
            get
            {
                // Same lookup rule as the other link sets, using the method link key
                // T_GENERICMETHODCLASS_GMC.
                if (_ht_composants.ContainsKey("T_GENERICMETHODCLASS_GMC") && (((GenericClassMethodClass)_ht_composants["T_GENERICMETHODCLASS_GMC"]).Count > 0))
                {
                    _methodsClass = (GenericClassMethodClass)_ht_composants["T_GENERICMETHODCLASS_GMC"];
                }
                else {
                    if (_methodsClass == null)
                    {
                        _methodsClass = new GenericClassMethodClass(Class._s_section_name);
                        LoadComponent("GNC_OI_ID" + "='" + Oid + "'", string.Empty, _methodsClass);
                    }
                }

                return _methodsClass;
            }
        }

        public GenericMethodClass GetMethods()
        {
            if (MethodsClass.IsValid)
            {
                // Builds the method filter from the link rows and sorts by GME_SL_NAME. The result
                // is null when the link set is not valid.
                string l_ids = BuildClauseIn(MethodsClass, "GME_OI_ID");
                GenericMethodClass returnClass = new GenericMethodClass(Class._s_section_name);
                returnClass.Load("GME_OI_ID" + l_ids, "GME_SL_NAME");
                return returnClass;
            }
            else return null;
        }
        
        public GenericMethod GetMethod(string i_Name)
        {
            GenericMethodClass l_Class = GetMethods();
            // Starts from an empty instance bound to the class's methods, then loads by the
            // GME_SL_NAME filter, so only methods linked to this class can match. Callers check
            // IsValid for a miss.
            GenericMethod l_Method = new GenericMethod(l_Class, Guid.Empty);
            
            Dictionary<string, object> l_Filter = new Dictionary<string, object>();
            l_Filter.Add("GME_SL_NAME",i_Name);
            l_Method.Load(l_Filter);

            return l_Method;
        }

        public GenericMethod GetMethod(Guid i_Oid)
        {
            GenericMethodClass l_Class = GetMethods();
            // Loads the method by id within the collection of this class's linked methods.
            GenericMethod l_Method = new GenericMethod(l_Class, i_Oid);
            return l_Method;
        }

        /// <summary>Méthode de suppression d'un composant Method dans la collection des méthodes</summary>
        public void DeleteMethod(Guid p_MethodId)
        {
            if (MethodsClass.Count > 0)
            {
                // Method links are keyed (method id, class Oid).
                GenericClassMethod tmpGeneric = new GenericClassMethod(MethodsClass, new object[] { p_MethodId, this.Oid });
                tmpGeneric.Delete();
            }
        }

        /// <summary>Méthode d'ajout d'une méthode d'id p_MethodId de l'objet.</summary>
        public void AddMethod(Guid p_MethodId)
        {
            if (MethodsClass.IsValid)
            {
                // Fills ClassId and MethodId only when the link does not already exist.
                GenericClassMethod l_o_Group = new GenericClassMethod(MethodsClass, new object[] { p_MethodId, this.Oid });
                if (!l_o_Group.IsValid)
                {
                    l_o_Group.ClassId = this.Oid;
                    l_o_Group.MethodId = p_MethodId;
                }
            }
        }


        #endregion Methodes
			#region Pipelines

        //Composant PipeLines
        private GenericClassPipelineClass _pipelinesClass=null;
        public GenericClassPipelineClass PipelinesClass
        {
            get
            {
                // Same lookup rule as the other link sets, for pipeline links.
                if (_ht_composants.ContainsKey("T_GENERICPIPELINECLASS_GPC") && (((GenericClassPipelineClass)_ht_composants["T_GENERICPIPELINECLASS_GPC"]).Count > 0))
                {
                    _pipelinesClass = (GenericClassPipelineClass)_ht_composants["T_GENERICPIPELINECLASS_GPC"];
                }
                else {
                    if (_pipelinesClass == null)
                    {
                        _pipelinesClass = new GenericClassPipelineClass(Class._s_section_name);
                        LoadComponent("GNC_OI_ID" + "='" + Oid + "'", string.Empty, _pipelinesClass);
                    }
                }

                return _pipelinesClass;
            }
        }

        public GenericPipelineClass GetPipelines()
        {
            if (PipelinesClass.IsValid)
            {
                // Reading _pipelinesClass here is equivalent to reading PipelinesClass, because
                // the getter has just assigned the field on every path.
                string l_ids = BuildClauseIn(_pipelinesClass, "GPI_OI_ID");
                GenericPipelineClass returnClass = new GenericPipelineClass(Class._s_section_name);
                returnClass.Load("GPI_OI_ID" + l_ids, "GPI_SL_NAME");
                return returnClass;
            }
            else return null;
        }

        public GenericPipeline GetPipeline(string i_Name)
        {
            GenericPipelineClass l_Class = GetPipelines();
            // Same pattern as GetMethod(string): an empty instance loaded by a GPI_SL_NAME filter.
            GenericPipeline l_Pipeline = new GenericPipeline(l_Class, Guid.Empty);

            Dictionary<string, object> l_Filter = new Dictionary<string, object>();
            l_Filter.Add("GPI_SL_NAME", i_Name);
            l_Pipeline.Load(l_Filter);

            return l_Pipeline;
        }

        /// <summary>Méthode de suppression d'un composant Pipeline dans la collection des pipelines</summary>
        public void DeletePipeline(Guid p_PipelineId)
        {
            if (PipelinesClass.Count > 0)
            {
                // Pipeline links are keyed (pipeline id, class Oid).
                GenericClassPipeline l_Pipeline = new GenericClassPipeline(PipelinesClass, new object[] { p_PipelineId, this.Oid });
                l_Pipeline.Delete();
            }
        }

        /// <summary>Méthode d'ajout d'un pipeline d'id p_PipelineId de l'objet.</summary>
        public void AddPipeline(Guid p_PipelineId)
        {
            // Like AddObject, this does not first check link-set validity; it fills the keys only
            // when no link exists yet.
            GenericClassPipeline l_o_Pipeline = new GenericClassPipeline(PipelinesClass, new object[] { p_PipelineId, this.Oid });
            if (!l_o_Pipeline.IsValid)
            {
                l_o_Pipeline.ClassId = this.Oid;
                l_o_Pipeline.PipelineId = p_PipelineId;
            }
        }

        /// <summary>
        /// Execute a pipeline 
        /// </summary>
        /// <param name="p_PipelineId">Pipeline identifier</param>
        /// <returns>Result of execution</returns>
        public Pipeline.GenericPipelineExecutionResult ExecutePipeline(Guid p_PipelineId)
        {
            if (PipelinesClass.IsValid)
            {
                // First confirms that the pipeline is linked to this class, then loads the
                // pipeline itself by id in the same section.
                GenericClassPipeline l_Pipeline = new GenericClassPipeline(_pipelinesClass, new object[] { p_PipelineId, this.Oid }); 
                if (l_Pipeline.IsValid)
                {
                    GenericPipeline l_PipelineExec=new GenericPipeline(p_PipelineId, SectionName);
                    if (l_PipelineExec.IsValid)
                    {
                       GenericPipelineContext l_GenericContext = new GenericPipelineContext();
                       l_GenericContext.LogEnabled=false;
                       // Runs with logging turned off and passes this class as the subject of the
                       // execution.
                       return l_PipelineExec.Execute(l_GenericContext, this);                        
                    }
                }
            }
            // Returned whenever the link set, the link or the pipeline is not valid, so callers
            // cannot tell an unlinked pipeline from a missing one.
            return GenericPipelineExecutionResult.Warning;
        }

        #endregion Pipelines
        #region Methodes Privées        
        public static GenericClass GetClassByName(string i_Section, string i_UniqueClassName)
        {
            GenericClassClass tmpClassClass = new GenericClassClass(i_Section);
            // The name is upper-cased and its single quotes doubled before it is compared to
            // GNC_SL_NAME. For example, "Order's" becomes 'ORDER''S'.
            tmpClassClass.Load("GNC_SL_NAME" + "='" + i_UniqueClassName.ToUpper().Replace("'", "''") + "'", string.Empty);
            GenericClass tmp = new GenericClass(tmpClassClass, Guid.Empty);
            // Copies the first row into the result, which callers must test with IsValid when
            // nothing matched.
            tmpClassClass.GetFirstObject(tmp);
            return tmp;
        }


        /// <summary>
        /// Charge les composants
        /// </summary>
        public void LoadComponents()
        {
            // Reading each property triggers its lazy load. The local variables themselves are
            // discarded.
            GenericClassMethodClass l_o_Methods = MethodsClass;
            GenericClassObjectClass l_o_Objects = ObjectsClass;
            GenericClassPipelineClass l_o_Pipelines = PipelinesClass;
            GenericClassGroupClass l_o_Groups = GroupsClass;
        }

        /// <summary>
        /// Méthode de suppression de l'objet.
        /// </summary>
        public override void Delete()
        {
            // Forces all four link sets to load before base.Delete runs.
            LoadComponents();
            base.Delete();
        }
        #endregion Methodes Privées
        #region Members

		// - Disposable 
        private bool _b_disposed = false;


		/// <summary>
        /// Méthode de libération de l'objet.  
        /// </summary> 
        /// <param name="p_b_disposing">Param.</param>
        protected override void Dispose(bool p_b_disposing)
        {
            // The guard makes the body run only once, and the base Dispose is reached only on that
            // first call.
            if (!_b_disposed)
            {
                try
                {
                    if (p_b_disposing)
                    {
                    }

					// The flag is set inside try, so it is recorded before the base release in
					// finally.
					_b_disposed = true;
				}
                finally
                {
					// appel de la methode Dispose de la classe mère
					base.Dispose(p_b_disposing);
				}
			}
		}
    }

    #endregion Members
}
