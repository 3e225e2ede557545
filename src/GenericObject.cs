/*
 * Represents one persisted row of T_GENERICOBJECT_GNO, keyed by GNO_OI_ID, whose typed data lives
 * in a child collection of attribute values, each keyed by attribute, object and culture name. The
 * Attributes, Compositions, Agregats and Classes properties load lazily on first read and keep the
 * result in fields. Compositions and Agregats are derived from the attributes: GUID lists held in
 * attribute string values are parsed into an IN clause and the matching objects are loaded. Every
 * Add/Set overload first resolves an attribute definition, then gets or creates the value row
 * through CreateAttribute, and finally writes one typed slot while clearing the others. Delete
 * loads classes, attributes and compositions before calling the base delete.
 */
using System;
using Melreza.Data.Persistance;
using System.Globalization;
using System.Runtime.Serialization;
using Melreza.Data.Generic.Pipeline;

namespace Melreza.Data.Generic
{
	/// <summary>
	/// Serializable; the SerializationInfo constructor below only forwards to the base, so runtime
	/// serialization rebuilds the object through the base class.
	/// </summary>
	[Serializable]
	public class GenericObject : TPersistObject
	{
		#region Private Fields
		/// <summary>
		/// Stocke les objects enfant
		/// </summary>
		private GenericObjectClass m_Compositions = null;

		/// <summary>
		/// Stocke les objets liés
		/// </summary>
		private GenericObjectClass m_Agregats = null;

		/// <summary>
		/// Stocke les valeurs d'attributs
		/// </summary>
		private GenericAttributeValueClass m_Attributes = null;

		/// <summary>
		/// Stocke les classes
		/// </summary>
		private GenericClassObjectClass _classes;
		
		/// <summary>
		/// Type
		/// </summary>
		private GenericType _type;
		#endregion Private Field

		#region Public Properties
		/// <summary>
		/// Propriété permettant d'accéder aux objets enfants
		/// </summary>
		public GenericObjectClass Compositions
		{
			// The first read runs the composition query. Later reads return the cached collection
			// until LoadCompositions(true) is called.
			get	
			{
                LoadCompositions(false); return m_Compositions;
            }
			// Assigning a value replaces the cache and registers the collection with
			// RefreshComponent. Because the field is then non-null, the getter returns it without
			// querying.
			set { m_Compositions = value; this.RefreshComponent(value); }
		}

        /// <summary>
        /// Rebuilds the child objects only when nothing is cached or pForceLoad is true. It
        /// collects the GUIDs found in the string value of every composition attribute and loads
        /// the GNO rows whose key is among them.
        /// </summary>
        public void LoadCompositions(bool pForceLoad)
		{
			//test si on dispose d'un chargement préalable
			if (m_Compositions == null || pForceLoad)   
			{
				// A new collection is created before querying, so a forced reload discards
				// previously loaded children instead of merging with them.
				m_Compositions = new GenericObjectClass(Class._s_section_name);
				// Accumulates comma-separated quoted GUIDs across attributes. For example, values
				// "'a';'b'" and "c" (as GUID text) give "'a','b','c'".
				string lc = string.Empty;
				foreach (GenericAttributeValue att in Attributes)
				{
					// A definition object is built for each value only to read IsComposition. The
					// same loop in LoadComponents(bool) uses the opposite test.
					GenericAttribute TypeAtt = new GenericAttribute(att.AttributeId.Value, Class._s_section_name);
					if (TypeAtt.IsComposition)
					{
						string ids = BuildIdList(att.StringValue);
						if (ids.Length > 0)
							lc += (lc.Length > 0 ? "," : string.Empty) + ids;
					}
				}
				// With no ids gathered, the clause would read "IN ()". Substituting a single
				// quoted GUID keeps the SQL well-formed.
				if (string.IsNullOrEmpty(lc))
					lc =  "'" + Guid.Empty.ToString() + "'";
				// The filter targets the object key column, so each id collected above selects one
				// generic object row.
				this.LoadComponent("GNO_OI_ID IN (" + lc + ") ", string.Empty, m_Compositions);
			}

		}

		/// <summary>
		/// Propriété permettant d'accéder aux objets liés
		/// </summary>
		public GenericObjectClass Agregats
		{
			// Same lazy pattern as Compositions, but backed by LoadComponents(bool), which picks
			// the non-composition reference attributes.
			get { 
				LoadComponents(false); 
				return m_Agregats;
			}
			set 
			{ 
				m_Agregats = value; 
				this.RefreshComponent(value); 
			}
		}

