/*
 * A persisted link between a pipeline and a class that exposes both ids as nullable Guid
 * attributes keyed by GenericClassPipelineClass column names. Setting null stores DBNull.Value, so
 * the column can be written as a database NULL. It can be built from its class, from its class
 * plus key values, or directly from key values and a section name using the table constants.
 * Serialization and disposal are left to TPersistObject.
 */
using System;
using System.Runtime.Serialization;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Pipeline
{
    [Serializable()]
    public class GenericClassPipeline : TPersistObject
    {
        #region Properties
        public Guid? PipelineId
        {
            // Passes null as the fallback argument; the Guid? cast accepts either null or a boxed
            // Guid.
            get { return ((Guid?)GetAttribute(GenericClassPipelineClass.ColumnNames.PipelineId, null)); }
            set
            {
                if (!value.HasValue)
                    SetAttribute(GenericClassPipelineClass.ColumnNames.PipelineId, DBNull.Value);
                else
                    SetAttribute(GenericClassPipelineClass.ColumnNames.PipelineId, value);

            }
        }

        public Guid? ClassId
        {
            get { return ((Guid?)GetAttribute(GenericClassPipelineClass.ColumnNames.ClassId, null)); }
            set
            {
                if (!value.HasValue)
                    SetAttribute(GenericClassPipelineClass.ColumnNames.ClassId, DBNull.Value);
                else
                    SetAttribute(GenericClassPipelineClass.ColumnNames.ClassId, value);

            }
        }
        #endregion

        // Flag for object disposal.
        private bool _b_disposed = false;

        #region  -- un joli serializable

        public GenericClassPipeline(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion

        #region Constructeurs
        public GenericClassPipeline(GenericClassPipelineClass p_o_Class)
            : base(p_o_Class)
        { }

        /// <summary>
        /// Builds without a class instance by giving the base the table name, the composite key,
        /// the section name and the key values directly. PrimaryKeyName lists pipeline id first,
        /// then class id.
        /// </summary>
        public GenericClassPipeline(object[] p_o_Oid, string p_s_section_name)
            : base(GenericClassPipelineClass.TableName, GenericClassPipelineClass.PrimaryKeyName, p_s_section_name, p_o_Oid, "")
        { }

        public GenericClassPipeline(GenericClassPipelineClass p_o_Class, Object[] p_o_PkValue)
            : base(p_o_Class, p_o_PkValue)
        {

        }
        #endregion



        #region Implementation of IDispose

        /// <summary>
        /// The body runs only once; on that first call the finally block still reaches base.Dispose
        /// even if local cleanup throws.
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {
            if (!_b_disposed)
            {
                try
                {
                    if (p_b_disposing)
                    {
                        // Disposing managed objects.
                    }

                    // Disposing unmanaged objects.

                    _b_disposed = true;
                }
                finally
                {
                    // Calling base class to dispose any ressources.
                    base.Dispose(p_b_disposing);
                }
            }
        }
        #endregion

    }
}
