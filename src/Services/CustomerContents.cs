/*
 * Reads and writes GENERIC-section attribute values that belong to a customer, found by the
 * customer id as external id plus a type. The constructors load the customer's values once into
 * _contents. AddContentToCustomer and DeleteContentFromCustomer then change and save entries from
 * that loaded set. The static methods keep no state and return DataTables straight from
 * GenericAttributeValueClass queries. The GetImages methods read image ids from a
 * semicolon-separated attribute value and then fetch the contents for those ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Services
{
  public class CustomerContents
  {
    private const string K_SECTION = "GENERIC";

    /// <summary>
    /// Null when the name-based constructor cannot resolve the type; GetContents then returns null,
    /// and the add and delete methods do nothing.
    /// </summary>
    private GenericAttributeValueClass _contents;
    public GenericAttributeValueClass Contents { get { return _contents; } }

    /// <summary>
    /// Used only when AddContentToCustomer has to create the customer's object because nothing was
    /// loaded.
    /// </summary>
    private Guid _externalId;
    private Guid _typeId;

    public CustomerContents(Guid Customer_Id, Guid Type_Id, CultureInfo LanguageCode)
    {
      _contents = new CustomerContentCollection();
      _externalId = Customer_Id;
      _typeId = Type_Id;

      _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(Customer_Id, Type_Id, LanguageCode, K_SECTION);
    }

    /// <summary>
    /// Resolves TypeName in the GENERIC section first; for a type that is not valid no field is
    /// set, so Contents stays null.
    /// </summary>
    public CustomerContents(Guid Customer_Id, string TypeName, CultureInfo LanguageCode)
    {
      GenericType Type = GenericType.GetTypeByName(K_SECTION, TypeName);
      if (Type.IsValid)
      {
        _contents = new CustomerContentCollection();
        _externalId = Customer_Id;
        _typeId = Type.Oid;

        _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(Customer_Id, _typeId, LanguageCode, K_SECTION);
      }

    }

    /// <summary>
    /// Get all contents for a customer
    /// </summary>
    public DataTable GetContents()
    {
      return Contents == null ? null : Contents._o_Class;
    }

    /// <summary>
    /// Get the contents for a specific customer based on the code
    /// </summary>
    /// <param name="CustomerId">ID of the customer</param>
    /// <param name="Code">Code of the content</param>
    /// <param name="LanguageCode">Language of the content</param>
    public static DataTable GetContent(Guid CustomerId, string Code, CultureInfo LanguageCode)
    {
      return GenericAttributeValueClass.GetDataContentsForObject(CustomerId, Code, LanguageCode, K_SECTION);
    }

    /// <summary>
    /// Get the contents for a specific customer based on Object ID
    /// </summary>
    /// <param name="CustomerId">Id of the customer</param>
    /// <param name="ObjectId">Id of the content</param>
    /// <param name="LanguageCode">Language</param>
    public static DataTable GetContent(Guid CustomerId, Guid ObjectId, CultureInfo LanguageCode)
    {
      return GenericAttributeValueClass.GetDataContentsForObject(ObjectId, LanguageCode, K_SECTION);
    }

    public static DataTable GetContents(Guid CustomerId, Guid TypeId, CultureInfo LanguageCode)
    {
      return GenericAttributeValueClass.GetDataContentsForExternalObject(CustomerId, TypeId, LanguageCode, K_SECTION);
    }

    public static DataTable GetContents(Guid CustomerId, string TypeName, CultureInfo LanguageCode)
    {
      // A name that does not resolve gives null rather than an empty table, so callers must check
      // for null.
      GenericType Type = GenericType.GetTypeByName(K_SECTION, TypeName);
      if (Type.IsValid)
      {
        return GenericAttributeValueClass.GetDataContentsForExternalObject(CustomerId, Type.Oid, LanguageCode, K_SECTION);
      }

      return null;
    }


    public static DataTable GetImage(Guid ImageId, CultureInfo LanguageCode)
    {
      return GenericAttributeValueClass.GetDataContentsForObject(ImageId, LanguageCode, K_SECTION);
    }

    public static DataTable GetImages(Guid CustomerId, string ImageAttributeName, CultureInfo LanguageCode)
    {
      DataTable Contents = GenericAttributeValueClass.GetDataContentsForObject(CustomerId, LanguageCode, K_SECTION);
      // Only the first row whose GAT_SL_NAME equals ImageAttributeName (exact, case-sensitive) is
      // used; its GAV_LL_VALUE of "a;b" becomes ids "a" and "b", and both contents come back in
      // one table. No matching row gives null.
      foreach (DataRow dr in Contents.Rows)
      {
        if (dr["GAT_SL_NAME"].ToString() == ImageAttributeName)
        {
          string[] imageIds = dr["GAV_LL_VALUE"].ToString().Split(';');
          return GenericAttributeValueClass.GetDataContentsForObjects(imageIds.ToList(), LanguageCode, K_SECTION);
        }
      }
      return null;
    }

    public static DataTable GetImages(string[] CustomerIds, string ImageAttributeName, CultureInfo LanguageCode)
    {
      DataTable Contents = GenericAttributeValueClass.GetDataContentsForObjects(CustomerIds.ToList(), LanguageCode, K_SECTION);

      List<string> imageIds = new List<string>();
      // Gathers ids from every matching row of every customer; Union drops repeats, so rows "a;b"
      // and "b;c" give a, b, c. With no matching row the list stays empty and null is returned.
      foreach (DataRow dr in Contents.Rows)
      {
        if (dr["GAT_SL_NAME"].ToString() == ImageAttributeName)
        {
          string[] currImageIds = dr["GAV_LL_VALUE"].ToString().Split(';');
          if (currImageIds.Length > 0)
            imageIds = imageIds.Union(currImageIds.ToList()).ToList();
        }
      }
      if (imageIds.Count > 0)
        return GenericAttributeValueClass.GetDataContentsForObjects(imageIds, LanguageCode, K_SECTION);
      return null;
    }

    /// <summary>
    /// Stores Value under attribute ContentId by one of three paths: overwrite an existing value,
    /// add a value to the customer's existing object, or create that object. The exact runtime type
    /// picks the field: string, DateTime, else decimal via ToString, so int 5 becomes "5" then 5m,
    /// while true becomes "True" and throws FormatException. Value must not be null, since GetType
    /// is called on it.
    /// </summary>
    public void AddContentToCustomer(Guid ContentId, object Value, CultureInfo LanguageCode)
    {
      bool isFind = false;

      if (_contents != null)
      {
        foreach (GenericAttributeValue genericAttributeValue in _contents)
        {
          // Only the first value with this attribute id is updated; AttributeId.Value throws if a
          // loaded value has no attribute id.
          if (genericAttributeValue.AttributeId.Value == ContentId)
          {
            isFind = true;
            if (typeof(string) == Value.GetType())
              genericAttributeValue.StringValue = Value.ToString();
            else if (typeof(DateTime) == Value.GetType())
              genericAttributeValue.DateTimeValue = Convert.ToDateTime(Value);
            else genericAttributeValue.DecimalValue = Convert.ToDecimal(Value.ToString());
            genericAttributeValue.Save();
            break;
          }
        }

        if (!isFind)
        {
          // The customer already has stored contents, so the new value takes the ObjectId read
          // through GetFirstObject and joins that object instead of starting a second one.
          if (_contents.Count > 0)//if a content already exists, use it and replace it attributevalue
          {
            GenericAttributeValue newGenericAttributeValue = new GenericAttributeValue(_contents);
            GenericAttributeValue genericAttributeValue = new GenericAttributeValue(_contents);
            _contents.GetFirstObject(genericAttributeValue);
            newGenericAttributeValue.ObjectId = genericAttributeValue.ObjectId;
            newGenericAttributeValue.AttributeId = ContentId;
            newGenericAttributeValue.Culture = LanguageCode;
            if (typeof(string) == Value.GetType())
              newGenericAttributeValue.StringValue = Value.ToString();
            else if (typeof(DateTime) == Value.GetType())
              newGenericAttributeValue.DateTimeValue = Convert.ToDateTime(Value);
            else newGenericAttributeValue.DecimalValue = Convert.ToDecimal(Value.ToString());

            newGenericAttributeValue.Save();
          }
          else // else get the generic attribute and create everything else
          {
            // With nothing loaded, an id that is not a valid GENERIC attribute makes the call
            // return without any change or error.
            GenericAttribute currAtt = new GenericAttribute(ContentId, K_SECTION);
            if (currAtt.IsValid)
            {
              // Builds the customer's object with the customer id as both ExternalId and Code, the
              // constructor's type and version 1, then saves it after adding the value.
              GenericObject go = new GenericObject(K_SECTION);
              go.ExternalId = _externalId;
              go.Code = _externalId.ToString();
              go.DateCreated = DateTime.Now;
              go.DateUpdated = DateTime.Now;
              go.TypeId = _typeId;
              go.Version = 1;
              if (Value.GetType() == typeof(string))
                go.AddAttribute(ContentId, Value.ToString(), LanguageCode);
              else if (Value.GetType() == typeof(DateTime))
                go.AddAttribute(ContentId, Convert.ToDateTime(Value), LanguageCode);
              else
                go.AddAttribute(ContentId, Convert.ToDecimal(Value.ToString()), LanguageCode);

              go.Save();
              _contents.Union(go.Attributes);
            }
          }
        }
      }
    }


    /// <summary>
    /// Removes the first loaded value with attribute id ContentId by calling Delete and then Save;
    /// with no match or nothing loaded nothing happens.
    /// </summary>
    public void DeleteContentFromCustomer(Guid ContentId)
    {
      if (_contents != null)
      {
        foreach (GenericAttributeValue genericAttributeValue in _contents)
        {
          if (genericAttributeValue.AttributeId.Value == ContentId)
          {
            genericAttributeValue.Delete();
            genericAttributeValue.Save();
            break;
          }
        }
      }
    }


  }
}
