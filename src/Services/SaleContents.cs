/*
 * Reads and writes GENERIC-section attribute values attached to a sale, found by the sale's
 * external id plus a type. Each instance loads the values once into _contents, and
 * AddContentToSale and DeleteContentFromCustomer then update, add or remove entries from that set
 * and save them. The static lookups keep no state and return DataTables. For images they either
 * load a collection and hand back its _o_Class table or split a semicolon-separated id list and
 * fetch those objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Services
{
  /// <summary>
  /// GenericAttributeValueClass bound to the GENERIC section through its base constructor.
  /// </summary>
  public class SaleContentCollection : GenericAttributeValueClass
  {
    private const string K_SECTION = "GENERIC";

    public SaleContentCollection() : base(K_SECTION) { }
     
  }

  public class SaleContents
  {
    private const string K_SECTION = "GENERIC";

    /// <summary>
    /// Stays null when the type name fails to resolve; GetContents then returns null, and the add
    /// and delete methods skip all work.
    /// </summary>
    private GenericAttributeValueClass _contents;
    public GenericAttributeValueClass Contents { get { return _contents; } }

    private Guid _externalId;
    private Guid _typeId;

    public SaleContents(Guid CustomerId, Guid TypeId, CultureInfo LanguageCode)
    {
      _contents = new SaleContentCollection();
      _externalId = CustomerId;
      _typeId = TypeId;

      _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(CustomerId, TypeId, LanguageCode, K_SECTION);
    }

    /// <summary>
    /// Looks up TypeName in the GENERIC section; an invalid type leaves every field unset.
    /// </summary>
    public SaleContents(Guid Customer_Id, string TypeName, CultureInfo LanguageCode)
    {
      GenericType Type = GenericType.GetTypeByName(K_SECTION, TypeName);
      if (Type.IsValid)
      {
        _contents = new SaleContentCollection();
        _externalId = Customer_Id;
        _typeId = Type.Oid;

        _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(Customer_Id, _typeId, LanguageCode, K_SECTION);
      }

    }

    /// <summary>
    /// Get all contents for a sale
    /// </summary>
    public DataTable GetContents()
    {
      // Hands back the loaded collection's _o_Class table, or null for an instance built with an
      // unresolved type name.
      return Contents == null ? null : Contents._o_Class;
    }

    /// <summary>
    /// Get the contents for a specific sale based on the code
    /// </summary>
    /// <param name="SaleId">ID of the sale</param>
    /// <param name="Code">Code of the content</param>
    /// <param name="LanguageCode">Language of the content</param>
    public static DataTable GetContent(Guid SaleId, string Code, CultureInfo LanguageCode)
    {
      return GenericAttributeValueClass.GetDataContentsForObject(SaleId, Code, LanguageCode, K_SECTION);
    }

    /// <summary>
    /// Get the contents for a specific sale based on Object ID
    /// </summary>
    /// <param name="SaleId">Id of the sale</param>
    /// <param name="ObjectId">Id of the content</param>
    /// <param name="LanguageCode">Language</param>
    public static DataTable GetContent(Guid SaleId, Guid ObjectId, CultureInfo LanguageCode)
    {
      return GenericAttributeValueClass.GetDataContentsForObject(ObjectId, LanguageCode, K_SECTION);
    }

    public static DataTable GetContents(Guid SaleId, Guid TypeId, CultureInfo LanguageCode)
    {
      return GenericAttributeValueClass.GetDataContentsForExternalObject(SaleId, TypeId, LanguageCode, K_SECTION);
    }

    public static DataTable GetContents(Guid SaleId, string TypeName, CultureInfo LanguageCode)
    {
      // An unknown type name gives null, not an empty table.
      GenericType Type = GenericType.GetTypeByName(K_SECTION, TypeName);
      if (Type.IsValid)
      {
        return GenericAttributeValueClass.GetDataContentsForExternalObject(SaleId, Type.Oid, LanguageCode, K_SECTION);
      }

      return null;
    }

    public static DataTable GetImage(Guid ImageId, CultureInfo LanguageCode)
    {
      // Loads the image's values as a collection and returns its _o_Class table.
      return GenericAttributeValueClass.GetAttributeValueForObject(ImageId, LanguageCode, K_SECTION)._o_Class;
    }

    public static DataTable GetImages(Guid SaleId, string ImageAttributeName, CultureInfo LanguageCode)
    {
      DataTable Contents = GenericAttributeValueClass.GetDataContentsForObject(SaleId, LanguageCode, K_SECTION);
      // Stops at the first row whose GAT_SL_NAME matches exactly; a GAV_LL_VALUE of "x;y" yields
      // ids "x" and "y", whose collection table is returned. No match returns null.
      foreach (DataRow dr in Contents.Rows)
      {
        if (dr["GAT_SL_NAME"].ToString() == ImageAttributeName)
        {
          string[] imageIds = dr["GAV_LL_VALUE"].ToString().Split(';');
          return GenericAttributeValueClass.GetAttributeValueForObjects(imageIds.ToList(), LanguageCode, K_SECTION)._o_Class;
        }
      }
      return null;
    }

    public static DataTable GetImages(string[] SaleIds, string ImageAttributeName, CultureInfo LanguageCode)
    {
      DataTable Contents = GenericAttributeValueClass.GetDataContentsForObjects(SaleIds.ToList(), LanguageCode, K_SECTION);

      List<string> imageIds = new List<string>();
      // Merges ids from all matching rows of all sales without repeats, so "x;y" and "y;z" become
      // x, y, z, loaded in one call. With no match the list is empty and null is returned.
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
        return GenericAttributeValueClass.GetAttributeValueForObjects(imageIds, LanguageCode, K_SECTION)._o_Class;
      return null;
    }

    /// <summary>
    /// Sets attribute ContentId on this sale's contents by overwriting a loaded value, adding a
    /// value to the sale's existing object, or creating the object. A string or DateTime Value
    /// fills the matching field; any other type goes through ToString into decimal, so 2.5 becomes
    /// 2.5m, while a Guid throws FormatException. A null Value throws at GetType.
    /// </summary>
    public void AddContentToSale(Guid ContentId, object Value, CultureInfo LanguageCode)
    {
      bool isFind = false;

      if (_contents != null)
      {
        foreach (GenericAttributeValue genericAttributeValue in _contents)
        {
          // The first value with this attribute id is overwritten and saved, and the loop stops
          // there; AttributeId must have a value for every loaded entry.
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
          // Contents exist but not this attribute, so the new value takes the ObjectId of entry 0
          // and lands on the sale's existing object.
          if (_contents.Count > 0)//if a content already exists, use it and replace it attributevalue
          {
            GenericAttributeValue newGenericAttributeValue = new GenericAttributeValue(_contents);
            GenericAttributeValue genericAttributeValue = _contents[0];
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
            // Nothing loaded, so the attribute id is checked; an invalid id ends the call
            // silently.
            GenericAttribute currAtt = new GenericAttribute(ContentId, K_SECTION);
            if (currAtt.IsValid)
            {
              // Creates the sale's object keyed by _externalId as ExternalId and Code, with the
              // constructor's type and version 1, and saves it once the value is added.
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
    /// Deletes the first loaded value whose attribute id is ContentId, calling Delete and then
    /// Save; does nothing when nothing is loaded or nothing matches.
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
