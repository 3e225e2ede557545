using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Melreza.Data.Persistance;
using System.IO;
using Melreza.Data.Generic.Configuration;
namespace Melreza.Data.Generic
{
	/// <summary>
	/// Cette classe permet de manipuler une liste d'objets de la classe GenericMethodClass.
	/// Elle est une collection d'objets de la classe TPersistClass utilisable par l'intermédiaire de requêtes ou directement en cache.
	/// </summary>
	[Serializable]
	public class GenericMethodClass : TPersistClass
	{
		/// <summary>Le nom de la table sur laquelle repose la classe GenericMethodClass.</summary>
		public const string TableName = "T_GENERICMETHOD_GME";
		/// <summary>Le nom de la clé primaire de la classe GenericMethodClass.</summary>
		public const string PrimaryKeyName = "GME_OI_ID";

		private bool _b_disposed = false;

		#region Noms des colonnes en base

		/// <summary>Noms des colonnes de la table T_GENERICMETHOD_GME.</summary>
		public static class ColumnNames
		{
			/// <summary>Nom de colonne GME_OI_ID.</summary>
			public const string MethodId = "GME_OI_ID";
			/// <summary>Nom de colonne GME_SL_NAME.</summary>
			public const string Name = "GME_SL_NAME";
			/// <summary>Nom de colonne GME_LL_APPDOMAINNAME.</summary>
			public const string AppDomainName = "GME_LL_APPDOMAINNAME";
			/// <summary>Nom de colonne GME_LL_ASSEMBLYNAME.</summary>
			public const string AssemblyName = "GME_LL_ASSEMBLYNAME";
			/// <summary>Nom de colonne GME_LL_LINKEDASSEMBLYNAME.</summary>
			public const string LinkedAssemblyName = "GME_LL_LINKEDASSEMBLYNAME";
			/// <summary>Nom de colonne GME_LL_ASSEMBLYCLASSNAME.</summary>
			public const string AssemblyClassName = "GME_LL_ASSEMBLYCLASSNAME";
			/// <summary>Nom de colonne GME_TX_CODEDOTNET.</summary>
			public const string CodeDotNet = "GME_TX_CODEDOTNET";
			/// <summary>Nom de colonne GME_BL_ISCLASSMETHOD.</summary>
			public const string IsClassMethod = "GME_BL_ISCLASSMETHOD";
			/// <summary>Nom de colonne GME_DT_CREATED.</summary>
			public const string DateCreated = "GME_DT_CREATED";
			/// <summary>Nom de colonne GME_DT_UPDATED.</summary>
			public const string DateUpdated = "GME_DT_UPDATED";
		}

		#endregion

		#region Noms des colonnes en tant que proprietes


		/// <summary>Noms des colonnes, en tant que proprietes, de la table T_GENERICMETHOD_GME.</summary>
		public static class PropertyColumnNames
		{
			/// <summary>Nom de colonne GME_OI_ID.</summary>
			public const string MethodId = "GME_OI_ID";
			/// <summary>Nom de colonne GME_SL_NAME.</summary>
			public const string Name = "GME_SL_NAME";
			/// <summary>Nom de colonne GME_LL_APPDOMAINNAME.</summary>
			public const string AppDomainName = "GME_LL_APPDOMAINNAME";
			/// <summary>Nom de colonne GME_LL_ASSEMBLYNAME.</summary>
			public const string AssemblyName = "GME_LL_ASSEMBLYNAME";
			/// <summary>Nom de colonne GME_LL_LINKEDASSEMBLYNAME.</summary>
			public const string LinkedAssemblyName = "GME_LL_LINKEDASSEMBLYNAME";
			/// <summary>Nom de colonne GME_LL_ASSEMBLYCLASSNAME.</summary>
			public const string AssemblyClassName = "GME_LL_ASSEMBLYCLASSNAME";
			/// <summary>Nom de colonne GME_TX_CODEDOTNET.</summary>
			public const string CodeDotNet = "GME_TX_CODEDOTNET";
			/// <summary>Nom de colonne GME_BL_ISCLASSMETHOD.</summary>
			public const string IsClassMethod = "GME_BL_ISCLASSMETHOD";
			/// <summary>Nom de colonne GME_DT_CREATED.</summary>
			public const string DateCreated = "GME_DT_CREATED";
			/// <summary>Nom de colonne GME_DT_UPDATED.</summary>
			public const string DateUpdated = "GME_DT_UPDATED";
		}


