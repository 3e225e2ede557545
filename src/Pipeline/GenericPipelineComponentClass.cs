using System;
using Melreza.Data.Persistance;
using System.Collections;

namespace Melreza.Data.Generic.Pipeline
{	
	/// <summary>Classe persistante permettant d'accéder à un composant de pipeline générique</summary>
	public class GenericPipelineComponentClass : TPersistClass
	{
		#region Attributs
		public const string TableName = "T_GENERICPIPELINECOMPONENT_GPC";
		/// <summary>
		/// The composite key has three columns separated by ';': component, pipeline and stage.
		/// </summary>
		public const string PrimaryKeyName = "GPC_OI_ID;GPI_OI_ID;GST_OI_ID";
		private bool _b_disposed = false;
		#endregion Attributs
		#region Constructeur
		public GenericPipelineComponentClass( string p_s_section_name ):base(  TableName , PrimaryKeyName , p_s_section_name , "" ){}
		#endregion Constructeur

		#region Methodes
		/// <summary>
		/// The dedicated enumerator makes iteration yield GenericPipelineComponent instances.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			TCacheObject o = new GenericPipelineComponent( this );
			return new GenericPipelineComponentClassEnumerator( this ,  o);
		}
		#endregion

		#region Indexer
    
		public GenericPipelineComponent this [ int index ]
		{get{
		// Each access builds and fills a new object, so two reads of the same index give distinct
		// instances. Count is not checked here.
		GenericPipelineComponent o = new GenericPipelineComponent( this );
		GetObject(index,o);
		return o;
		}}
		#endregion Indexer

		#region Destructeurs
		/// <summary>
		/// Méthode implémentant le dispose par défaut des objets
		/// </summary>
		/// <param name="p_b_disposing">true si déclenché par un dispose, 
		/// false si détruit par le garbage collector</param>
		protected override void Dispose(bool p_b_disposing)
		{
			// The flag makes a second Dispose call do nothing, and base.Dispose runs in finally
			// even if local cleanup throws.
			if(_b_disposed==false)
			{
				try
				{
					if(p_b_disposing==true)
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
		#region Classes imbriquées
		
		/// <summary>Noms de colonnes et propriétés indexées</summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These names must stay identical to those in PropertyColumnNames.
			/// </summary>
			public const string ComponentId = "GPC_OI_ID";
			public const string PipelineId = "GPI_OI_ID";
			public const string StageId = "GST_OI_ID";
			public const string Name = "GPC_SL_NAME";
			public const string Description = "GPC_LL_DESCRIPTION";
			public const string Assembly = "GPC_SL_ASSEMBLY";
			public const string Type = "GPC_SL_TYPE";
			public const string Order = "GPC_NM_ORDER";
		}
		/// <summary>Noms de colonnes et propriétés indexées</summary>
		public static class PropertyColumnNames
		{
			public const string ComponentId = "GPC_OI_ID";
			public const string PipelineId = "GPI_OI_ID";
			public const string StageId = "GST_OI_ID";
			public const string Name = "GPC_SL_NAME";
			public const string Description = "GPC_LL_DESCRIPTION";
			public const string Assembly = "GPC_SL_ASSEMBLY";
			public const string Type = "GPC_SL_TYPE";
			public const string Order = "GPC_NM_ORDER";
		}
		#endregion Classes imbriquées
		
	}

}
