/*
 * Describes the table that assigns generic objects to classes: its name, its two column names and
 * its composite key. The constructor passes these to TPersistClass together with a section name.
 * Enumerating an instance yields GenericClassObject items through
 * GenericClassObjectClassEnumerator, which is seeded with a prototype object bound to this class.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// Classe de persistance des affectations des objets generic aux classes
    /// </summary>
    [Serializable()]
    public class GenericClassObjectClass : TPersistClass
    {
        public const string TableName = "T_GENERICOBJECTCLASS_GOC";

        /// <summary>
        /// ColumnNames and PropertyColumnNames map each property to the same column name; attribute
        /// access in GenericClassObject goes through ColumnNames.
        /// </summary>
        public static class ColumnNames
        {
            public const string ObjectId = "GNO_OI_ID";
            public const string ClassId = "GNC_OI_ID";

        }
        
        public static class PropertyColumnNames
        {
            public const string ObjectId = "GNO_OI_ID";
            public const string ClassId = "GNC_OI_ID";

        }

        /// <summary>
        /// Semicolon-separated list of the key columns, object id first, then class id.
        /// </summary>
        public const string PrimaryKeyName = "GNO_OI_ID;GNC_OI_ID";

        // Flag for object disposal.
        private bool _b_disposed = false;


        /// <summary>
        /// The final empty string is passed unchanged to the base constructor along with the table,
        /// the key and the section name.
        /// </summary>
        public GenericClassObjectClass(string p_s_section_name) :
            base(TableName, PrimaryKeyName, p_s_section_name, string.Empty)
        {
        }

        public GenericClassObjectClass(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

     

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData( info, context);
        }

        /// <summary>
        /// Return generic enumerator for the class.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            // Gives the enumerator a prototype item bound to this class.
            TCacheObject object_Class = new GenericClassObject(this);
            return new GenericClassObjectClassEnumerator(this, object_Class);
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
