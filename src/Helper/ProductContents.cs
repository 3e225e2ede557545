using Melreza.Data.Generic.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;

namespace Melreza.Data.Generic.Helper
{
    /// <summary>
    /// Classe permetant la manipulation complete d'un ensemble de produit
    /// </summary>
    public class ProductContents
    {
        private const string K_SECTION = "GENERIC";
        GenericAttributeValueClass _contents;
        Guid _externalId;
        Guid _typeId;
        /// <summary>
        /// Liste des contenus d'un produit
        /// </summary>
        public GenericAttributeValueClass Contents
        {
            get
            {
                return _contents;
            }
        }

        /// <summary>
        /// Retroune la valeur d'un content en fonction de son identifiant
        /// </summary>
        /// <param name="ContentId">Identifiant unique du content</param>
        /// <returns>Object</returns>
        public object GetContent(System.Guid ContentId)
        {
            // When _contents is null the lookup is skipped, and the result depends on _at.IsValid
            // alone.
            GenericAttributeValue _at = new GenericAttributeValue(_contents);
            if (_contents != null)
                _contents.GetObject(ContentId, _at);

            if (_at.IsValid)
            {
                // Checked in this order: decimal first, then date, then string. Only these three
                // fields are read, matching the three kinds AddContentToProduct writes.
                if (_at.DecimalValue.HasValue)
                    return _at.DecimalValue;
                else if (_at.DateTimeValue.HasValue)
                    return _at.DateTimeValue;
                else
                    return _at.StringValue;
            }

            return null;
        }

        #region constructeur

        public ProductContents(Guid Product_Id, Guid Type_Id, CultureInfo LanguageCode)
        {
            _contents = new ProductContentCollection();
            _externalId = Product_Id;
            _typeId = Type_Id;
            _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(Product_Id, Type_Id, LanguageCode, K_SECTION);
        }

        /// <summary>
        /// Instancie un objet de type ProductContent
        /// </summary>
        /// <param name="Product_Id">Identifiant unique du produit</param>
        /// <param name="TypeName">Nom du type du produit</param>
        /// <param name="LanguageCode">Code de la langue</param>
        public ProductContents(Guid Product_Id, string TypeName, CultureInfo LanguageCode)
        {
            // If TypeName does not resolve, _contents stays null: the instance methods do nothing
            // and GetContents returns null.
            GenericType _t = GenericType.GetTypeByName(K_SECTION, TypeName);

            if (_t.IsValid)
            {
                _contents = new ProductContentCollection();
                _externalId = Product_Id;
                _typeId = _t.Oid;
                _contents = GenericAttributeValueClass.GetAttributeValueForExternalObject(Product_Id, _typeId, LanguageCode,K_SECTION);
            }
        }
        #endregion

        /// <summary>
        /// Retroune la liste des contenus d'un produit sous la forme d'un datatable
        /// </summary>
        /// <returns>Un datatable</returns>
        public DataTable GetContents()
        {
            return Contents == null ? null : Contents._o_Class;
        }

        /// <summary>
        /// Methode static permetant de recupere la valeur d'un content par son identifiant
        /// </summary>
        /// <param name="ProductId">Identifiant unique du produit</param>
        /// <param name="TypeId">Identifiant unique du type produit</param>
        /// <param name="LanguageCode">Code de la langue</param>
        /// <returns>Un datatable</returns>
        public static DataTable GetContents(Guid ProductId, Guid TypeId, CultureInfo LanguageCode)
        {
            return GenericAttributeValueClass.GetDataContentsForExternalObject(ProductId, TypeId, LanguageCode, K_SECTION);
        }

        /// <summary>
        /// Methode static permetant de recupere la valeur d'un content par son identifiant
        /// </summary>
        /// <param name="ProductId">Identifiant unique du produit</param>
        /// <param name="TypeName">Nom du type du produit</param>
        /// <param name="LanguageCode">Code de la langue</param>
        /// <returns>Un datatable</returns>
        public static DataTable GetContents(Guid ProductId, string TypeName, CultureInfo LanguageCode)
        {
            GenericType _t = GenericType.GetTypeByName(K_SECTION, TypeName);
            if (_t.IsValid)
            {
                return GenericAttributeValueClass.GetDataContentsForExternalObject(ProductId, _t.Oid, LanguageCode, K_SECTION);
            }

            return null;
        }

