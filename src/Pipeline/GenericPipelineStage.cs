using System;
using Melreza.Data.Persistance;

/// <summary>
/// Classe fille de GenericPipelineStage
/// </summary>
namespace Melreza.Data.Generic.Pipeline
{
    /// <summary>
    /// Repr. pipe
    /// </summary>
    public class GenericPipelineStage : TPersistObject
    {
        /// <summary>
        /// Composants (behaviors) associés à ce stage
        /// </summary>
        private GenericPipelineComponentClass _Components;

        /// <summary>
        /// No doc
        /// </summary>
        public GenericPipelineComponentClass Components
        {
            get
            {
                // Components load on the first read and are kept. Later reads return the same
                // collection, even if StageId or PipelineId change afterwards.
                LoadStageComponents();
                return _Components;
            }
        }

        /// <summary>
        /// No doc
        /// </summary>

        private bool _b_disposed = false;
        #region (Constructor / Destructor)

        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Class"></param>
        public GenericPipelineStage(GenericPipelineStageClass p_o_Class)
            : base(p_o_Class) { }

        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Oid">Cle primaire de la table</param>
        /// <param name="p_s_section_name">Section de configuration</param> 
        public GenericPipelineStage(object[] p_o_Oid, string p_s_section_name)
            : base(
            GenericPipelineStageClass.TableName,
            GenericPipelineStageClass.PrimaryKeyName,
            p_s_section_name,
            p_o_Oid,
            string.Empty
            )
        {
        }

        /// <summary>
        /// Instance d'un objet identifié par l'oid transmis
        /// </summary>
        /// <param name="p_o_Class"></param>
        /// <param name="p_o_PkValue"></param>
        public GenericPipelineStage(GenericPipelineStageClass p_o_Class, object[] p_o_PkValue)
            : base(p_o_Class, p_o_PkValue) { }

        /// <summary>
        /// No doc
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {
            // Stops a second Dispose call from running this cleanup again and from calling the
            // base Dispose again.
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

        #region (Diverse methods)

        /// <summary>
        /// Méthode de chargement des composants associés
        /// </summary>
        /// <returns></returns>
        private void LoadStageComponents()
        {
            // The null check is the only guard, so the query runs at most once per stage instance.
            if (_Components == null)
            {
                // The collection uses the same configuration section as the class this stage
                // belongs to.
                _Components =new GenericPipelineComponentClass(Class._s_section_name);
                // The filter uses both key columns, because a stage is keyed on the stage and
                // pipeline pair. If either ID has no value, its Guid? text is empty and that
                // column is compared with ''.
                LoadComponent("GST_OI_ID='" + StageId.ToString() + "' AND GPI_OI_ID='" + PipelineId.ToString() + "'", string.Empty, _Components);
            }
        }

        /// <summary>
        /// Méthode de chargement des composants associés
        /// </summary>
        /// <returns></returns>
        private void LoadComponents()
        {          
            // Reading the property is what triggers the load; the local is never used.
            GenericPipelineComponentClass lo_Components = Components;
        }

        /// <summary>
        /// No doc
        /// </summary>
        public override void Delete()
        {
			// The component collection must be loaded before the base delete runs, so this call
			// has to stay first.
			LoadComponents();
			base.Delete();
        }

        #endregion (Diverse methods)

        #region (Class properties)

        /// <summary>
        /// No documentation
        /// </summary>
        public Guid? StageId
        {
            get
            {
                // null is the fallback passed to GetAttribute, so an unset column reads back as a
                // Guid? with no value.
                return (Guid?)GetAttribute(GenericPipelineStageClass.ColumnNames.StageId, null);
            }
            set
            {
                // A cleared value is stored as DBNull so the column is written as SQL NULL.
                if (!value.HasValue) SetAttribute(GenericPipelineStageClass.ColumnNames.StageId, DBNull.Value);
                else SetAttribute(GenericPipelineStageClass.ColumnNames.StageId, value);
            }
        }

        /// <summary>
        /// No documentation
        /// </summary>
        public Guid? PipelineId
        {
            get
            {
                return (Guid?)GetAttribute(GenericPipelineStageClass.ColumnNames.PipelineId, null);
            }
            set
            {
                if (!value.HasValue) SetAttribute(GenericPipelineStageClass.ColumnNames.PipelineId, DBNull.Value);
                else SetAttribute(GenericPipelineStageClass.ColumnNames.PipelineId, value);
            }
        }

        /// <summary>
        /// No documentation
        /// </summary>
        public string Name
        {
            get
            {
                // An unset name reads as an empty string, never null, because of the fallback
                // passed here.
                return (string)GetAttribute(GenericPipelineStageClass.ColumnNames.Name, string.Empty);
            }
            set
            {
                // Unlike the Guid properties, a null string is passed through as is, not turned
                // into DBNull.
                SetAttribute(GenericPipelineStageClass.ColumnNames.Name, value);
            }
        }

        /// <summary>
        /// No documentation
        /// </summary>
        public string Description
        {
            get
            {
                return (string)GetAttribute(GenericPipelineStageClass.ColumnNames.Description, string.Empty);
            }
            set
            {
                SetAttribute(GenericPipelineStageClass.ColumnNames.Description, value);
            }
        }

        /// <summary>
        /// No documentation
        /// </summary>
        public short? Order
        {
            get
            {
                // The column is read as a short, so only -32768 to 32767 can be held here.
                return (short?)GetAttribute(GenericPipelineStageClass.ColumnNames.Order, null);
            }
            set
            {
                // A cleared order is stored as DBNull so the column is written as SQL NULL.
                if (!value.HasValue) SetAttribute(GenericPipelineStageClass.ColumnNames.Order, DBNull.Value);
                else SetAttribute(GenericPipelineStageClass.ColumnNames.Order, value);
            }
        }

        #endregion
    }
}
