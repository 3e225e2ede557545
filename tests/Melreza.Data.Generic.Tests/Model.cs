/*
 * Static helpers that create one type, attribute, object or class through the library's own
 * classes under Database.Section. Each helper saves the row and returns the instance, so the
 * caller can use its Oid at once. Every call writes a new row.
 */
using System;
using System.Globalization;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>Builds the data a test needs through the library's own classes.</summary>
    public static class Model
    {
        /// <summary>
        /// These two cultures are the language key of stored attribute values. PersistanceTests
        /// addresses a value row by the culture name, for example "fr-FR".
        /// </summary>
        public static readonly CultureInfo French = new CultureInfo("fr-FR");
        public static readonly CultureInfo English = new CultureInfo("en-US");

        /// <summary>
        /// ParentTypeId is set only when a parent is given. The tests pass true for IsBaseType on
        /// the types that hold plain values such as strings and numbers.
        /// </summary>
        public static GenericType Type(string p_s_name, GenericType p_o_parent = null, bool p_b_isBaseType = false)
        {
            GenericType o_type = new GenericType(new GenericTypeClass(Database.Section));
            o_type.Name = p_s_name;
            o_type.IsBaseType = p_b_isBaseType;
            if (p_o_parent != null)
                o_type.ParentTypeId = p_o_parent.Oid;
            o_type.Save();
            return o_type;
        }

        /// <summary>
        /// Cardinality defaults to "0,1", and the tests pass "0,n" for attributes that hold several
        /// values. When IsComposition is true, ObjectTests expects the referenced objects to be
        /// deleted along with their owner. Order is 1 for every attribute created here.
        /// </summary>
        public static GenericAttribute Attribute(GenericType p_o_owner, string p_s_name, GenericType p_o_type, string p_s_cardinality = "0,1", bool p_b_isComposition = false)
        {
            GenericAttribute o_attribute = new GenericAttribute(new GenericAttributeClass(Database.Section));
            o_attribute.TypeId = p_o_owner.Oid;
            o_attribute.Name = p_s_name;
            o_attribute.AttributeTypeId = p_o_type.Oid;
            o_attribute.Cardinality = p_s_cardinality;
            o_attribute.IsComposition = p_b_isComposition;
            o_attribute.Order = 1;
            o_attribute.Save();
            return o_attribute;
        }

        /// <summary>
        /// ExternalId defaults to Guid.Empty. Both dates are set to the current local time.
        /// </summary>
        public static GenericObject Object(GenericType p_o_type, string p_s_code, Guid p_o_externalId = default(Guid))
        {
            GenericObject o_object = new GenericObject(Database.Section);
            o_object.TypeId = p_o_type.Oid;
            o_object.Code = p_s_code;
            o_object.ExternalId = p_o_externalId;
            o_object.DateCreated = DateTime.Now;
            o_object.DateUpdated = DateTime.Now;
            o_object.Save();
            return o_object;
        }

        /// <summary>
        /// ParentClassId is set only when a parent class is given.
        /// </summary>
        public static GenericClass Class(string p_s_name, GenericClass p_o_parent = null)
        {
            GenericClass o_class = new GenericClass(new GenericClassClass(Database.Section));
            o_class.Name = p_s_name;
            if (p_o_parent != null)
                o_class.ParentClassId = p_o_parent.Oid;
            o_class.Save();
            return o_class;
        }
    }
}
