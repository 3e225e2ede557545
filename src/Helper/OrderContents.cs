/*
 * Reads and edits the attribute values stored for one external order under a given generic type,
 * always in the GENERIC section. The constructors load the value collection for the order id and a
 * type found by id or by name. The static GetContents overloads return the same data as a
 * DataTable and keep no state. AddContentToOrder updates a matching value, or adds one next to the
 * existing values. If no values exist, it creates a generic object for the order that carries the
 * first value. DeleteContentFromOrder removes the first matching value.
 */
using System;
using System.Globalization;
using System.Data;

namespace Melreza.Data.Generic.Helper
{
    public class OrderContents
    {
        /// <summary>
        /// Section name passed to every load made here.
        /// </summary>
        private const string  K_SECTION = "GENERIC";
        private GenericAttributeValueClass _contents;

        public GenericAttributeValueClass Contents
        {
            get { return _contents; }
        }
        private Guid _externalId;
        private Guid _typeId;

        public OrderContents(Guid Order_Id, Guid Type_Id, CultureInfo LanguageCode)
        {
            _contents = new OrderContentCollection();
            _externalId = Order_Id;
            _typeId = Type_Id;
            // The collection loaded here is the one AddContentToOrder and DeleteContentFromOrder
            // search.
            _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(Order_Id, Type_Id, LanguageCode, K_SECTION);
        }
        public OrderContents(Guid Order_Id, string TypeName, CultureInfo LanguageCode)
        {
            GenericType type = GenericType.GetTypeByName(K_SECTION, TypeName);
            // If no type has this name, all fields keep their defaults: _contents stays null, so
            // GetContents returns null and the add and delete methods do nothing.
            if (type.IsValid)
            {
                _contents = new OrderContentCollection();
                _externalId = Order_Id;
                _typeId = type.Oid;           
                _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(Order_Id, _typeId, LanguageCode, K_SECTION);
            }

        }

        public DataTable GetContents()
        {
            // Returns the loaded collection's _o_Class member as the table, or null when nothing
            // was loaded.
            return Contents == null ? null : Contents._o_Class;
        }

        public static DataTable GetContents(Guid OrderId, Guid TypeId, CultureInfo LanguageCode)
        {
            return GenericAttributeValueClass.GetDataContentsForExternalObject(OrderId, TypeId, LanguageCode, K_SECTION);
        }
        public static DataTable GetContents(Guid OrderId, string TypeName, CultureInfo LanguageCode)
        {
            GenericType type = GenericType.GetTypeByName(K_SECTION, TypeName);
            if (type.IsValid)
            {
                // An unknown type name gives null, as with the instance constructor.
                return GenericAttributeValueClass.GetDataContentsForExternalObject(OrderId, type.Oid, LanguageCode, K_SECTION);
            }
            else
                return null;

        }

        public void AddContentToOrder(Guid ContentId, object Value, CultureInfo LanguageCode)
        {
            bool toSkip = false;
            if (this._contents != null)
            {
                foreach (GenericAttributeValue gav in _contents)
                {
                    // An existing value for this attribute is updated and saved, and the loop
                    // stops at the first match.
                    if (gav.AttributeId.Value == ContentId)
                    {
                        toSkip = true;
                        // Value's runtime type picks the typed property: string, DateTime, int and
                        // bool map directly. Anything else is turned into text and parsed by
                        // Convert.ToDecimal under the current culture, so a long 7 becomes "7" and
                        // then 7m. A null Value throws at GetType.
                        if (Value.GetType() == typeof(string))
                            gav.StringValue =Value.ToString();
                        else if (Value.GetType() == typeof(DateTime))
                            gav.DateTimeValue = Convert.ToDateTime(Value);
                        else if (Value.GetType() == typeof(int))
                            gav.IntegerValue = Convert.ToInt32(Value);
                        else if (Value.GetType() == typeof(bool))
                            gav.BooleanValue = Convert.ToBoolean(Value);
                        else
                            gav.DecimalValue = Convert.ToDecimal(Value.ToString());
                        gav.Save();
                        break;
                    }
                }
                if (toSkip == false)
                {
                    // When values already exist, the new one copies the ObjectId of the first
                    // value, which attaches it to the same generic object.
                    if (this._contents.Count>0 )
                    {
                        GenericAttributeValue gav = new GenericAttributeValue(_contents);
                        GenericAttributeValue sampleCatAtt=new GenericAttributeValue(_contents);
                        _contents.GetFirstObject(sampleCatAtt);
                        gav.ObjectId = sampleCatAtt.ObjectId;
                        gav.AttributeId = ContentId;
                        gav.Culture = LanguageCode;

                        if (Value.GetType() == typeof(string))
                            gav.StringValue = Value.ToString();
                        else if (Value.GetType() == typeof(DateTime))
                            gav.DateTimeValue = Convert.ToDateTime(Value);
                        else if (Value.GetType() == typeof(int))
                            gav.IntegerValue = Convert.ToInt32(Value);
                        else if (Value.GetType() == typeof(bool))
                            gav.BooleanValue = Convert.ToBoolean(Value);
                        else
                            gav.DecimalValue = Convert.ToDecimal(Value.ToString());
                        gav.Save();
                    }
                    else
                    {

                        // No values yet: the attribute id is looked up first, and nothing happens
                        // if it is not valid.
                        GenericAttribute ga = new GenericAttribute(ContentId, K_SECTION);
                        if (ga.IsValid)
                        {
                            GenericObject goContent = new GenericObject(K_SECTION);
                        
                            goContent.ExternalId = _externalId;
                            // Code is "Order_" followed by the order Guid in its hyphenated form.
                            goContent.Code = "Order_" + _externalId.ToString();
                            goContent.DateCreated = DateTime.Now;
                            goContent.DateUpdated = DateTime.Now;
                            goContent.TypeId = _typeId;
                            goContent.Version = 1;
                            if (Value.GetType() == typeof(string))
                                goContent.AddAttribute(ContentId, Value.ToString(), LanguageCode);
                            else if (Value.GetType() == typeof(DateTime))
                                goContent.AddAttribute(ContentId, Convert.ToDateTime(Value), LanguageCode);
                            else if (Value.GetType() == typeof(int))
                                goContent.AddAttribute(ContentId, Convert.ToInt32(Value), LanguageCode);
                            else if (Value.GetType() == typeof(bool))
                                goContent.AddAttribute(ContentId, Convert.ToBoolean(Value), LanguageCode);
                            else
                                goContent.AddAttribute(ContentId, Convert.ToDecimal(Value.ToString()), LanguageCode);
                            goContent.Save();
                            // Passes the new object's attributes to Union on _contents.
                            _contents.Union(goContent.Attributes);
                        }
                    }
                }
            }
        }

        public void DeleteContentFromOrder(Guid ContentId)
        {
            if (this._contents != null)
            {
                foreach (GenericAttributeValue gav in _contents)
                {
                    // Only the first value whose attribute matches is deleted and saved; with no
                    // loaded contents nothing happens.
                    if (gav.AttributeId.Value == ContentId)
                    {
                        gav.Delete();
                        gav.Save();                       
                        break;
                    }
                }
            }
        }
    }
}
