/*
 * A persisted link row holding an object id and a class id, each read and written as an attribute
 * keyed by a GenericClassObjectClass column name. It is built either empty from its class or from
 * primary key values, and leaves serialization and disposal to TPersistObject.
 */
using System;
using System.Runtime.Serialization;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
    [Serializable()]
    public class GenericClassObject : TPersistObject
    {
        /// <summary>
        /// Identifiant de l'objet.
        /// </summary>
        public Guid ObjectId
        {
            // The cast unboxes to a non-nullable Guid, so whatever GetAttribute returns here must
            // be a boxed Guid.
            get { return ((Guid)GetAttribute(GenericClassObjectClass.ColumnNames.ObjectId, Guid.Empty)); }
            set { SetAttribute(GenericClassObjectClass.ColumnNames.ObjectId, value); }
        }
        /// <summary>
        /// Identifiant de la classe.
        /// </summary>
        public Guid ClassId
        {
            get { return ((Guid)GetAttribute(GenericClassObjectClass.ColumnNames.ClassId, Guid.Empty)); }
            set { SetAttribute(GenericClassObjectClass.ColumnNames.ClassId, value); }
        }
        // Flag for object disposal.
        private bool _b_disposed = false;

        #region  -- un joli serializable

        /// <summary>
        /// Only base state is restored; _b_disposed is not serialized, so a deserialized instance
        /// starts undisposed.
        /// </summary>
        public GenericClassObject(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
        }
        #endregion

        #region  Constructeurs
        public GenericClassObject(GenericClassObjectClass p_o_Class)
            : base(p_o_Class)
        { }

        /// <summary>
        /// The key of this table, per GenericClassObjectClass.PrimaryKeyName, has two columns:
        /// object id, then class id.
        /// </summary>
        public GenericClassObject(GenericClassObjectClass p_o_Class, object[] p_ot_PkValues)
            : base(p_o_Class, p_ot_PkValues)
        {
        }
        #endregion

        #region Implementation of IDispose

        /// <summary>
        /// The flag turns repeated calls into no-ops, and on the first call the finally block still
        /// reaches base.Dispose even if local cleanup throws.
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