		#endregion

		#region constructeurs

		/// <summary>
		/// Constructeur permettant de manipuler une liste d'objets de la classe GenericMethodClass.
		/// </summary>
		/// <param name="p_s_section_name">Le nom de la section utilisée pour la connexion au SGBD.</param>
		public GenericMethodClass(string p_s_section_name) : base(TableName, PrimaryKeyName, p_s_section_name, string.Empty)
		{
		}

		/// <summary>
		/// Constructeur utilisé lors de la sérialisation d'un objet de la classe GenericMethodClass.
		/// </summary>
		/// <param name="info">SerializationInfo utilisé pour la désérialisation de l'objet.</param>
		/// <param name="context">StreamingContext utilisé pour la désérialisation de l'objet.</param>
		public GenericMethodClass(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		#endregion constructeurs

		/// <summary>
		/// Cette méthode est appelée lors dans la sérialisation d'un objet de la classe GenericMethodClass.
		/// </summary>
		/// <param name="info">SerializationInfo utilisé pour la sérialisation de l'objet.</param>
		/// <param name="context">StreamingContext utilisé pour la sérialisation de l'objet.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Permet de parcourir l'ensemble des GenericMethod stockées dans l'instance de la classe GenericMethodClass par un foreach.
		/// </summary>
		/// <returns>Un objet GenericMethodClassEnumerator permettant le parcours.</returns>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode), SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public override IEnumerator GetEnumerator()
		{
			TCacheObject o_object = new GenericMethod(this);
			return new GenericMethodClassEnumerator(this, o_object);
		}
		
		/// <summary>
		/// Le parcours d'une liste de GenericMethod par indexeur.
		/// </summary>
		public GenericMethod this[int index]
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode), SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{ 
				// Past Count this returns null. The cached object is used when present; otherwise
				// a new one is filled from the row.
				if(index >= Count) return null;
				GenericMethod o = (GenericMethod) GetComplexObject(index);
				if(o == null)
				{
					o = new GenericMethod(this);
					GetObject(index, o);
				}
				return o;
			}
		}