        /// <summary>
        /// Methode static permetant de recupere la valeur d'un content par son identifiant
        /// </summary>
        /// <param name="ProductsIds">Liste d'identifiant unique du produit</param>
        /// <param name="TypeName">Nom du type du produit</param>
        /// <param name="LanguageCode">Code de la langue</param>
        /// <returns>Un datatable</returns>
        public static DataTable GetContents(List<string> ProductsIds, string TypeName, CultureInfo LanguageCode)
        {
            // Same lookup as above, but for several products given as id strings.
            GenericType _t = GenericType.GetTypeByName(K_SECTION, TypeName);
            if (_t.IsValid)
            {
                return GenericAttributeValueClass.GetDataContentsForExternalObject(ProductsIds, _t.Oid, LanguageCode, K_SECTION);
            }

            return null;
        }


        /// <summary>
        /// Methode static qui recupere une image en fonction de son id
        /// </summary>
        /// <param name="ImageId">Identifiant unique de l'image</param>
        /// <param name="LanguageCode">Language code</param>
        /// <returns>Data table</returns>
        public static DataTable GetImage(Guid ImageId, CultureInfo LanguageCode)
        {
            return GenericAttributeValueClass.GetDataContentsForObject(ImageId, LanguageCode, K_SECTION);
        }

