using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Melreza.Data.Generic.Configuration;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Pipeline
{
	/// <summary>
	///     Représente l'enregistrement de la base de donnée associé à la classe
	///     <see cref = "GenericPipelineComponent">
	///         GenericPipelineComponent
	///     </see>
	///     .
	/// </summary>
	public class GenericPipelineComponent : TPersistObject
	{
		#region Properties

		/// <summary>
		///     Récupère ou définit une valeur Guid(ComponentId) sur la propriété
		///     <i>ComponentId</i>
		///     .
		///     <param name = "value">
		///         la valeur Guid(ComponentId)
		///     </param>
		///     <remarks>
		///         PrimaryKey
		///     </remarks>
		/// </summary>
		public Guid? ComponentId
		{
			get
			{
				return (Guid?) GetAttribute("GPC_OI_ID", null);
			}

			set
			{
				// A null key is stored as DBNull.Value, so the column is written as a database
				// null.
				if (value == null)
				{
					SetAttribute("GPC_OI_ID", DBNull.Value);
				}
				else
				{
					SetAttribute("GPC_OI_ID", value);
				}
			}
		}

		/// <summary>
		///     Récupère ou définit une valeur Guid(PipelineId) sur la propriété
		///     <i>PipelineId</i>
		///     .
		///     <param name = "value">
		///         la valeur Guid(PipelineId)
		///     </param>
		///     <remarks>
		///         PrimaryKey
		///     </remarks>
		/// </summary>
		public Guid? PipelineId
		{
			get
			{
				return (Guid?) GetAttribute("GPI_OI_ID", null);
			}

			set
			{
				if (value == null)
				{
					SetAttribute("GPI_OI_ID", DBNull.Value);
				}
				else
				{
					SetAttribute("GPI_OI_ID", value);
				}
			}
		}

		/// <summary>
		///     Récupère ou définit une valeur Guid(StageId) sur la propriété
		///     <i>StageId</i>
		///     .
		///     <param name = "value">
		///         la valeur Guid(StageId)
		///     </param>
		///     <remarks>
		///         PrimaryKey
		///     </remarks>
		/// </summary>
		public Guid? StageId
		{
			get
			{
				return (Guid?) GetAttribute("GST_OI_ID", null);
			}

			set
			{
				if (value == null)
				{
					SetAttribute("GST_OI_ID", DBNull.Value);
				}
				else
				{
					SetAttribute("GST_OI_ID", value);
				}
			}
		}

		/// <summary>
		///     Récupère ou définit une valeur string(Name) sur la propriété
		///     <i>Name</i>
		///     .
		///     <param name = "value">
		///         la valeur string(Name)
		///     </param>
		/// </summary>
		public string Name
		{
			get
			{
				return (string) GetAttribute("GPC_SL_NAME", string.Empty);
			}

			set
			{
				SetAttribute("GPC_SL_NAME", value);
			}
		}

		/// <summary>
		///     Récupère ou définit une valeur string(Description) sur la propriété
		///     <i>Description</i>
		///     .
		///     <param name = "value">
		///         la valeur string(Description)
		///     </param>
		/// </summary>
		public string Description
		{
			get
			{
				return (string) GetAttribute("GPC_LL_DESCRIPTION", string.Empty);
			}

			set
			{
				SetAttribute("GPC_LL_DESCRIPTION", value);
			}
		}

		/// <summary>
		///     Récupère ou définit une valeur string(Assembly) sur la propriété
		///     <i>Assembly</i>
		///     .
		///     <param name = "value">
		///         la valeur string(Assembly)
		///     </param>
		/// </summary>
		public string Assembly
		{
			get
			{
				return (string) GetAttribute("GPC_SL_ASSEMBLY", string.Empty);
			}

			set
			{
				SetAttribute("GPC_SL_ASSEMBLY", value);
			}
		}

		/// <summary>
		///     Récupère ou définit une valeur string(Type) sur la propriété
		///     <i>Type</i>
		///     .
		///     <param name = "value">
		///         la valeur string(Type)
		///     </param>
		/// </summary>
		public string Type
		{
			get
			{
				return (string) GetAttribute("GPC_SL_TYPE", string.Empty);
			}

			set
			{
				SetAttribute("GPC_SL_TYPE", value);
			}
		}

		/// <summary>
		///     Récupère ou définit une valeur int16(Order) sur la propriété
		///     <i>Order</i>
		///     .
		///     <param name = "value">
		///         la valeur int16(Order)
		///     </param>
		/// </summary>
		public Int16? Order
		{
			get
			{
				return (Int16?) GetAttribute("GPC_NM_ORDER", null);
			}

			set
			{
				if (value == null)
				{
					SetAttribute("GPC_NM_ORDER", DBNull.Value);
				}
				else
				{
					SetAttribute("GPC_NM_ORDER", value);
				}
			}
		}

		#endregion

		#region Constructor

		public GenericPipelineComponent(GenericPipelineComponentClass p_o_Class) : base(p_o_Class)
		{
		}

		/// <summary>
		/// Builds the record from its table and a key made of three columns: component, pipeline
		/// and stage.
		/// </summary>
		public GenericPipelineComponent(object[] p_o_Oid, string p_s_section_name)
			: base(
				"T_GENERICPIPELINECOMPONENT_GPC",
				"GPC_OI_ID;GPI_OI_ID;GST_OI_ID",
				p_s_section_name,
				p_o_Oid,
				string.Empty)
		{
		}

		public GenericPipelineComponent(GenericPipelineComponentClass p_o_Class, object[] p_o_PkValue)
			: base(p_o_Class, p_o_PkValue)
		{
		}

		#endregion

		#region Dispose Handle

		private bool _b_disposed = false;

		protected override void Dispose(bool p_b_disposing)
		{
			// The flag makes repeated Dispose calls do nothing. The finally block makes sure the
			// base is disposed even if this level throws.
			if (!_b_disposed)
			{
				try
				{
					// release managed and unmanaged objects
					if (p_b_disposing)
					{
					}
					// set this instance to disposed
					_b_disposed = true;
				}
				finally
				{
					// destroy base object
					base.Dispose(p_b_disposing);
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Runs the component cached under "Assembly!Type" against one object. For example,
		/// Assembly "Foo" and Type "Foo.Bar" give the key "Foo!Foo.Bar". The table must already
		/// hold that key, because a missing entry yields null.
		/// </summary>
		public GenericPipelineExecutionResult Execute(Hashtable loadedComponents, GenericPipelineContext pipeContext, GenericObject currentObject, StreamWriter logFileStreamWriter)
		{
			IPipelineComponent component;
			// The lock covers the component's whole run, not just the lookup, so callers sharing
			// this table run their components one at a time.
			lock (loadedComponents.SyncRoot)
			{
				component = (IPipelineComponent) loadedComponents[Assembly + "!" + Type];
				return RunPipelineComponent(component, pipeContext, currentObject, logFileStreamWriter);
			}
		}

		/// <summary>
		/// Same as the object overload, but runs the component over a class and all its objects.
		/// </summary>
		public GenericPipelineExecutionResult Execute(Hashtable loadedComponents, GenericPipelineContext pipeContext, GenericClass currentClass, StreamWriter logFileStreamWriter)
		{
			IPipelineComponent component;
			lock (loadedComponents.SyncRoot)
			{
				component = (IPipelineComponent) loadedComponents[Assembly + "!" + Type];
				return RunPipelineComponent(component, pipeContext, currentClass, logFileStreamWriter);
			}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Runs the object method on every object, then the class method if the component asks for
		/// it. Returns the greatest result, so the enum values must rise with severity. With no
		/// objects and no class method, the result is Success.
		/// </summary>
		public static GenericPipelineExecutionResult RunPipelineComponent(IPipelineComponent pipelineComponent, GenericPipelineContext pipeContext, GenericClass currentClass, StreamWriter logFileStreamWriter)
		{
			GenericPipelineExecutionResult classResult = GenericPipelineExecutionResult.Success;
			GenericPipelineExecutionResult objectResult = GenericPipelineExecutionResult.Success;

			GenericObjectClass objectClass = currentClass.GetObjects();
			foreach (GenericObject obj in objectClass)
			{
				GenericPipelineExecutionResult res = pipelineComponent.ExecuteObjectMethod(pipeContext, obj, logFileStreamWriter);

				// Keeps the worst object result instead of stopping at the first failure, so every
				// object is still processed.
				if (res > objectResult)
				{
					objectResult = res;
				}
			}

			//--- Execution du traitement de la classe
			if (pipelineComponent.IsExecuteClass)
				classResult = pipelineComponent.ExecuteClassMethod(pipeContext, currentClass, logFileStreamWriter);

			if (objectResult > classResult)
				return objectResult;
			else
				return classResult;
		}

		/// <summary>
		/// Runs only the object method; the class method is never called here. The result is the
		/// object's result, unless that is below Success.
		/// </summary>
		public static GenericPipelineExecutionResult RunPipelineComponent(IPipelineComponent pipelineComponent, GenericPipelineContext pipeContext, GenericObject currentObject, StreamWriter logFileStreamWriter)
		{
			GenericPipelineExecutionResult classResult = GenericPipelineExecutionResult.Success;
			GenericPipelineExecutionResult objectResult = GenericPipelineExecutionResult.Success;

			GenericPipelineExecutionResult res = pipelineComponent.ExecuteObjectMethod(pipeContext, currentObject, logFileStreamWriter);

			if (res > objectResult)
			{
				objectResult = res;
			}

			if (objectResult > classResult)
				return objectResult;
			else
				return classResult;
		}

		/// <summary>
		/// Example: "Foo" gives "&lt;upload path&gt;/PipelinesComponents/Foo.dll". If that folder
		/// is missing, it gives the bare "Foo.dll", which is resolved against the current
		/// directory.
		/// </summary>
		private static string GetAssemblyFullPath(string assemblyName)
		{
			string basePath = Path.Combine(MelrezaGenericConfiguration.GetConfiguration().Upload.Path, "PipelinesComponents");
			string fullPath = string.Empty;
			if (Directory.Exists(basePath))
			{
				fullPath = Path.Combine(basePath, assemblyName + ".dll");
			}
			else
			{
				fullPath = assemblyName + ".dll";
			}
			return fullPath;
		}

		public static IPipelineComponent LoadPipelineComponent(string assemblyName, string typeName, bool Debug)
		{
			object obj = null;
			System.Reflection.Assembly assembly = null;
			if (!Debug)
			{
				// Outside debug, the assembly is resolved by its name through normal probing, not
				// from the upload folder.
				assembly = System.Reflection.Assembly.Load(assemblyName);
			}
			else
			{
				string fullPath = GetAssemblyFullPath(assemblyName);
				AppDomain currentDomain = null;

				currentDomain = AppDomain.CurrentDomain;
				// Loading from the bytes leaves the file on disk unlocked, so it can be replaced
				// while the process runs.
				assembly = currentDomain.Load(File.ReadAllBytes(fullPath));
			}

			if (assembly == null)
				throw new PipelineAssemblyNotFound();

			// The type name is matched ignoring case.
			obj = assembly.CreateInstance(typeName, true);

			if (obj == null)
				throw new PipelineComponentNotFound();

			// The interface is looked up by name, ignoring case.
			if (obj.GetType().GetInterface("IPipelineComponent", true) == null)
				throw new PipelineComponentNotSupported();

			return (IPipelineComponent) obj;
		}

		#endregion
	}
}
