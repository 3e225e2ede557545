/*
 * Maps one stored generic attribute value row onto typed nullable properties, each reading or
 * writing a named column through the inherited GetAttribute and SetAttribute pair. Null input is
 * written as DBNull.Value, so the column is stored as database null. Two static helpers read one
 * attribute of a GenericObject for a given culture and return it either as a single string or
 * split into an array on semicolons. Delete and Dispose do their own small steps and then defer to
 * the base class.
 */
using System;
using System.Runtime.Serialization;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic
{
    /// <summary>
    /// TGenericAttributeValue.
    /// </summary>
    [Serializable]
    public class GenericAttributeValue : TPersistObject
    {
        #region Deserialization et Seralization

        /// <summary>
        /// Deserialization constructor; it adds no state of its own, so the base class restores
        /// everything.
        /// </summary>
        public GenericAttributeValue(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Forwards to the base serializer and adds no fields, because every value lives in the
        /// base attribute store.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
 
        #endregion Deserialization et Seralization
        #region Attributs

        /// <summary>Accesseur de l'attribut AttributeId de l'objet.</summary>
        public Guid? AttributeId
        {
            // The null fallback casts to a null Guid?, so a missing value reads as null rather
            // than Guid.Empty.
            get { return (Guid?)GetAttribute("GAT_OI_ID", null); }
            // A null value is written as DBNull.Value instead of a boxed null, so the column is
            // stored as database null; the other nullable setters below follow the same rule.
            set { if (!value.HasValue) SetAttribute("GAT_OI_ID", DBNull.Value); else SetAttribute("GAT_OI_ID", value); }
        }


        /// <summary>Accesseur de l'attribut ObjectId de l'objet.</summary>
        public Guid? ObjectId
        {
            get { return (Guid?)GetAttribute("GNO_OI_ID", null); }
            set
            {
                if (!value.HasValue) SetAttribute("GNO_OI_ID", DBNull.Value);
                else SetAttribute("GNO_OI_ID", value);
            }
        }      

        /// <summary>Accesseur de l'attribut Culture de l'objet.</summary>
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                // The fallback is string.Empty, and an empty name builds the invariant culture, so
                // this getter never returns null.
                string cultureName = (string)GetAttribute("LAN_SL_ID", string.Empty);
                return new System.Globalization.CultureInfo(cultureName);
            }
            set
            {
                // Only the culture name, such as "fr-FR", is stored; a null culture clears the
                // column to DBNull.Value.
                if (value == null) SetAttribute("LAN_SL_ID", DBNull.Value);
                else SetAttribute("LAN_SL_ID", value.Name);
            }
        }

        /// <summary>Accesseur de l'attribut StringValue de l'objet.</summary>
        public string StringValue
        {
            get { return (string)GetAttribute("GAV_LL_VALUE", string.Empty); }
            // Unlike the nullable setters, a null string is passed to SetAttribute as is and is
            // not converted to DBNull.Value.
            set { SetAttribute("GAV_LL_VALUE", value); }
        }


        /// <summary>Accesseur de l'attribut BooleanValue de l'objet.</summary>
        public Boolean? BooleanValue
        {
            get { return (Boolean?)GetAttribute("GAV_BL_VALUE", null); }
            set { if (!value.HasValue) SetAttribute("GAV_BL_VALUE", DBNull.Value); else SetAttribute("GAV_BL_VALUE", value); }
        }


        /// <summary>Accesseur de l'attribut DateTimeValue de l'objet.</summary>
        public DateTime? DateTimeValue
        {
            get { return (DateTime?)GetAttribute("GAV_DT_VALUE", null); }
            set { if (!value.HasValue) SetAttribute("GAV_DT_VALUE", DBNull.Value); else SetAttribute("GAV_DT_VALUE", value); }
        }


		/// <summary>Accesseur de l'attribut DecimalValue de l'objet.</summary>
        public decimal? DecimalValue
        {
			get { return (decimal?)GetAttribute("GAV_DC_VALUE", null); }
            set { if (!value.HasValue) SetAttribute("GAV_DC_VALUE", DBNull.Value); else SetAttribute("GAV_DC_VALUE", value); }
        }


        /// <summary>Accesseur de l'attribut IntegerValue de l'objet.</summary>
        public Int32? IntegerValue
        {
            get { return (Int32?)GetAttribute("GAV_NM_VALUE", null); }
            set { if (!value.HasValue) SetAttribute("GAV_NM_VALUE", DBNull.Value); else SetAttribute("GAV_NM_VALUE", value); }
        }

        /// <summary>Accesseur de l'attribut UniqueIdentifierValue de l'objet.</summary>
        public Guid? UniqueIdentifierValue
        {
            get { return (Guid?)GetAttribute("GAV_OI_VALUE", null); }
            set { if (!value.HasValue) SetAttribute("GAV_OI_VALUE", DBNull.Value); else SetAttribute("GAV_OI_VALUE", value); }
        }

        #endregion Attributs
        #region Composites


        #endregion Composites
        #region Methodes Privées

		/// <summary>
        /// Constructeur de validation.  
        /// </summary> 
        /// <param name="p_o_Class">Classe de la classe.</param>
        public GenericAttributeValue(GenericAttributeValueClass p_o_Class) : base(p_o_Class)
        {
        }


		/// <summary>
        /// Constructeur de chargement.  
        /// </summary> 
        /// <param name="p_o_Class">Classe de la classe.</param> 
        /// <param name="p_ot_PkValues">Identifiant.</param> 
        public GenericAttributeValue(GenericAttributeValueClass p_o_Class, object[] p_ot_PkValues) : base(p_o_Class, p_ot_PkValues)
        {
        }

        /// <summary>
        /// Charge les composants
        /// </summary>
        private void LoadComponents()
        {
        }

        /// <summary>
        /// Méthode de suppression de l'objet.
        /// </summary>
        public override void Delete()
        {
            // LoadComponents has an empty body in this type, so only base.Delete does any work
            // here.
            LoadComponents();
            base.Delete();
        }

        #endregion Methodes Privées
        #region Membres de IDisposable

        /// <summary>
        /// Dispose la classe
        /// </summary>
        private bool _b_disposed = false;

        protected override void Dispose(bool p_b_disposing)
        {
            // The flag makes the body run only once; later calls skip both the flag update and the
            // base call.
            if (!_b_disposed)
            {
                try
                {
                    if (p_b_disposing)
                    {
                    }

                    _b_disposed = true;
                }
                finally
                {
                    // Placed in finally so that the base release still runs if the local step
                    // throws.
                    base.Dispose(p_b_disposing);
                }
            }
        }

        /// <summary>
        /// Returns the attribute's ToString() for the given culture. It returns an empty string
        /// when the object is not valid or the attribute is null. i_Object must not be null,
        /// because IsValid is read first.
        /// </summary>
        public static string GetAttributeStringValue(GenericObject i_Object, Guid i_AttributeOid, System.Globalization.CultureInfo LanguageCode)
        {
            if (i_Object.IsValid)
            {
                object obj = i_Object.GetAttribute(i_AttributeOid, LanguageCode);
                if (obj != null)
                    return obj.ToString();
                else
                    return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Splits the text form on ';', so "red;green" gives ["red", "green"]. It returns null, not
        /// an empty array, when the object is invalid or the value is null, so callers must check
        /// for null.
        /// </summary>
        public static string[] GetAttributeMultivaluateStringValue(GenericObject i_Object, Guid i_AttributeOid, System.Globalization.CultureInfo LanguageCode)
        {
            if (i_Object.IsValid)
            {
                object obj = i_Object.GetAttribute(i_AttributeOid, LanguageCode);

                if (obj != null)
                {
                    return obj.ToString().Split(';');
                }
            }
            return null;
        }


        #endregion Membres de IDisposable
    }
}