        /// <summary>
        /// Methode static qui recupere une ou plusieurs images d'un produit
        /// </summary>
        /// <param name="ProductId">Identifiant unique du produit</param>
        /// <param name="TypeName">Nom du type du produit</param>
        /// <param name="ImageAttributeName">Nom de la propriete contenant les images du produit</param>
        /// <param name="LanguageCode">Code de la langue</param>
        /// <returns></returns>
        public static DataTable GetImages(Guid ProductId, string TypeName, string ImageAttributeName, CultureInfo LanguageCode)
        {

            GenericType _t = GenericType.GetTypeByName(K_SECTION, TypeName);

            if (_t.IsValid)
            {
                DataTable _dt = GenericAttributeValueClass.GetDataContentsForExternalObject(ProductId, _t.Oid, LanguageCode, K_SECTION);
                // Rows are matched on GAT_SL_NAME; GAV_LL_VALUE holds image ids separated by ';'.
                // For example "a;b" gives the ids "a" and "b".
                foreach (DataRow _dr in _dt.Rows)
                {
                    if (_dr["GAT_SL_NAME"].ToString() == ImageAttributeName)
                    {
                        string[] _tab = _dr["GAV_LL_VALUE"].ToString().Split(';');
                        // Returns on the first matching row; later rows with the same attribute
                        // name are ignored.
                        return GenericAttributeValueClass.GetDataContentsForObjects(_tab.ToList(), LanguageCode, K_SECTION);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Methode static qui recupere une ou plusieurs images d'un produit
        /// </summary>
        /// <param name="ProductsIds">Liste d'identifiant unique du produit</param>
        /// <param name="TypeName">Nom du type du produit</param>
        /// <param name="ImageAttributeName">Nom de la propriete contenant les images du produit</param>
        /// <param name="LanguageCode">Code de la langue</param>
        /// <returns>Un datatable</returns>
        public static DataTable GetImages(string[] ProductsIds, string TypeName, string ImageAttributeName, CultureInfo LanguageCode)
        {
            List<string> _tabs = new List<string>();
            GenericType _t = GenericType.GetTypeByName(K_SECTION, TypeName);

            if (_t.IsValid)
            {
                // ProductsIds must not be null, because ToList throws ArgumentNullException on a
                // null array.
                DataTable _dt = GenericAttributeValueClass.GetDataContentsForExternalObject(ProductsIds.ToList(), _t.Oid, LanguageCode, K_SECTION);

                foreach (DataRow _dr in _dt.Rows)
                {
                    if (_dr["GAT_SL_NAME"].ToString() == ImageAttributeName)
                    {
                        // Split always returns at least one element, so an empty cell contributes
                        // one empty id.
                        string[] _tab = _dr["GAV_LL_VALUE"].ToString().Split(';');

                        if (_tab.Length > 0)
                            _tabs = _tabs.Union(_tab.ToList()).ToList();
                    }
                }

                // Returns null when no row carried the image attribute.
                if (_tabs.Count > 0)
                    return GenericAttributeValueClass.GetDataContentsForObjects(_tabs, LanguageCode, K_SECTION);
            }

            return null;
        }


        /// <summary>
        /// Methode permetant de recupere la valeur d'un content par son code
        /// </summary>
        /// <param name="CustomerId">Identifiant unique du customer</param>
        /// <param name="Code">Code de l'objet content</param>
        /// <param name="LanguageCode">Code de la langue</param>
        /// <returns>Data table</returns>
        public static DataTable GetContent(Guid CustomerId, string Code, CultureInfo LanguageCode)
        {
            return GenericAttributeValueClass.GetDataContentsForObject(CustomerId, Code, LanguageCode, K_SECTION);
        }

        /// <summary>
        /// Methode permetant la recuperation d'un content en fonction de son identifiant
        /// </summary>
        /// <param name="CustomerId">Identifiant unique du customer</param>
        /// <param name="ObjectId">Identifiant unique de l'objet content</param>
        /// <param name="LanguageCode">Code de la langue</param>
        /// <returns>Data table</returns>
        public static DataTable GetContent(Guid CustomerId, Guid ObjectId, CultureInfo LanguageCode)
        {
            // CustomerId is not used; the lookup goes by ObjectId only.
            return GenericAttributeValueClass.GetDataContentsForObject(ObjectId, LanguageCode, K_SECTION);
        }

        /// <summary>
        /// Methode permetant l'ajout d'un content a un product
        /// </summary>
        /// <param name="ContentId">Identifiant unique du content</param>
        /// <param name="Value">Valeur du content</param>
        /// <param name="LanguageCode">language code</param>
        public void AddContentToProduct(System.Guid ContentId, object Value, CultureInfo LanguageCode)
        {

            // Takes the same three paths as orders, with only string, DateTime and decimal
            // storage. An int 42 becomes "42" and then 42m. A bool becomes "True", which throws
            // FormatException. A null Value throws on GetType().
            bool _b_contentAdded = false;

            if (_contents != null)
            {
                foreach (GenericAttributeValue _at in _contents)
                {
                    if (_at.AttributeId.Value == ContentId)
                    {
                        _b_contentAdded = true;

                        if (Value.GetType() == typeof(string))
                            _at.StringValue = Value.ToString();
                        else if (Value.GetType() == typeof(DateTime))
                            _at.DateTimeValue = Convert.ToDateTime(Value);
                        else
                            _at.DecimalValue = Convert.ToDecimal(Value.ToString());

                        _at.Save();

                        // Only the first value with this attribute id is updated.
                        break;
                    }
                }

                if (!_b_contentAdded)
                {
                    if (_contents.Count > 0)
                    {
                        // The new value is attached to the same ObjectId as the first loaded
                        // value.
                        GenericAttributeValue _at = new GenericAttributeValue(_contents);
                        GenericAttributeValue _athelper = new GenericAttributeValue(_contents);
                        _contents.GetFirstObject(_athelper);
                        
                        _at.ObjectId = _athelper.ObjectId;
                        _at.AttributeId = ContentId;
                        _at.Culture = LanguageCode;

                        if (Value.GetType() == typeof(string))
                            _at.StringValue = Value.ToString();
                        else if (Value.GetType() == typeof(DateTime))
                            _at.DateTimeValue = Convert.ToDateTime(Value);
                        else
                            _at.DecimalValue = Convert.ToDecimal(Value.ToString());

                        _at.Save();
                    }
                    else
                    {
                        // A new object is created only for a valid attribute; otherwise the call
                        // does nothing.
                        GenericAttribute _genAt = new GenericAttribute(ContentId, K_SECTION);
                        if (_genAt.IsValid)
                        {
                            GenericObject _genObj = new GenericObject(K_SECTION);
                            _genObj.ExternalId = _externalId;
                            // Unlike orders, the product object code is the bare product id with
                            // no prefix.
                            _genObj.Code = _externalId.ToString();
                            _genObj.DateCreated = DateTime.Now;
                            _genObj.DateUpdated = DateTime.Now;
                            _genObj.TypeId = _typeId;
                            _genObj.Version = 1;
                            if(Value.GetType() == typeof(string))
                                _genObj.AddAttribute(ContentId, Value.ToString(), LanguageCode);
                            else if (Value.GetType() == typeof(DateTime))
                                _genObj.AddAttribute(ContentId, Convert.ToDateTime(Value), LanguageCode);
                            else
                                _genObj.AddAttribute(ContentId,Convert.ToDecimal(Value.ToString()) , LanguageCode);
                            _genObj.Save();
                            _contents.Union(_genObj.Attributes);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Methode permetant la suppression d'un content d'un produit
        /// </summary>
        /// <param name="ContentId">Identifiant unique du content</param>
        public void DeleteContentFromProduct(System.Guid ContentId)
        {
            if (_contents != null)
            {
                foreach (GenericAttributeValue _at in _contents)
                {
                    if (_at.AttributeId.Value == ContentId)
                    {
                        _at.Delete();
                        _at.Save();
                        break; //Une fois supprime pas besoin de refaire le tour
                    }
                }
            }
        }
    }
}
