/*
 * Describes the pipeline table, its key and its three columns, which are passed to TPersistClass
 * with a section name. Items are GenericPipeline objects produced by
 * GenericPipelineClassEnumerator or by the typed indexer. Both create a new object on each access
 * and load it from the row, without reusing a held complex object.
 */
using System.Collections;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Pipeline {
    /// <summary>
    /// Classe de persistance des pipelines
    /// </summary>
    public class GenericPipelineClass : TPersistClass {

        public const string TableName = "T_GENERICPIPELINE_GPI";
        public const string PrimaryKeyName = "GPI_OI_ID";

        public static class ColumnNames
        {
            /// <summary>
            /// ColumnNames and PropertyColumnNames carry identical names; GenericPipeline reads and
            /// writes through ColumnNames.
            /// </summary>
            public const string PipelineId = "GPI_OI_ID";
            public const string Name = "GPI_SL_NAME";
            public const string Description = "GPI_LL_DESCRIPTION";
        }

        public static class PropertyColumnNames
        {
            public const string PipelineId = "GPI_OI_ID";
            public const string Name = "GPI_SL_NAME";
            public const string Description = "GPI_LL_DESCRIPTION";

        }


        private bool _b_disposed = false;

        public GenericPipelineClass(string p_s_section_name)
            : base(TableName, PrimaryKeyName, p_s_section_name, "")
        {
           
        }

        public override IEnumerator GetEnumerator() {
            // The prototype given to the enumerator is bound to this class.
            TCacheObject object_Class = new GenericPipeline(this);
            return new GenericPipelineClassEnumerator(this, object_Class);
        }

        /// <summary>
        /// Indexor returning GenericPipeline object at specified index.
        /// </summary>
        public new GenericPipeline this[int index] {
            // Hides the base indexer. Each access builds a new GenericPipeline and returns it
            // whatever GetObject reports, so two reads of the same index give distinct instances.
            get {
                    GenericPipeline local_T = new GenericPipeline(this);
                    GetObject(index, local_T);
                    return local_T;
            }
        }




        #region Implementation of IDispose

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