		/// <summary>
		/// Le parcours d'une liste de GenericMethod par indexeur.
		/// </summary>
		public GenericMethod this[Guid oid]
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode), SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				// The cache is looked up by oid first, and the row is loaded only on a miss.
				GenericMethod o = (GenericMethod)GetComplexObject(oid);
				if (o == null)
				{
					o = new GenericMethod(this);
					GetObject(oid, o);
				}
				return o;			
			}
		}
		

		/// <summary>
		/// Libère l'espace mémoire occupé par l'instance de la classe GenericMethodClass. Les instances de GenericMethod contenues dans la collection NE seront PAS libérées.
		/// </summary>
		/// <param name="p_b_disposing">Indique qu'il faut libérer les objets inclus dans l'instance de la classe GenericMethodClass.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode), SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void Dispose(bool p_b_disposing)
		{
			// Repeated calls return at once, and the finally block still runs the base Dispose.
			if(_b_disposed) return;
			try
			{
				if(p_b_disposing)
				{
				}
				_b_disposed = true;
			}
			finally
			{
				base.Dispose(p_b_disposing);
			}
		}

		/// <summary>
		/// This method return the method list by Customer Id
		/// </summary>
		/// <param name="pCustomerID">The customer id</param>
		/// <param name="pSection">The section name</param>
		/// <returns> the methods list </returns>
		public static GenericMethodClass LoadGenericMethodsByCustomerID(Guid pCustomerID, string pSection)
		{
			// pCustomerID is a Guid, so the formatted text holds only hex digits and hyphens.
			// There is no DISTINCT: a method linked to two matching types is returned twice.
			string o_s_sql = String.Format(@"SELECT [T_GENERICMETHOD_GME].*
                            FROM [T_GENERICMETHOD_GME](nolock)
                            inner join dbo.T_GENERICMETHODTYPE_GMT(nolock) on T_GENERICMETHODTYPE_GMT.GME_OI_ID = T_GENERICMETHOD_GME.GME_OI_ID
                            inner join T_GENERICTYPEGROUP_GTG(nolock) on T_GENERICMETHODTYPE_GMT.GTY_OI_ID = T_GENERICTYPEGROUP_GTG.GTY_OI_ID
                            where GTG_OI_IDEXT ='{0}' ", pCustomerID.ToString());

			GenericMethodClass o_GenericMethodClass = new GenericMethodClass(pSection);
			// The second argument names GME_SL_NAME, the column passed with the query.
			o_GenericMethodClass.LoadBySQL(o_s_sql, GenericMethodClass.ColumnNames.Name);
			
			return o_GenericMethodClass;
		}
	}


	/// <summary>
	/// This is GenericMethod class. 
	/// </summary>
	[Serializable]
	public class GenericMethod : TPersistObject
	{
		#region Proprietes

		/// <summary>Le champ MethodId du GenericMethod.</summary>
		public Guid? MethodId
		{
			get { return (Guid?)GetAttribute(GenericMethodClass.ColumnNames.MethodId, null); }
			// A null value is stored as DBNull.Value, so the column is written as NULL rather than
			// left unchanged. The same rule applies to the other nullable setters.
			set { if (value == null) SetAttribute(GenericMethodClass.ColumnNames.MethodId, DBNull.Value); else SetAttribute(GenericMethodClass.ColumnNames.MethodId, value);}
		}
		/// <summary>Le champ Name du GenericMethod.</summary>
		public string Name
		{
			get { return (string)GetAttribute(GenericMethodClass.ColumnNames.Name, string.Empty); }
			set { SetAttribute(GenericMethodClass.ColumnNames.Name, value);}
		}
		/// <summary>Le champ AppDomainName du GenericMethod.</summary>
		public string AppDomainName
		{
			get { return (string)GetAttribute(GenericMethodClass.ColumnNames.AppDomainName, string.Empty); }
			set { SetAttribute(GenericMethodClass.ColumnNames.AppDomainName, value);}
		}
		/// <summary>Le champ AssemblyName du GenericMethod.</summary>
		public string AssemblyName
		{
			get { return (string)GetAttribute(GenericMethodClass.ColumnNames.AssemblyName, string.Empty); }
			set { SetAttribute(GenericMethodClass.ColumnNames.AssemblyName, value);}
		}
		/// <summary>Le champ LinkedAssemblyName du GenericMethod.</summary>
		public string LinkedAssemblyName
		{
			get { return (string)GetAttribute(GenericMethodClass.ColumnNames.LinkedAssemblyName, string.Empty); }
			set { SetAttribute(GenericMethodClass.ColumnNames.LinkedAssemblyName, value);}
		}
		/// <summary>Le champ AssemblyClassName du GenericMethod.</summary>
		public string AssemblyClassName
		{
			get { return (string)GetAttribute(GenericMethodClass.ColumnNames.AssemblyClassName, string.Empty); }
			set { SetAttribute(GenericMethodClass.ColumnNames.AssemblyClassName, value);}
		}
		/// <summary>Le champ CodeDotNet du GenericMethod.</summary>
		public string CodeDotNet
		{
			get { return (string)GetAttribute(GenericMethodClass.ColumnNames.CodeDotNet, string.Empty); }
			set { SetAttribute(GenericMethodClass.ColumnNames.CodeDotNet, value);}
		}
		/// <summary>Le champ IsClassMethod du GenericMethod.</summary>
		public bool IsClassMethod
		{
			// Reads as false when the column has no value.
			get { return (bool)GetAttribute(GenericMethodClass.ColumnNames.IsClassMethod, false); }
			set { SetAttribute(GenericMethodClass.ColumnNames.IsClassMethod, value);}
		}
		/// <summary>Le champ DateCreated du GenericMethod.</summary>
		public DateTime? DateCreated
		{
			get { return (DateTime?)GetAttribute(GenericMethodClass.ColumnNames.DateCreated, null); }
			set { if (value == null) SetAttribute(GenericMethodClass.ColumnNames.DateCreated, DBNull.Value); else SetAttribute(GenericMethodClass.ColumnNames.DateCreated, value);}
		}
		/// <summary>Le champ DateUpdated du GenericMethod.</summary>
		public DateTime? DateUpdated
		{
			get { return (DateTime?)GetAttribute(GenericMethodClass.ColumnNames.DateUpdated, null); }
			set { if (value == null) SetAttribute(GenericMethodClass.ColumnNames.DateUpdated, DBNull.Value); else SetAttribute(GenericMethodClass.ColumnNames.DateUpdated, value);}
		}
		#endregion

		/// <summary>Constructor used for deserialization.</summary>
		public GenericMethod(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Cette méthode est appelée lors de la sérialisation d'un objet GenericMethod.
		/// </summary>
		/// <param name="info">SerializationInfo.</param>
		/// <param name="context">StreamingContext.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Constructor used by InternalGetNew.
		/// Don't use it directly.
		/// </summary>
		/// <param name="p_o_Class">The TPersistClass containing this object.</param>
		public GenericMethod(GenericMethodClass p_o_Class) : base(p_o_Class) { }

		/// <summary>
		/// Prepare l'instantiation d'un objet de la classe GenericMethod.
		/// </summary>
		/// <param name="p_o_Oid">Le Guid contenant la Oid de l'objet.</param>
		/// <param name="p_s_section_name">Le nom de la section utilisée.</param>
		public GenericMethod(Guid p_o_Oid, string p_s_section_name) : base(GenericMethodClass.TableName, GenericMethodClass.PrimaryKeyName, p_s_section_name, p_o_Oid, string.Empty)
		{
		}

		/// <summary>
		/// Constructeur permettant d'instancier un objet de la classe GenericMethod.
		/// </summary>
		/// <param name="p_o_Class">La classe dans laquelle l'objet va être instancié.</param>
		/// <param name="p_o_PkValue">La valeur de la primary key de l'objet.</param>
		public GenericMethod(GenericMethodClass p_o_Class, Guid p_o_PkValue) : base(p_o_Class, p_o_PkValue)
		{
		}

		/// <summary>
		/// Libère les ressources occupées par les membres disposables de l'objet.
		/// </summary>
		/// <param name="p_b_disposing">Si la méthode est appelée par la méthode Dispose (true) ou par le destructeur (false).</param>
		protected override void Dispose(bool p_b_disposing)
		{
			if(_b_disposed) return;

			try
			{
				if(p_b_disposing)
				{
				}
				_b_disposed = true;
			}
			finally
			{
				base.Dispose(p_b_disposing);
			}
		}
		private bool _b_disposed = false;



		/// <summary>
		/// This instance's cache of loaded method components, filled from the process-wide table in
		/// the persistence pool.
		/// </summary>
		private System.Collections.Hashtable _loadedMethods = null;

	
		private GenericClassMethodClass _methodClasses = null;
		/// <summary>
		/// Get the classes associated with this method if exist
		/// </summary>
		/// <returns>the method classes</returns>
		public GenericClassMethodClass MethodClasses
		{
			get
			{
				// Uses the links already held in _ht_composants when there are any. Otherwise they
				// are loaded once into _methodClasses, which is kept even if it comes back empty.
				if ((!_ht_composants.ContainsKey("T_GENERICMETHODCLASS_GMC")) || ((GenericClassMethodClass)_ht_composants["T_GENERICMETHODCLASS_GMC"]).Count <= 0)
				{
					if (_methodClasses == null)
					{
						_methodClasses = new GenericClassMethodClass(Class._s_section_name);
						// The filter is built from Oid, a Guid, so only GUID text reaches the
						// clause.
						LoadComponent("GME_OI_ID='" + Oid.ToString() + "'", string.Empty, _methodClasses);
					}
				}
				else
				{
					_methodClasses = (GenericClassMethodClass)_ht_composants["T_GENERICMETHODCLASS_GMC"];
				}

				return _methodClasses;
			}
		}

		/// <summary>
		/// Get the method component classes
		/// </summary>
		/// <returns>the method component classes list</returns>
		public GenericClassClass GetClasses()
		{
			if (MethodClasses.IsValid)
			{
				// Reads _methodClasses, which is only set once the MethodClasses getter on the
				// line above has run, so that check must stay first.
				string s_clause_in = BuildClauseIn(_methodClasses, GenericClassClass.PropertyColumnNames.ClassId);
				GenericClassClass o_methodClasses = new GenericClassClass(Class._s_section_name);
				o_methodClasses.Load(GenericClassClass.PropertyColumnNames.ClassId + s_clause_in, string.Empty);
				return o_methodClasses;
			}

			return null;
		}

		/// <summary>
		/// Detach a Method from a Method Class  
		/// </summary>
		/// <param name="p_ClasseId">The classe id</param>
		public void DeleteClasse(Guid p_ClasseId)
		{
			if (MethodClasses.IsValid)
			{
				// Key values go in the order method id, then class id.
				object[] pks = new object[2];
				pks[0] = this.Oid;
				pks[1] = p_ClasseId;
				GenericClassMethod o_methodExist = new GenericClassMethod(_methodClasses, pks);
				o_methodExist.Delete();
			}
		}

		/// <summary>
		/// This method create an instance of relation between the Method and the Method Class 
		/// </summary>
		/// <param name="p_ClasseId">The classe id</param>
		///  <returns>TRUE : If the method is added, FALSE : If the method is already exist</returns>
		public bool AddClasse(Guid p_ClasseId)
		{

			// Returns true only when no link existed and the new one had its two keys set. It
			// returns false when the link already exists or the list is not valid.
			if (MethodClasses.IsValid)
			{
				object[] pks = new object[2];
				pks[0] = this.Oid;
				pks[1] = p_ClasseId;
				GenericClassMethod o_methodExist = new GenericClassMethod(_methodClasses, pks);
				if (!o_methodExist.IsValid)
				{
					o_methodExist.ClassId = p_ClasseId;
					o_methodExist.MethodId = Oid;
					return true;
				}
			}
			return false;
		}

		private GenericMethodTypeClass _methodTypes = null;
		/// <summary>
		/// Get the types associated with this method if exist
		/// </summary>
		/// <returns>the types list</returns>
		public GenericMethodTypeClass MethodTypes
		{
			get
			{
				// Same pattern as MethodClasses: held components win, otherwise there is a single
				// load into _methodTypes.
				if ((!_ht_composants.ContainsKey("T_GENERICMETHODTYPE_GMT")) || ((GenericMethodTypeClass)_ht_composants["T_GENERICMETHODTYPE_GMT"]).Count <= 0)
				{
					if (_methodTypes == null)
					{
						_methodTypes = new GenericMethodTypeClass(Class._s_section_name);
						LoadComponent("GME_OI_ID='" + Oid.ToString() + "'", string.Empty, _methodTypes);
					}
				}
				else
				{
					_methodTypes = (GenericMethodTypeClass)_ht_composants["T_GENERICMETHODTYPE_GMT"];
				}

				return _methodTypes;
			}
		}

		/// <summary>
		/// Get the customer types associated with this method if exist
		/// </summary>
		/// <returns>the  customer types list</returns>
		public GenericTypeClass GetTypes()
		{
			if (MethodTypes.IsValid)
			{
				// The IN clause is built from the GTY_OI_ID values of the link rows.
				string s_clause_in = BuildClauseIn(MethodTypes, "GTY_OI_ID");
				GenericTypeClass o_methodTypes = new GenericTypeClass(Class._s_section_name);
				o_methodTypes.Load("GTY_OI_ID" + s_clause_in, string.Empty);
				return o_methodTypes;
			}
			return null;
		}

		/// <summary>
		/// Detach a Method from a Customer type  
		/// </summary>
		/// <param name="p_TypeId">The Customer type Id</param>
		public void DeleteType(Guid p_TypeId)
		{
			if (MethodTypes.IsValid)
			{
				object[] pks = new object[2];
				pks[0] = this.Oid;
				pks[1] = p_TypeId;
				GenericMethodType o_methodExist = new GenericMethodType(MethodTypes, pks);
				o_methodExist.Delete();
			}
		}

		/// <summary>
		/// Create an instance of relation between the Method and the Method Type 
		/// </summary>
		/// <param name="p_TypeId">The Customer type Id</param>
		public void AddType(Guid p_TypeId)
		{
			if (MethodTypes.IsValid)
			{
				// Key values go in the order method id, then type id.
				object[] pks = new object[2];
				pks[0] = this.Oid;
				pks[1] = p_TypeId;
				GenericMethodType o_methodExist = new GenericMethodType(MethodTypes, pks);
				// An existing link is left as it is, with no return value to report it.
				if (!o_methodExist.IsValid)
				{
					o_methodExist.TypeId = p_TypeId;
					o_methodExist.MethodId = Oid;
				}
			}
		}
		/// <summary>
		/// Load components of the methods types and methods classes
		/// </summary>
		public void LoadComponents()
		{
			// Reading the two properties forces both link lists to load; the locals are never
			// used.
			GenericMethodTypeClass o_methodTypes = MethodTypes;
			GenericClassMethodClass o_methodClasses = MethodClasses;
		}
		
		/// <summary>Deletes the current Object from database.</summary>
		public override void Delete()
		{
			// The link lists are loaded first so they are in place when the base delete runs.
			LoadComponents();
			base.Delete();
		}
		/// <summary>
		/// Chargement de tous les methodes genericques de la base de données
		/// </summary>
		private System.Collections.Hashtable LoadGenericMethods()
		{
			// While this instance's cache is non-empty it is returned itself. Otherwise it is
			// reset and the shared pool table is returned.
			if (_loadedMethods != null && _loadedMethods.Count > 0)
			{
				return _loadedMethods;
			}

			// The synchronized wrapper protects single reads and writes. A check followed by an
			// add is still two separate steps.
			_loadedMethods = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
			System.Collections.Hashtable _allGenericMethods = null;

			//Recherche dans la mémoire cache
			object objets = TDAL._o_PersistancePool.FindObjectInPool("_AllLoadedGenericMethods");
			// The first caller creates the shared table and registers it under
			// "_AllLoadedGenericMethods".
			if (objets == null)
			{
				//La collection de méthodes n'ai pas ajoutée à la mémoire
				_allGenericMethods = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
				TDAL._o_PersistancePool.InsertObjectInPool("_AllLoadedGenericMethods", _allGenericMethods);
			}
			else
			{
				_allGenericMethods = (System.Collections.Hashtable)objets;
			}

			return _allGenericMethods;
		}

		/// <summary>
		/// Initializes loaded methods.
		/// </summary>
		/// <param name="isStatic">Whether the method is static.</param>
		private void InitializeLoadedMethods(bool isStatic)
		{
			// Read on every call. GetConfiguration throws if the "melreza/generic" section is
			// missing.
			bool debug = MelrezaGenericConfiguration.GetConfiguration().Pipeline.EnabledPipelineDebug;
			System.Collections.Hashtable allLoadedMethods = LoadGenericMethods();
			// Key example: "Shop.Methods!Shop.Methods.Pricing". The method name is not part of the
			// key, so every method of one class shares one component instance.
			string key = this.AssemblyName + "!" + this.AssemblyClassName;
			if (!_loadedMethods.ContainsKey(key))
			{
				object oMethod = null;
				if (allLoadedMethods.ContainsKey(key))
				{
					oMethod = allLoadedMethods[key];
				}
				else
				{
					oMethod = LoadMethodComponent(this.AssemblyName, this.AssemblyClassName, debug, isStatic);
					allLoadedMethods[key] = oMethod;
				}

				// ContainsKey is checked above because Hashtable.Add throws on a duplicate key.
				_loadedMethods.Add(key, oMethod);
			}
		}

		/// <summary>
		/// Execute la méthode static.
		/// </summary>
		/// <param name="i_args">Parametres de l'execution de la méthode static.</param>
		/// <returns>L'interface IGenericMethod</returns>
		public object ExecuteStaticMethod(object[] i_args)
		{
			object oResult = null;
			if (IsValid)
			{
				this.InitializeLoadedMethods(true);

				lock (_loadedMethods.SyncRoot)
				{
					// The instance only provides its Type. Because the target is null,
					// InvokeMember can reach only a static member named Name, with arguments
					// matched against i_args.
					Type tMethod = _loadedMethods[AssemblyName + "!" + AssemblyClassName].GetType();
					oResult = tMethod.InvokeMember(this.Name,
								   BindingFlags.InvokeMethod,
								   null,
								   null,
								   i_args);

				}
			}

			return oResult;
		}

		/// <summary>
		/// Execute la méthode objet.
		/// </summary>
		public void ExecuteMethod(Dictionary<string, object> parameters)
		{
			if (IsValid)
			{
				this.InitializeLoadedMethods(false);

				lock (_loadedMethods.SyncRoot)
				{
					// Object methods go through IGenericMethod. The cast throws
					// InvalidCastException if the cached component does not implement it.
					IGenericMethod method = (IGenericMethod)_loadedMethods[AssemblyName + "!" + AssemblyClassName];
					method.ExecuteObjectMethod(parameters, null);
				}
			}
		}

		/// <summary>
		/// Gets the assembly full path.
		/// </summary>
		/// <param name="assemblyName">Name of the assembly.</param>
		/// <returns>The assembly full name.</returns>
		private static string GetAssemblyFullPath(string assemblyName)
		{
			// Assemblies are looked for in a "Methods" folder under Upload.Path. If that folder is
			// missing, the bare file name is used, relative to the current directory.
			string dir = Path.Combine(MelrezaGenericConfiguration.GetConfiguration().Upload.Path, "Methods");
			string assemblyPath = string.Empty;

			if (Directory.Exists(dir))
			{
				assemblyPath = Path.Combine(dir, assemblyName + ".dll");
			}
			else
			{
				assemblyPath = assemblyName + ".dll";
			}
			
			return assemblyPath;
		}

		/// <summary>
		/// Instanciation d'une methode generique.
		/// </summary>
		/// <param name="assemblyName">Le nom de l'assembly.</param>
		/// <param name="typeName">Le type du composant.</param>
		/// <param name="Debug">Debug ou non.</param>
		/// <param name="isStatic">Whether the method is static.</param>
		/// <returns>Le composant généré par l'opération.</returns>
		public static object LoadMethodComponent(string assemblyName, string typeName, bool Debug, bool isStatic)
		{
			object o_object = null;
			Assembly assembly = null;

			// Without debug, the assembly is found by name through normal probing. With debug, it
			// is loaded from the file's bytes, so the file is not kept open.
			if (!Debug)
			{
				assembly = Assembly.Load(assemblyName);
			}
			else
			{
				String s_dllPath = GetAssemblyFullPath(assemblyName);
				AppDomain objDomain = null;
				objDomain = AppDomain.CurrentDomain;
				assembly = objDomain.Load(File.ReadAllBytes(s_dllPath));
			}

			if (assembly == null)
				throw new MethodAssemblyNotFound();

			// ignoreCase is true, and the type needs a public parameterless constructor. Even
			// static methods therefore need a class that can be instantiated.
			o_object = assembly.CreateInstance(typeName, true);

			if (o_object == null)
				throw new MethodComponentNotFound();

			// The IGenericMethod check, matched by name ignoring case, applies only to object
			// methods.
			if (!isStatic)
				if ((o_object.GetType().GetInterface("IGenericMethod", true)) == null)
					throw new MethodComponentNotSupported();

			return o_object;
		}

		/// <summary>
		/// Double les apostrophes d'une valeur insérée dans une clause SQL.
		/// </summary>
		/// <param name="value">La valeur à protéger.</param>
		/// <returns>La valeur protégée.</returns>
		private static string EscapeSqlValue(string value)
		{
			// Doubling quotes keeps the value inside its SQL literal: O'Brien becomes O''Brien.
			// Null stays null.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Permet de savoir si une methode générique existe.
		/// </summary>
		/// <param name="i_section">L'identifiant de la section</param>
		/// <param name="i_name">Le nom de la methode</param>
		/// <param name="i_assemblyName">Le nom de l''assemblage de cette methode</param>
		/// <param name="i_className">Le nom de la classe de cette methode</param>
		/// <returns>Test si une methode générique existe.</returns>
		public static bool ExistMethod(string i_section, string i_name, string i_assemblyName, string i_className)
		{
			// All three of assembly, method name and class name must match for a method to count
			// as existing.
			GenericMethodClass gm = new GenericMethodClass(i_section);
			gm.Load("GME_LL_ASSEMBLYNAME='" + EscapeSqlValue(i_assemblyName) + "'" +
					" AND GME_SL_NAME='" + EscapeSqlValue(i_name) + "'" +
					" AND GME_LL_ASSEMBLYCLASSNAME='" + EscapeSqlValue(i_className) + "' ", string.Empty);
			if (gm.Count > 0) return true; else return false;
		}

		/// <summary>
		/// Récupérer la methode par son nom
		/// </summary>
		/// <param name="i_section">l'identifiant de la section</param>
		/// <param name="pType">le type de la methode</param>
		/// <param name="i_name">le nom de la methode</param>
		/// <returns>La methode.</returns>
		public static GenericMethod GetMethodByName(string i_section, GenericType pType, string i_name)
		{
			if (pType.IsValid)
			{
				GenericMethodClass o_methodCollection = new GenericMethodClass(i_section);
				// If several methods of this type share the name, the first loaded row is
				// returned. No sort order is given.
				o_methodCollection.Load(GenericMethodClass.PropertyColumnNames.Name + "='" + EscapeSqlValue(i_name) + "'" +
					" AND GME_OI_ID IN (SELECT GME_OI_ID FROM " + GenericMethodTypeClass.TableName + " WHERE GTY_OI_ID='" + pType.Oid + "')", string.Empty);
				if (o_methodCollection.Count > 0) return o_methodCollection[0];
			}
			return null;
		}

		/// <summary>
		/// Detach a method from classes
		/// </summary>
		public void DetachMethodFromClasses()
		{
			// A method keeps only the links that match its kind: a type method loses its class
			// links, and a class method keeps them.
			if (!IsClassMethod)
			{
				MethodClasses.DeleteAll();
			}
		}

		/// <summary>
		/// Detach a method from types
		/// </summary>
		public void DetachMethodFromTypes()
		{
			// The mirror case: a class method loses its type links.
			if (IsClassMethod)
			{
				MethodTypes.DeleteAll();
			}
		}
	}

}
