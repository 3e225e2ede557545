using System.Collections;
using Melreza.Data.Persistance;

/// <summary>
/// Classe fille de GenericPipelineStageClass
/// </summary>
namespace Melreza.Data.Generic.Pipeline
{
    /// <summary>
    /// Class de table : No doc
    /// </summary>
    public class GenericPipelineStageClass : TPersistClass
    {
        /// <summary>
        /// Nom de table
        /// </summary>
		public const string TableName = "T_GENERICPIPELINESTAGE_GST";

        /// <summary>
        /// Nom de clé primaire
        /// </summary>
        public const string PrimaryKeyName = "GST_OI_ID;GPI_OI_ID";

        /// <summary>
        /// Stops a second Dispose call from running this cleanup again and from calling the base
        /// Dispose again.
        /// </summary>
        private bool _b_disposed = false;
        #region (Constructor / Destructor)

        /// <summary>
        /// Instance d'un objet purement mémoire
        /// </summary>
        /// <param name="p_s_section_name">Section de configuration</param>
        public GenericPipelineStageClass(string p_s_section_name)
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
            // This stage is only handed to the enumerator's base. The stage enumerator replaces it
            // with a new object on every Current read.
            TCacheObject lo_GenericPipelineStage = new GenericPipelineStage(this);
            return new GenericPipelineStageClassEnumerator(this, lo_GenericPipelineStage);            
        }

        /// <summary>
        /// Property indexée en lecture seule
        /// </summary>
        public GenericPipelineStage this[int index]
        {
            get
            {
                // Ramene l'objet.Chargement sur index
                GenericPipelineStage lo_GenericPipelineStage = new GenericPipelineStage(this);
                // index is a position in the rows the class has loaded, not a key value. Each read
                // builds a new stage, so two reads of the same index give two separate objects.
                GetObject(index, lo_GenericPipelineStage);
                return lo_GenericPipelineStage;
            }
        }

        /// <summary>
        /// No doc
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {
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
                    // This sits in finally so the base class still cleans up if anything above
                    // throws.
                    base.Dispose(p_b_disposing);
                }
            }
        }

        #endregion (Constructor / Destructor)

        
        #region (Property column names)

        /// <summary>
        /// Noms de colonnes de la table T_GENERICPIPELINESTAGE_GST
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Nom de colonne de la propriété StageId
            /// </summary>
            public const string StageId = "GST_OI_ID";
            /// <summary>
            /// Nom de colonne de la propriété PipelineId
            /// </summary>
            public const string PipelineId = "GPI_OI_ID";
            /// <summary>
            /// Nom de colonne de la propriété Name
            /// </summary>
            public const string Name = "GST_SL_NAME";
            /// <summary>
            /// Nom de colonne de la propriété Description
            /// </summary>
            public const string Description = "GST_LL_DESCRIPTION";
            /// <summary>
            /// Nom de colonne de la propriété Order
            /// </summary>
            public const string Order = "GST_NM_ORDER";
           
        }

        /// <summary>
        /// Noms de colonnes des proprietes
        /// </summary>
        public static class PropertyColumnNames
        {
            /// <summary>
            /// Nom de colonne de la propriété StageId
            /// </summary>
            public const string StageId = "GST_OI_ID";
            /// <summary>
            /// Nom de colonne de la propriété PipelineId
            /// </summary>
            public const string PipelineId = "GPI_OI_ID";
            /// <summary>
            /// Nom de colonne de la propriété Name
            /// </summary>
            public const string Name = "GST_SL_NAME";
            /// <summary>
            /// Nom de colonne de la propriété Description
            /// </summary>
            public const string Description = "GST_LL_DESCRIPTION";
            /// <summary>
            /// Nom de colonne de la propriété Order
            /// </summary>
            public const string Order = "GST_NM_ORDER";
           
        }

        #endregion //Property column names

    }
}
