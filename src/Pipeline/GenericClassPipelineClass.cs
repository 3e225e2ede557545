/*
 * Describes the table of pipelines attached to classes: its name, its two column names and a
 * composite key, which are passed to TPersistClass with a section name. Items come out as
 * GenericClassPipeline objects, either through GenericClassPipelineClassEnumerator or through the
 * typed indexer. Both reuse a complex object already held at an index before loading a new one
 * from the row.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Pipeline {
    /// <summary>
    /// Classe de persistance des pipelines d'un objet selon une classe
    /// </summary>
    [Serializable()]
    public class GenericClassPipelineClass : TPersistClass
    {
        public const string TableName = "T_GENERICPIPELINECLASS_GPC";
        public static class ColumnNames
        {
            /// <summary>
            /// ColumnNames and PropertyColumnNames hold the same two names; GenericClassPipeline
            /// reads and writes through ColumnNames.
            /// </summary>
            public const string PipelineId = "GPI_OI_ID";
            public const string ClassId = "GNC_OI_ID";

        }

        public static class PropertyColumnNames
        {
            public const string PipelineId = "GPI_OI_ID";
            public const string ClassId = "GNC_OI_ID";

        }

        /// <summary>
        /// Composite key with pipeline id first and class id second, separated by a semicolon.
        /// </summary>
        public const string PrimaryKeyName = "GPI_OI_ID;GNC_OI_ID";

        // Flag for object disposal.
        private bool _b_disposed = false;


        public GenericClassPipelineClass(string p_s_section_name)
            : base(TableName, PrimaryKeyName, p_s_section_name, "")
        {
        }

        public GenericClassPipelineClass(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }



        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Return generic enumerator for the class.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            // The prototype passed to the enumerator is bound to this class.
            TCacheObject object_Class = new GenericClassPipeline(this);
            return new GenericClassPipelineClassEnumerator(this, object_Class);
        }

        /// <summary>
        /// Indexor returning GenericClassPipeline object at specified index.
        /// </summary>
        public new GenericClassPipeline this[int index]
        {
            // Hides the base indexer with a typed result. An index at or past Count returns null:
            // with Count 3, index 3 gives null while index 2 is loaded. Unlike the enumerator,
            // this path returns the new object whatever GetObject reports.
            get
            {
                if (index >= Count)
                    return null;

                GenericClassPipeline local_o_GenericClassPipeline = (GenericClassPipeline)GetComplexObject(index);
                if (local_o_GenericClassPipeline == null)
                {
                    local_o_GenericClassPipeline = new GenericClassPipeline(this);
                    GetObject(index, local_o_GenericClassPipeline);
                }
                return local_o_GenericClassPipeline;

            }
        }

        #region Implementation of IDispose

        protected override void Dispose(bool p_b_disposing)
        {
            if (!_b_disposed) {
                try {
                    if (p_b_disposing) {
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