		/// <summary>
		/// Procédure permettant de charger les objets liés d'un objet
		/// </summary>
		/// <param name="pForceLoad"></param>
		public void LoadComponents(bool pForceLoad)
		{
			//test si on dispose d'un chargement préalable
			if (m_Agregats == null || pForceLoad)   
			{
				// Replaced before querying, as in LoadCompositions, so a forced reload starts
				// empty.
				m_Agregats = new GenericObjectClass(Class._s_section_name);
				string lc = string.Empty;
				foreach (GenericAttributeValue att in Attributes)
				{
					GenericAttribute TypeAtt = new GenericAttribute(att.AttributeId.Value, Class._s_section_name);
					if (!TypeAtt.IsComposition)
					{
						// Attributes whose type is a base type hold scalars rather than ids. Only
						// the other attributes contribute GUIDs to the clause.
						GenericType attributetype = TypeAtt.GetAttributeType();
						if (!attributetype.IsBaseType)
						{
							string ids = BuildIdList(att.StringValue);
							if (ids.Length > 0)
								lc += (lc.Length > 0 ? "," : string.Empty) + ids;
						}
					}
				}
				if (string.IsNullOrEmpty(lc))
					lc =  "'" + Guid.Empty.ToString() + "'";
					// Same guard and query shape as for compositions; only the attributes chosen
					// above differ.
					this.LoadComponent("GNO_OI_ID IN (" + lc + ") ", string.Empty, m_Agregats);
			}



		}

		/// <summary>
		/// Construit la liste des identifiants (séparés par ';') pour une clause IN
		/// </summary>
		private static string BuildIdList(string p_value)
		{
			// Turns a ';'-separated value into a comma-separated list of quoted GUIDs for an IN
			// clause. For example, " 'A1B2…' ;junk;c3d4…" becomes "'a1b2…','c3d4…'". Null or empty
			// input returns an empty string, which callers skip.
			string list = string.Empty;
			if (string.IsNullOrEmpty(p_value))
				return list;
			foreach (string part in p_value.Split(';'))
			{
				Guid id;
				// Each part is trimmed of spaces and then of single quotes, so quoted and unquoted
				// ids are both accepted. Parts that fail TryParse are dropped silently, and
				// ToString re-emits the GUID in lowercase hyphenated form.
				if (Guid.TryParse(part.Trim().Trim('\''), out id))
					list += (list.Length > 0 ? "," : string.Empty) + "'" + id.ToString() + "'";
			}
			return list;
		}

		/// <summary>
		/// Propriété permettant d'accéder aux attributs
		/// </summary>
		public GenericAttributeValueClass Attributes
		{
			// Reading Attributes always goes through LoadAttributes(false), which may reuse an
			// already held component collection.
			get { 
			    LoadAttributes(false); 
			    return m_Attributes; 
			}
			set { m_Attributes = value; this.RefreshComponent(value); }
		}

        /// <summary>
        /// First choice is a non-empty collection already held in _ht_composants under the value
        /// table name. Otherwise it loads only when the field is null or a reload is forced. An
        /// empty cached entry with a non-null field leaves the field unchanged.
        /// </summary>
        public void LoadAttributes(bool pForceLoad)
		{
			//test si on dispose d'un chargement préalable
			if (!pForceLoad && (_ht_composants.ContainsKey("T_GENERICATTRIBUTEVALUE_GAV")) && ((GenericAttributeValueClass)_ht_composants["T_GENERICATTRIBUTEVALUE_GAV"]).Count > 0)
			{
				// Reuses the held collection instance, so changes made through Attributes affect
				// the same object stored in _ht_composants.
				m_Attributes = (GenericAttributeValueClass)_ht_composants["T_GENERICATTRIBUTEVALUE_GAV"];
			}
			else if (m_Attributes == null || pForceLoad)
			{
				// Forced or first load: a new collection filled by LoadComponent with no extra
				// filter.
				m_Attributes = new GenericAttributeValueClass(Class._s_section_name);
				this.LoadComponent(m_Attributes, string.Empty);
			}
		}
		#endregion Public Properties		

		#region Public Methods
		/// <summary>
		/// Looks up one value row by the key triple attribute id, this object's Oid and culture
		/// name, within the Attributes collection. The result may have IsValid false when no row
		/// matches, and callers test that.
		/// </summary>
		private GenericAttributeValue LoadAttributeValue(Guid i_AttributeOid, CultureInfo culture)
		{
			object[] v_obj_keys = new object[] { i_AttributeOid, this.Oid, culture.Name };
			GenericAttributeValue v_attributeValue = new GenericAttributeValue(Attributes, v_obj_keys);
			return v_attributeValue;
		}
		
		/// <summary>
		/// Queries directly instead of going through the cached Attributes. The filter has no
		/// culture condition, so rows for every culture of this attribute and object are returned.
		/// </summary>
		public GenericAttributeValueClass LoadAttributeValues(Guid attributeId)
		{
			GenericAttributeValueClass attributeValues = new GenericAttributeValueClass(this.SectionName);
			attributeValues.Load("GAT_OI_ID='" + attributeId + "' AND GNO_OI_ID='" + this.ObjectId + "'", string.Empty);
			return attributeValues;
		}   

		/// <summary>
		/// Get-or-create: an existing row is returned as found. Otherwise the new value is stamped
		/// with the attribute id and this object's Oid so it can be stored later.
		/// </summary>
		private GenericAttributeValue CreateAttribute(Guid i_AttributeOid, CultureInfo culture)
		{
			GenericAttributeValue v_object = this.LoadAttributeValue(i_AttributeOid, culture);
			if (!(v_object.IsValid))
			{
				v_object.AttributeId = i_AttributeOid;
				v_object.ObjectId = this.Oid;
			}
			return v_object;
		}

		/// <summary>
		/// The definition is resolved by unique name within this object's TypeId, so the same name
		/// can map to different attributes on objects of different types.
		/// </summary>
		private GenericAttribute GetAttributeByName(string i_AttributeUniqueName)
		{
			return new GenericAttribute(i_AttributeUniqueName, this.TypeId, Class._s_section_name);
		}

		/// <summary>
		/// Writes the decimal and nulls the other typed slots. Because GetAttribute returns the
		/// first non-null slot, clearing the others makes this value the one that is read back.
		/// </summary>
		public void AddAttribute(GenericAttributeValue v_object, decimal i_value, CultureInfo LanguageCode)
		{
			v_object.StringValue = string.Empty;
			v_object.DateTimeValue = null;			
			v_object.DecimalValue = i_value;
			v_object.IntegerValue = null;		
			v_object.BooleanValue = null;
		}

		/// <summary>
		/// If no attribute of that name exists for this type, the call does nothing and reports
		/// nothing.
		/// </summary>
		public void AddAttribute(string i_AttributeUniqueName, decimal i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = this.GetAttributeByName(i_AttributeUniqueName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, LanguageCode);
				this.AddAttribute(v_object, i_value, LanguageCode);
			}
		}

		/// <summary>
		/// Unlike SetAttribute below, this overload does not check that the attribute definition
		/// exists before creating the value.
		/// </summary>
		public void AddAttribute(Guid i_AttributeOid, decimal i_value, CultureInfo LanguageCode)
		{
			GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, LanguageCode);
			this.AddAttribute(v_object, i_value, LanguageCode);
		}

		/// <summary>
		/// Validates the definition by id first, then performs the same write as AddAttribute.
		/// </summary>
		public void SetAttribute(Guid i_AttributeOid, decimal i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, LanguageCode);
				this.AddAttribute(v_object, i_value, LanguageCode);
			}
		}

		/// <summary>
		/// Integer variant of the slot-clearing write: only IntegerValue stays non-null.
		/// </summary>
		public void AddAttribute(GenericAttributeValue v_object, int i_value, CultureInfo LanguageCode)
		{
			v_object.StringValue = string.Empty;
			v_object.DateTimeValue = null;
			v_object.DecimalValue = null;
			v_object.IntegerValue = i_value;
			v_object.BooleanValue = null;
		}

		/// <summary>
		/// Name-based integer write; it is a no-op when the name does not resolve for this type.
		/// </summary>
		public void AddAttribute(string i_AttributeUniqueName, int i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = this.GetAttributeByName(i_AttributeUniqueName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, LanguageCode);
				this.AddAttribute(v_object, i_value, LanguageCode);
			}
		}

        /// <summary>
        /// Integer write by id with no check on the definition.
        /// </summary>
        public void AddAttribute(Guid i_AttributeOid, int i_value, CultureInfo LanguageCode)
		{
			GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, LanguageCode);
			this.AddAttribute(v_object, i_value, LanguageCode);
		}

		/// <summary>
		/// Integer write by id, guarded by a valid definition.
		/// </summary>
		public void SetAttribute(Guid i_AttributeOid, int i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, LanguageCode);
				this.AddAttribute(v_object, i_value, LanguageCode);
			}
		}

		/// <summary>
		/// Private DateTime writer, reachable only through the three DateTime overloads that
		/// follow.
		/// </summary>
		private void AddAttribute(GenericAttributeValue v_object, DateTime i_value, CultureInfo LanguageCode)
		{
			v_object.StringValue = string.Empty;			
			v_object.DateTimeValue = i_value;
			v_object.DecimalValue = null;						
			v_object.IntegerValue = null;			
			v_object.BooleanValue = null;
		}

        public void AddAttribute(Guid i_AttributeOid, DateTime i_value, CultureInfo LanguageCode)
		{
			GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, LanguageCode);
			this.AddAttribute(v_object, i_value, LanguageCode);
		}

		public void AddAttribute(string i_AttributeUniqueName, DateTime i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute= this.GetAttributeByName(i_AttributeUniqueName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, LanguageCode);
				this.AddAttribute(v_object, i_value, LanguageCode);
			}
		}

        /// <summary>
        /// DateTime write by id, guarded by a valid definition.
        /// </summary>
        public void SetAttribute(Guid i_AttributeOid, DateTime i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
				if (!(v_attribute == null) && v_attribute.IsValid)
				{
					GenericAttributeValue v_object = CreateAttribute(i_AttributeOid, LanguageCode);
					this.AddAttribute(v_object, i_value, LanguageCode);
				}
		}


		/// <summary>
		/// For "0,n" cardinality the string is appended with ';' as separator, building the list
		/// that BuildIdList later splits. For example, an existing "'x'" plus "'y'" gives
		/// "'x';'y'". Any other cardinality replaces the string.
		/// </summary>
		public void AddAttribute(GenericAttribute v_attribute, GenericAttributeValue v_object, string i_value, CultureInfo LanguageCode)
		{
			v_object.DecimalValue = null;
			v_object.DateTimeValue = null;						
			v_object.IntegerValue = null;					
			v_object.BooleanValue = null;
			if (v_attribute.Cardinality == "0,n")
			{
				if (v_object.StringValue == string.Empty)
					v_object.StringValue = i_value;
				else
					v_object.StringValue = v_object.StringValue +";" + i_value;
			}
			else
				v_object.StringValue = i_value;
		}

		/// <summary>
		/// Validates the definition and passes it through so the cardinality check above can run.
		/// </summary>
		public void AddAttribute(Guid i_AttributeOid, string i_value, CultureInfo culture)
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, culture);
 				this.AddAttribute(v_attribute, v_object, i_value, culture);
			}
		}

        /// <summary>
        /// Name-based form of the appending string write.
        /// </summary>
        public void AddAttribute(string i_AttributeUniqueName, string i_value, CultureInfo culture)
		{
			GenericAttribute v_attribute = this.GetAttributeByName(i_AttributeUniqueName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, culture);
				this.AddAttribute(v_attribute, v_object, i_value, culture);
			}
		}


		/// <summary>
		/// Unlike AddAttribute, the string is replaced whatever the cardinality, and the value's
		/// Culture is set explicitly.
		/// </summary>
		private void SetAttribute(GenericAttribute i_Attribute, string i_value, CultureInfo culture) 
		{
			if (i_Attribute != null && i_Attribute.IsValid)
			{
				GenericAttributeValue v_object = CreateAttribute(i_Attribute.Oid, culture);
				v_object.DecimalValue = null;
				v_object.DateTimeValue = null;
				v_object.IntegerValue = null;
				v_object.BooleanValue = null;
				
				if(i_Attribute.Cardinality == "0,n")
						v_object.StringValue = i_value;
				else 
					v_object.StringValue = i_value;
				
				v_object.Culture = culture;
			}   
		}

		/// <summary>
		/// Stores the id in UniqueIdentifierValue and sets StringValue to null. GetAttribute does
		/// not read UniqueIdentifierValue, so that path returns the null string for such a row.
		/// </summary>
		private void SetAttribute(GenericAttribute i_Attribute, Guid i_value, CultureInfo culture) 
		{
			if (i_Attribute != null && i_Attribute.IsValid)
			{
				GenericAttributeValue v_object = CreateAttribute(i_Attribute.Oid, culture);
				v_object.DecimalValue = null;
				v_object.DateTimeValue = null;
				v_object.IntegerValue = null;
				v_object.BooleanValue = null;
				v_object.StringValue = null;
				v_object.UniqueIdentifierValue = i_value;
				v_object.Culture = culture;
			}   
		}

		/// <summary>
		/// Needs no validity check here because the private overload returns early when the
		/// definition is null or invalid.
		/// </summary>
		public void SetAttribute(Guid i_AttributeOid, string i_value, CultureInfo culture) 
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
			this.SetAttribute(v_attribute, i_value, culture);
		}

		public void SetAttribute(Guid i_AttributeOid, Guid i_value, CultureInfo culture) 
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
			this.SetAttribute(v_attribute, i_value, culture);
		}

		/// <summary>
		/// The name is resolved within this object's type before the replacing string write.
		/// </summary>
		public void SetAttribute(string i_AttributeUniqueName, string i_value, CultureInfo culture) 
		{
			GenericAttribute v_attribute = this.GetAttributeByName(i_AttributeUniqueName);
			this.SetAttribute(v_attribute, i_value, culture);
		}

		/// <summary>
		/// Boolean variant of the slot-clearing write.
		/// </summary>
		public void AddAttribute(GenericAttributeValue v_object, bool i_value, CultureInfo LanguageCode) 
		{
			v_object.StringValue = string.Empty;
			v_object.DateTimeValue = null;
			v_object.DecimalValue = null;
			v_object.IntegerValue = null;	
			v_object.BooleanValue = i_value;
		}

		public void AddAttribute(string i_AttributeUniqueName, bool i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute= this.GetAttributeByName(i_AttributeUniqueName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, LanguageCode);
				this.AddAttribute(v_object, i_value, LanguageCode);
			}
		}
        
		public void AddAttribute(Guid i_AttributeOid, bool i_value, CultureInfo LanguageCode)
		{           
			GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, LanguageCode);
			this.AddAttribute(v_object, i_value, LanguageCode);
		}

		public void SetAttribute(Guid i_AttributeOid, bool i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, LanguageCode);
				this.AddAttribute(v_object, i_value, LanguageCode);
			}
		}

		/// <summary>
		/// Stores the target's Oid as unquoted text through the string overload, so it appends
		/// under "0,n". BuildIdList accepts both quoted and unquoted ids. An invalid target is
		/// ignored.
		/// </summary>
		public void AddAttribute(string i_AttributeUniqueName, GenericObject i_object, CultureInfo LanguageCode)
		{
			if (i_object.IsValid)
				this.AddAttribute(i_AttributeUniqueName, i_object.Oid.ToString(), LanguageCode);
		}

		/// <summary>
		/// Acts only when the value row already exists; it never creates one. Under "0,n" it
		/// appends the quoted Oid, so "'a'" becomes "'a';'b'". Otherwise it replaces the string
		/// with "'b'".
		/// </summary>
		public void SetAttribute(Guid i_AttributeOid, GenericObject i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, SectionName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, LanguageCode);
				if (v_object.IsValid)
				{
					v_object.DateTimeValue = null;
					v_object.DecimalValue = null;
					v_object.IntegerValue = null;
					v_object.BooleanValue = null;

					if(v_attribute.Cardinality == "0,n")
					{
						if(!string.IsNullOrEmpty(v_object.StringValue))
							v_object.StringValue += ";";
					}
					else
						v_object.StringValue = string.Empty;
					v_object.StringValue = v_object.StringValue + "'" +  i_value.Oid.ToString() + "'";
				}
			}
		}

		/// <summary>
		/// Under "0,n" it rebuilds the whole list, with the separator only between items: three
		/// objects give "'a';'b';'c'" and an empty collection gives "". Otherwise it writes the
		/// first Oid unquoted, and an empty collection leaves the string untouched.
		/// </summary>
		public void SetAttribute(Guid i_AttributeOid, GenericObjectClass i_value, CultureInfo LanguageCode)
		{
			GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, SectionName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, LanguageCode);
				if (v_object.IsValid)
				{
					v_object.DateTimeValue = null;
					v_object.DecimalValue = null;
					v_object.IntegerValue = null;
					v_object.BooleanValue = null;

					if (v_attribute.Cardinality == "0,n")
					{
						string ocIds = string.Empty;
						int currentCount = 0;
						foreach (GenericObject ob in i_value)
						{
							currentCount++;
							ocIds += "'" + ob.Oid.ToString() + "'";
							if (currentCount < i_value.Count)
								ocIds += ";";
						}
						v_object.StringValue = ocIds ;
					}
					else
					{
						if (i_value.Count > 0)
							v_object.StringValue = i_value[0].Oid.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Deletes the entire value row for this attribute and culture, if one exists.
		/// </summary>
		public void DeleteAttribute(Guid i_AttributeOid, CultureInfo culture)
		{
			GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, culture);
			if(v_object.IsValid)
				v_object.Delete();
		}

		/// <summary>
		/// Removes one id from a "0,n" list in four passes: unquote it, drop ";id", drop "id;",
		/// then drop a lone "id". For example, "'a';'b';'c'" minus b becomes "'a';b;'c'" and then
		/// "'a';'c'". For compositions the child object itself is then deleted. Other cardinalities
		/// are left unchanged.
		/// </summary>
		public void DeleteAttribute(Guid i_AttributeOid, string i_DeletedValue, CultureInfo culture)
		{			
			GenericAttributeValue v_object = this.CreateAttribute(i_AttributeOid, culture);
			if(v_object.IsValid)
			{
				GenericAttribute v_attribute = new GenericAttribute(i_AttributeOid, Class._s_section_name);
				if(v_attribute.Cardinality == "0,n")
				{
					if (v_attribute.IsComposition)
						this.LoadCompositions(false);
					v_object.StringValue = v_object.StringValue.Replace("'" + i_DeletedValue + "'", i_DeletedValue);
					v_object.StringValue = v_object.StringValue.Replace(";" + i_DeletedValue, string.Empty);
					v_object.StringValue = v_object.StringValue.Replace(i_DeletedValue + ";", string.Empty);
					v_object.StringValue = v_object.StringValue.Replace(i_DeletedValue, string.Empty);
					if (v_attribute.IsComposition)
					{						
						// new Guid throws FormatException when i_DeletedValue is not GUID text,
						// after the string has already been edited.
						GenericObject v_obj = new GenericObject(this.Compositions, new Guid(i_DeletedValue));
						if (v_obj.IsValid)
						{
							v_obj.Delete();							
						}
					}
				}
			}
		}

		/// <summary>
		/// Same list edit and child deletion as the id-based overload, with the attribute resolved
		/// by name within this object's type.
		/// </summary>
		public void DeleteAttribute(string i_AttributeUniqueName, string i_DeletedValue, CultureInfo culture)
		{
			GenericAttribute v_attribute = this.GetAttributeByName(i_AttributeUniqueName);
			if (!(v_attribute == null) && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.CreateAttribute(v_attribute.Oid, culture);
				if(v_object.IsValid)
				{
					if(v_attribute.Cardinality == "0,n")
					{
						if (v_attribute.IsComposition)
							this.LoadCompositions(false);
						v_object.StringValue = v_object.StringValue.Replace("'" + i_DeletedValue + "'", i_DeletedValue);
						v_object.StringValue = v_object.StringValue.Replace(";" + i_DeletedValue, string.Empty);
						v_object.StringValue = v_object.StringValue.Replace(i_DeletedValue + ";", string.Empty);
						v_object.StringValue = v_object.StringValue.Replace(i_DeletedValue, string.Empty);

						if (v_attribute.IsComposition)
						{
							GenericObject v_obj = new GenericObject(this.Compositions, new Guid(i_DeletedValue));
							if (v_obj.IsValid)
							{
								v_obj.Delete();							
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Converts the Oid to its default string form and reuses the string overload. Stored ids
		/// written by Guid.ToString therefore match the same text.
		/// </summary>
		public void DeleteAttribute(string i_AttributeUniqueName, Guid GenericObjectOid, CultureInfo culture)
		{
			DeleteAttribute(i_AttributeUniqueName, GenericObjectOid.ToString(), culture);
		}	

		/// <summary>
		/// Returns null when no row exists for the culture. For "0,n" it returns the raw ';' list.
		/// Otherwise it returns the first non-null slot in the order decimal, DateTime, int, bool,
		/// then string.
		/// </summary>
		public object GetAttribute(Guid i_AttributeOid, CultureInfo culture) 
		{
			GenericAttributeValue v_object = LoadAttributeValue(i_AttributeOid, culture);
			if (v_object.IsValid)
			{
				GenericAttribute v_att = new GenericAttribute(i_AttributeOid, Class._s_section_name);

				if(v_att.Cardinality == "0,n")
				{
					return v_object.StringValue;
				}
				else 
				{
					if (v_object.DecimalValue != null) 
						return v_object.DecimalValue;
					else if (v_object.DateTimeValue != null) 
						return v_object.DateTimeValue;
					else if (v_object.IntegerValue != null) 
						return v_object.IntegerValue;
					else if (v_object.BooleanValue != null) 
						return v_object.BooleanValue;
					else 
						return v_object.StringValue;
				}
			}
			else
				return null;
		}

        /// <summary>
        /// A null culture reads a column of the object row itself through the base GetAttribute,
        /// with an empty default. A non-"0,n" composition attribute falls through its empty branch
        /// and returns null.
        /// </summary>
        public object GetAttribute(string i_AttributeUniqueName, CultureInfo culture)
		{
			if (culture == null)
			{
				return base.GetAttribute(i_AttributeUniqueName, string.Empty);
			}
			GenericAttribute v_attribute = GetAttributeByName(i_AttributeUniqueName);
			if (v_attribute != null && v_attribute.IsValid)
			{
				GenericAttributeValue v_object = this.LoadAttributeValue(v_attribute.Oid, culture);
				if (v_object.IsValid)
				{
					if(v_attribute.Cardinality == "0,n")
					{
						return v_object.StringValue;
					}
					else if(v_attribute.IsComposition)
					{
					}
					else
					{
                        if (v_object.DecimalValue != null) return v_object.DecimalValue;
                        else if (v_object.DateTimeValue != null) return v_object.DateTimeValue;
                        else if (v_object.IntegerValue != null) return v_object.IntegerValue;
                        else if (v_object.BooleanValue != null) return v_object.BooleanValue;
                        else return v_object.StringValue;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Finds an object by external id and code, doubling single quotes in the code and treating
		/// a null code as empty. Returns the first match or null.
		/// </summary>
		public static GenericObject ExistObjectForThisExternField(Guid iOidExt, string Code, string SectionName)
		{
			GenericObjectClass _o = new GenericObjectClass(SectionName);
			_o.Load("GNO_OI_IDEXT='" + iOidExt.ToString() + "' AND GNO_SL_CODE='" + (Code ?? string.Empty).Replace("'", "''") + "'", string.Empty);
			
			if (_o.Count > 0) return _o[0];
			else return null;
		}

		/// <summary>
		/// Same lookup, but by external id and object key. Both are GUIDs, so they are formatted
		/// directly.
		/// </summary>
		public static GenericObject ExistObjectForThisExternField(Guid iOidExt, Guid GenericObjectId, string SectionName)
		{
			GenericObjectClass _o = new GenericObjectClass(SectionName);
			_o.Load("GNO_OI_IDEXT='" + iOidExt.ToString() + "' AND GNO_OI_ID='" + GenericObjectId.ToString()+ "'", string.Empty);

			if (_o.Count > 0) return _o[0];
			else return null;
		}

		/// <summary>
		/// Looks up by GNO_SL_CODE with quote doubling and returns only the first match when
		/// several rows share the code.
		/// </summary>
		public static GenericObject GetObjectByUniqueName(string i_Label, string SectionName)
		{
			GenericObjectClass _o = new GenericObjectClass(SectionName);
			_o.Load("GNO_SL_CODE='" + (i_Label ?? string.Empty).Replace("'", "''") + "'", string.Empty); 
			if (_o.Count > 0) return _o[0];
			else return null;
		}
		#endregion Public Methods

		
		#region Classes objects
		/// <summary>
		/// Lazy link rows between this object and its classes, loaded through LoadClasses(false).
		/// </summary>
		public GenericClassObjectClass Classes
		{
			get
			{
				LoadClasses(false); 
				return _classes;
			}
			set 
			{ 
				_classes = value; 
				this.RefreshComponent(value); 
			}
		}

		/// <summary>
		/// Builds an IN clause from the loaded link rows on GNC_OI_ID and appends it directly after
		/// the column name, then loads the matching class definitions.
		/// </summary>
		public GenericClassClass GetClasses()
		{
			LoadClasses(false);
			string clause;
			clause = BuildClauseIn(_classes, "GNC_OI_ID");
			GenericClassClass gcClass = new GenericClassClass(Class._s_section_name);
			gcClass.Load("GNC_OI_ID" + clause, string.Empty);
			return gcClass;
		}

		/// <summary>
		/// Same cache-first pattern as LoadAttributes, using the component held under the
		/// class-link table name.
		/// </summary>
		public void LoadClasses(bool pForceLoad)
		{
			//test si on dispose d'un chargement préalable
			if (!pForceLoad && (_ht_composants.ContainsKey("T_GENERICOBJECTCLASS_GOC")) && ((GenericClassObjectClass)_ht_composants["T_GENERICOBJECTCLASS_GOC"]).Count > 0)
			{
				_classes = (GenericClassObjectClass)_ht_composants["T_GENERICOBJECTCLASS_GOC"];
			}
			else if (_classes == null || pForceLoad)
			{
				_classes = new GenericClassObjectClass(Class._s_section_name);
				this.LoadComponent(_classes, string.Empty);
			}
		}

		/// <summary>
		/// Runs only when at least one link is loaded. The link is addressed by the key pair
		/// (object Oid, class id), deleted, and then saved.
		/// </summary>
		public void DeleteClasse(Guid p_ClasseId)
		{
			if (this.Classes.Count > 0)
			{
				GenericClassObject _c = new GenericClassObject(this.Classes, new object[] { this.Oid, p_ClasseId });
				_c.Delete();
				_c.Save();
			}
		}

		/// <summary>
		/// Get-or-create on the (object Oid, class id) link, followed by a save. An existing link
		/// is simply saved again.
		/// </summary>
		public void AddClasse(Guid p_ClasseId)
		{
			if (this.Classes.IsValid)
			{
				GenericClassObject _c = new GenericClassObject(this.Classes, new object[] { this.Oid, p_ClasseId });
				if (!_c.IsValid)
				{
					_c.ObjectId = this.Oid;
					_c.ClassId = p_ClasseId;
				}
				_c.Save();
			}
		}
		#endregion Classes		

		#region GenericType
		/// <summary>
		/// Built once from TypeId and SectionName. Changing TypeId afterwards does not refresh the
		/// cached type.
		/// </summary>
		public GenericType Type
		{
			get
			{
				if (_type == null)
				{
					_type = new GenericType(this.TypeId, this.SectionName);
				}
				return _type;
			}
		}

		/// <summary>
		/// Runs the pipeline only if this object's type is valid, the pipeline is registered for
		/// that type under the key (pipeline id, type id), and the pipeline itself is valid.
		/// Logging is disabled. Any failed check returns Warning.
		/// </summary>
		public GenericPipelineExecutionResult ExecutePipeline(Guid p_PipelineId)
		{
			if (this.Type.IsValid)
			{
				GenericPipelineType _c = new GenericPipelineType(this.Type.PipelinesType, new object[] { p_PipelineId, this.TypeId });
				if (_c.IsValid)
				{
					GenericPipeline _p = new GenericPipeline(p_PipelineId, this.SectionName);
					if (_p.IsValid)
					{
						GenericPipelineContext _ctx = new GenericPipelineContext();
						_ctx.LogEnabled = false;
						return _p.Execute(_ctx, this);
					}
				}
			}
			return GenericPipelineExecutionResult.Warning;
		}
		#endregion GenericType

		#region Persistancy override
		/// <summary>
		/// Charge les composants de l'objet (entité stockée dans une instance de GenericAttributeValue) et le stocke en cahce
		/// </summary>
		private void LoadComponents()
		{
			// Classes and attributes are loaded before compositions so that all three are held
			// when the base delete runs.
			this.LoadClasses(false);
			this.LoadAttributes(false);
			// les agrégats partagent le composant des compositions : s'ils ont été lus, recharger les compositions
			this.LoadCompositions(m_Agregats != null);
		}

		/// <summary>
		/// Suppression plus complète de l'objet (surcharge de la fonction), attention car on charge les composants en cache avant de supprimer ces derniers
		/// </summary>
		public override void Delete()
		{
			// The components must be loaded before base.Delete() so the delete can cover them as
			// well.
			this.LoadComponents();
			base.Delete();
		}
		#endregion Persistancy override

		public DateTime DateCreated
		{
			// Reads a column of the object row with a typed default. The cast throws
			// InvalidCastException if the column holds another type.
			get { return (DateTime)GetAttribute("GNO_DT_CREATED", DateTime.MinValue); }
			set { SetAttribute("GNO_DT_CREATED", value); }
		}

		public DateTime DateUpdated
		{
			get { return (DateTime)GetAttribute("GNO_DT_UPDATED", DateTime.MinValue); }
			set { SetAttribute("GNO_DT_UPDATED", value); }
		}

		public Guid ExternalId
		{
			// GNO_OI_IDEXT is the column that ExistObjectForThisExternField filters on.
			get { return (Guid)GetAttribute("GNO_OI_IDEXT", Guid.Empty); }
			set { SetAttribute("GNO_OI_IDEXT", value); }
		}

		public string Code
		{
			// GNO_SL_CODE is the column that GetObjectByUniqueName and
			// ExistObjectForThisExternField match on.
			get { return (string)GetAttribute("GNO_SL_CODE", string.Empty); }
			set { SetAttribute("GNO_SL_CODE", value); }
		}

		public string DisplayName
		{
		    get { return (string)this.GetAttribute("GNO_SL_DISPLAYNAME", string.Empty); }
			set { this.SetAttribute("GNO_SL_DISPLAYNAME", value); }
		}

		public int Version
		{
			// Cast to int, so a stored value of another numeric type would fail the unboxing.
			get { return (int)GetAttribute("GNO_NM_VERSION", 0); }
			set { SetAttribute("GNO_NM_VERSION", value); }
		}

		public Guid TypeId
		{
			// TypeId drives GetAttributeByName, Type and ExecutePipeline, so it must be set before
			// any name-based attribute calls.
			get { return (Guid)GetAttribute("GTY_OI_ID", Guid.Empty); }
			set { SetAttribute("GTY_OI_ID", value); }
		}

		public Guid ParentId
		{
			get { return (Guid)GetAttribute("GNO_OI_IDPARENT", Guid.Empty); }
			set { SetAttribute("GNO_OI_IDPARENT", value); }
		}

		public Guid ObjectId
		{
			// Used as the object filter in LoadAttributeValues, while other lookups use Oid.
			get { return (Guid)GetAttribute("GNO_OI_ID", Guid.Empty); }
			set { SetAttribute("GNO_OI_ID", value); }
		}

		#region Constructeurs
        /// <summary>
        /// Creates an instance bound to a collection, with no key.
        /// </summary>
        public GenericObject(GenericObjectClass p_o_Class)
			: base(p_o_Class)
		{

		}
		/// <summary>
		/// Binds to T_GENERICOBJECT_GNO by GNO_OI_ID within the section and passes the given key to
		/// the base.
		/// </summary>
		public GenericObject(Guid pOid, string p_s_section_name) : base("T_GENERICOBJECT_GNO", "GNO_OI_ID", p_s_section_name, pOid, string.Empty)
		{
		}

		/// <summary>
		/// Same table and key column as above, but with an empty key.
		/// </summary>
		public GenericObject(string p_s_section_name)
			: base("T_GENERICOBJECT_GNO", "GNO_OI_ID", p_s_section_name, Guid.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Locates the object by key within an existing collection; DeleteAttribute uses this to
		/// find a child among Compositions.
		/// </summary>
		public GenericObject(GenericObjectClass p_o_Class, Guid p_o_PkValue) : base(p_o_Class, p_o_PkValue)
		{		
		}
        #endregion

		#region	 Serialisation contructor
		/// <summary>
		/// constructor a surcharger pour la serialisation
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public GenericObject(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}		
		#endregion Serialisation contructor	

		#region Serialisation
		/// <summary>
		/// Adds no data of its own and delegates entirely to the base.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		#endregion Serialisation

		#region Desctructeur
		/// <summary>
		/// Guards the body so it runs once. Since base.Dispose sits inside the guard, the base is
		/// also disposed only on the first call, and the finally block runs it even if the body
		/// throws.
		/// </summary>
		private bool _b_disposed = false;
		protected override void Dispose(bool p_b_disposing)
		{
			if (!(this._b_disposed))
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
					base.Dispose(p_b_disposing);
				}
			}
		}
		#endregion Desctructeur
	}
}
