/*
 * Maps rows of T_GENERICATTRIBUTEVALUE_GAV onto a TPersistClass collection of
 * GenericAttributeValue items, each row holding one attribute's value for one object in one
 * language, and offers static lookups that read those rows for a given language. The
 * GetAttributeValue* methods build a new collection for the given section and fill it with
 * LoadBySQL, so callers reach typed items through the indexers or the enumerator. The
 * GetDataContents* methods skip the collection and return a DataTable from a TDAL, adding object,
 * attribute and type columns ordered by attribute order. Methods that take several identifiers
 * turn them into an IN list with TDAL.BuildClauseIn and splice it into the SQL text before the
 * query runs.
 */
using System;



using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;





using Melreza.Data.Persistance;
using System.Collections.Generic;
namespace Melreza.Data.Generic{	
	///<summary>
	///Contains attribute values for generic objects.
	///</summary>
	[Serializable]

	public class GenericAttributeValueClass : TPersistClass
	{
	
		/// <summary>
		/// Table the base class is bound to; every collection loader below selects
		/// T_GENERICATTRIBUTEVALUE_GAV.* so the loaded columns line up with ColumnNames.
		/// </summary>
		public const string TableName = "T_GENERICATTRIBUTEVALUE_GAV";
		/// <summary>
		/// Physical column names: three key columns and one value column per kind of data (string,
		/// integer, date, boolean, decimal, uniqueidentifier).
		/// </summary>
		public static class ColumnNames
		{		
			public const string AttributeId	= "GAT_OI_ID";
			public const string ObjectId	= "GNO_OI_ID";
			public const string StringValue	= "GAV_LL_VALUE";
			public const string IntegerValue	= "GAV_NM_VALUE";	
			public const string DateTimeValue	= "GAV_DT_VALUE";
			public const string BooleanValue	= "GAV_BL_VALUE";
			public const string DecimalValue	= "GAV_DC_VALUE";
			public const string LanguageCode	= "LAN_SL_ID";
			public const string UniqueIdentifierValue	= "GAV_OI_VALUE";
		}
		/// <summary>
		/// Composite key handed to the base class as a semicolon-separated list of attribute,
		/// object and language columns; renaming one of those columns in ColumnNames needs the same
		/// change here.
		/// </summary>
		public const string PrimaryKeyName = "GAT_OI_ID;GNO_OI_ID;LAN_SL_ID";
		/// <summary>
		/// Holds exactly the same names as ColumnNames, one for one, so the two must be kept in
		/// step when a column changes.
		/// </summary>
		public static class PropertyColumnNames
		{		
			public const string AttributeId	= "GAT_OI_ID";
			public const string ObjectId	= "GNO_OI_ID";
			public const string StringValue	= "GAV_LL_VALUE";
			public const string IntegerValue	= "GAV_NM_VALUE";	
			public const string DateTimeValue	= "GAV_DT_VALUE";
			public const string BooleanValue	= "GAV_BL_VALUE";
			public const string DecimalValue	= "GAV_DC_VALUE";
			public const string LanguageCode	= "LAN_SL_ID";
			public const string UniqueIdentifierValue	= "GAV_OI_VALUE";
		}
		/// <summary>
		/// Set by Dispose(bool) so that a repeated call skips the cleanup.
		/// </summary>
		private bool	_b_disposed	= false;


		///<summary>
		///Constructor
		///</summary>
		///<param name="p_s_section_name">The name of the data section to use</param>
		public GenericAttributeValueClass(string p_s_section_name) : base(TableName,PrimaryKeyName, p_s_section_name, string.Empty)
		{
		}
		///<summary>
		///Deserialization Constructor.
		///</summary>
		public GenericAttributeValueClass(SerializationInfo info, StreamingContext context): base(info, context)
		{
		}
		
		///<summary>
		///Serialization. 
		///</summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only defers to the base class, so _b_disposed is not written into the serialized
			// data.
			base.GetObjectData(info, context);
		} 
		/// <summary>
		/// Hides the base indexer to return the typed item: each access builds a new
		/// GenericAttributeValue bound to this collection and lets the base class fill it from the
		/// row at index.
		/// </summary>
		new public GenericAttributeValue this[int index]
		{
			get
			{
				GenericAttributeValue l_o_item = new GenericAttributeValue(this);

				base.GetObject(index,l_o_item);

				return l_o_item;
			}
		}
		
		
		/// <summary>
		/// Works like the position indexer, but the base class finds the row by identifier instead
		/// of position.
		/// </summary>
		new public GenericAttributeValue this[System.Guid oid]
		{
			get
			{
				GenericAttributeValue l_o_item = new GenericAttributeValue(this);

				base.GetObject(oid,l_o_item);

				return l_o_item;
			}
		}
	

		///<summary>
		///Set an enumerator Object
		///</summary>
		//<returns>
		//The Enumator
		//</returns>
		public override System.Collections.IEnumerator GetEnumerator()
		{
			// The enumerator gets a GenericAttributeValue item together with this collection, the
			// same item type the indexers hand out.
			TCacheObject l_o_item = new GenericAttributeValue(this);
			return new TCacheClassEnumerator(this, l_o_item);
		}
		///<summary>
		///Clean used ressources.
		///</summary>
		///<param name="p_b_disposing">is called by the Dispose procedure (else it is called by the destructor).</param>
		protected override void Dispose(bool p_b_disposing)
		{
			// The flag is set before base.Dispose runs, and the finally block makes the base
			// cleanup run even if something added to the try block throws; a second call does
			// nothing.
			if (!_b_disposed)
			{
				try
				{
					_b_disposed = true;
				}
				finally
				{
					base.Dispose(p_b_disposing);
				}
			}
		}
		#region TransfertSite	
		
		/// <summary>
		/// Returns, for one language, the values of objects with the given code attached to the
		/// given external identifier, leaving out objects whose type is flagged as a base type.
		/// </summary>
		public static GenericAttributeValueClass GetAttributeValueForObject(Guid ExternalOid, string Code, System.Globalization.CultureInfo LanguageCode, string i_section)
		{

			// Parameters are bound by name, so their order in the array does not have to follow
			// their order in the SQL text.
			SqlParameter[] l_a_parameters = new SqlParameter[3];
			l_a_parameters[0] = new SqlParameter("@Code", SqlDbType.VarChar);
			l_a_parameters[0].Value = Code;
			l_a_parameters[1] = new SqlParameter("@gno_oi_idext", SqlDbType.UniqueIdentifier);
			l_a_parameters[1].Value = ExternalOid;
			l_a_parameters[2] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
			// CultureInfo.Name is matched against LAN_SL_ID, e.g. a culture created from fr-FR
			// matches rows whose LAN_SL_ID is fr-FR; a null LanguageCode throws here before any
			// query runs.
			l_a_parameters[2].Value = LanguageCode.Name;
			GenericAttributeValueClass l_o_return = new GenericAttributeValueClass(i_section);
			// isnull(...,0)=0 treats a type with no base-type flag as a non-base type, so only
			// types flagged 1 are excluded; DISTINCT removes identical rows, and the nolock hints
			// read without shared locks, so uncommitted rows can appear.
			string l_s_sql = @"SELECT distinct T_GENERICATTRIBUTEVALUE_GAV.*                        
                                FROM T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on  T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID  
                                    inner join  T_GENERICTYPE_GTY(nolock)  on T_GENERICOBJECT_GNO.GTY_OI_ID= T_GENERICTYPE_GTY.GTY_OI_ID
                                WHERE 
                                    isnull(T_GENERICTYPE_GTY.GTY_BL_ISBASETYPE,0)=0
                                    AND  T_GENERICOBJECT_GNO.GNO_SL_CODE=@Code 
                                    AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT=@gno_oi_idext
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode";
			
			
			// LoadBySQL fills this new collection from the query; the two leading -1 values and
			// the empty last argument are passed the same way by every collection loader here.
			l_o_return.LoadBySQL(-1, -1, l_s_sql, l_a_parameters, string.Empty);
			return l_o_return;
		}

        /// <summary>
        /// Same filters as the code-based overload, except the object is picked by its own
        /// identifier rather than by code plus external identifier.
        /// </summary>
        public static GenericAttributeValueClass GetAttributeValueForObject(Guid ObjectId, System.Globalization.CultureInfo LanguageCode, string i_section)
        {

            SqlParameter[] l_a_parameters = new SqlParameter[2];           
            l_a_parameters[0] = new SqlParameter("@gno_oi_id", SqlDbType.UniqueIdentifier);
            l_a_parameters[0].Value = ObjectId;
            l_a_parameters[1] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
            l_a_parameters[1].Value = LanguageCode.Name;
            // Each call creates its own collection for i_section, so results from separate calls
            // never share items.
            GenericAttributeValueClass l_o_return = new GenericAttributeValueClass(i_section);
            string l_s_sql = @"SELECT distinct T_GENERICATTRIBUTEVALUE_GAV.*                        
                                FROM T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on  T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID  
                                    inner join  T_GENERICTYPE_GTY(nolock)  on T_GENERICOBJECT_GNO.GTY_OI_ID= T_GENERICTYPE_GTY.GTY_OI_ID
                                WHERE 
                                    isnull(T_GENERICTYPE_GTY.GTY_BL_ISBASETYPE,0)=0
                                    AND  T_GENERICOBJECT_GNO.GNO_OI_ID=@gno_oi_id
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode";


            l_o_return.LoadBySQL(-1, -1, l_s_sql, l_a_parameters, string.Empty);
            return l_o_return;
        }
        /// <summary>
        /// Loads values for several objects at once from identifiers given as strings; entries that
        /// are not valid GUIDs are dropped first, e.g. a list of "x" and one valid GUID string
        /// leaves only the GUID.
        /// </summary>
        public static GenericAttributeValueClass GetAttributeValueForObjects(List<String> Oids, System.Globalization.CultureInfo LanguageCode, string i_section)
        {

            SqlParameter[] l_a_parameters = new SqlParameter[1];
            l_a_parameters[0] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
            l_a_parameters[0].Value = LanguageCode.Name;

            // The IN list is text rather than a parameter, so it is spliced into the SQL at
            // :gno_oi_id: below; only the language stays a bound parameter.
            string cls = TDAL.BuildClauseIn(KeepGuidValues(Oids));

            GenericAttributeValueClass l_o_return = new GenericAttributeValueClass(i_section);
            // Unlike the single-object loaders, this query also joins the attribute table, needed
            // for ORDER BY GAT_NM_ORDER so items come back in attribute order.
            string l_s_sql = @"SELECT distinct T_GENERICATTRIBUTEVALUE_GAV.*                        
                                FROM T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on  T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID  
                                    inner join  T_GENERICTYPE_GTY(nolock)  on T_GENERICOBJECT_GNO.GTY_OI_ID= T_GENERICTYPE_GTY.GTY_OI_ID
                                    inner join T_GENERICATTRIBUTE_GAT(nolock)  on T_GENERICATTRIBUTE_GAT.GAT_OI_ID= T_GENERICATTRIBUTEVALUE_GAV.GAT_OI_ID
                                WHERE 
                                    isnull(T_GENERICTYPE_GTY.GTY_BL_ISBASETYPE,0)=0
                                    AND  T_GENERICOBJECT_GNO.GNO_OI_ID IN :gno_oi_id:
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode 
                                ORDER BY T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER ";
            // Must run before LoadBySQL, since the placeholder is not valid SQL on its own.
            l_s_sql = l_s_sql.Replace(":gno_oi_id:", cls);

            l_o_return.LoadBySQL(-1, -1, l_s_sql, l_a_parameters, string.Empty);
            return l_o_return;
        }
		/// <summary>
		/// Picks objects by external identifier and object type instead of by code; the base-type
		/// filter still applies.
		/// </summary>
		public static GenericAttributeValueClass GetAttributeValueForExternalObject(Guid ExternalOid, Guid TypeOid, System.Globalization.CultureInfo LanguageCode, string i_section)
		{

			SqlParameter[] l_a_parameters = new SqlParameter[3];
			l_a_parameters[0] = new SqlParameter("@gno_oi_idext", SqlDbType.UniqueIdentifier);
			l_a_parameters[0].Value = ExternalOid;
			l_a_parameters[1] = new SqlParameter("@gty_oi_id", SqlDbType.UniqueIdentifier);
            l_a_parameters[1].Value = TypeOid;
			l_a_parameters[2] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
			l_a_parameters[2].Value = LanguageCode.Name;
			GenericAttributeValueClass l_o_return = new GenericAttributeValueClass(i_section);
			// Same text as the code-based query except that the type identifier replaces the code
			// in the WHERE clause.
			string l_s_sql = @"SELECT distinct T_GENERICATTRIBUTEVALUE_GAV.*                        
                                FROM T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on  T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID  
                                    inner join  T_GENERICTYPE_GTY(nolock)  on T_GENERICOBJECT_GNO.GTY_OI_ID= T_GENERICTYPE_GTY.GTY_OI_ID
                                 WHERE 
                                    isnull(T_GENERICTYPE_GTY.GTY_BL_ISBASETYPE,0)=0
                                    AND  T_GENERICOBJECT_GNO.GTY_OI_ID=@gty_oi_id 
                                    AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT=@gno_oi_idext
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode";
			
			l_o_return.LoadBySQL(-1, -1, l_s_sql, l_a_parameters, string.Empty);
			return l_o_return;
		}
		/// <summary>
		/// Returns raw rows instead of a collection: every column of the value, object, attribute
		/// and type tables for one object and language. The type table is joined through the
		/// attribute's GTY_OI_ATTRIBUTETYPE, so the type columns describe each attribute's type,
		/// and there is no base-type filter.
		/// </summary>
		public static System.Data.DataTable GetDataContentsForObject(Guid ObjectOid, System.Globalization.CultureInfo LanguageCode, string i_section)
		{

			SqlParameter[] l_a_parameters = new SqlParameter[2];
			
			l_a_parameters[0] = new SqlParameter("@gno_oi_id", SqlDbType.UniqueIdentifier);
			l_a_parameters[0].Value = ObjectOid;
			l_a_parameters[1] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
			l_a_parameters[1].Value = LanguageCode.Name;
			// The query runs through a TDAL for the section instead of LoadBySQL, which lets the
			// result carry columns from the joined tables.
			TDAL l_o_dal = new TDAL(i_section);
			string l_s_sql = @"SELECT distinct 
                                    T_GENERICATTRIBUTEVALUE_GAV.*, 
                                    T_GENERICOBJECT_GNO.*,
                                    T_GENERICATTRIBUTE_GAT.*, 
                                   T_GENERICTYPE_GTY.*                                    
                                FROM 
                                    T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID
                                    inner join  T_GENERICATTRIBUTE_GAT(nolock) on T_GENERICATTRIBUTE_GAT.GAT_OI_ID= T_GENERICATTRIBUTEVALUE_GAV.GAT_OI_ID
                                    inner join  T_GENERICTYPE_GTY(nolock) on T_GENERICATTRIBUTE_GAT.GTY_OI_ATTRIBUTETYPE = T_GENERICTYPE_GTY.GTY_OI_ID 
                                WHERE                                   
                                    T_GENERICOBJECT_GNO.GNO_OI_ID=@gno_oi_id
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode 
                                ORDER BY T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER ";

			// LoadDataTableBySQL takes the parameters before the two -1 values, the reverse of
			// LoadBySQL's argument order.
			return l_o_dal.LoadDataTableBySQL(l_s_sql, l_a_parameters, -1, -1);
		}


        /// <summary>
        /// Batch form of the single-object table loader; it returns the value columns plus code,
        /// attribute name, display name, type name and order, and filters string identifiers with
        /// KeepGuidValues first.
        /// </summary>
        public static System.Data.DataTable GetDataContentsForObjects(List<String> ObjectsOids, System.Globalization.CultureInfo LanguageCode, string i_section)
        {

            SqlParameter[] l_a_parameters = new SqlParameter[1];

            l_a_parameters[0] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
            l_a_parameters[0].Value = LanguageCode.Name;
            string cls = TDAL.BuildClauseIn(KeepGuidValues(ObjectsOids));

            TDAL l_o_dal = new TDAL(i_section);
            string l_s_sql = @"SELECT distinct 
                                    T_GENERICATTRIBUTEVALUE_GAV.*, 
                                    T_GENERICOBJECT_GNO.GNO_SL_CODE,
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_NAME, 
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_DISPLAYNAME,  
                                    T_GENERICTYPE_GTY.GTY_SL_NAME,
                                    T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER
                                FROM 
                                    T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID
                                    inner join  T_GENERICATTRIBUTE_GAT(nolock) on T_GENERICATTRIBUTE_GAT.GAT_OI_ID= T_GENERICATTRIBUTEVALUE_GAV.GAT_OI_ID
                                    inner join  T_GENERICTYPE_GTY(nolock) on T_GENERICATTRIBUTE_GAT.GTY_OI_ATTRIBUTETYPE = T_GENERICTYPE_GTY.GTY_OI_ID 
                                WHERE                                   
                                    T_GENERICOBJECT_GNO.GNO_OI_ID IN :gno_oi_id:
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode
                                ORDER BY T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER ";
             // Splices the built IN list into the text in place of the placeholder, while the
             // language stays a parameter.
             l_s_sql =l_s_sql.Replace(":gno_oi_id:",cls);

            return l_o_dal.LoadDataTableBySQL(l_s_sql, l_a_parameters, -1, -1);
        }
        /// <summary>
        /// Picks objects by external identifier and object type; besides the usual columns it adds
        /// the object's version and creation date.
        /// </summary>
        public static System.Data.DataTable GetDataContentsForExternalObject(Guid ExternalOid, Guid ContentTypeOid, System.Globalization.CultureInfo LanguageCode, string i_section)
        {

            SqlParameter[] l_a_parameters = new SqlParameter[3];
           
            l_a_parameters[0] = new SqlParameter("@gno_oi_idext", SqlDbType.UniqueIdentifier);
            l_a_parameters[0].Value = ExternalOid;
             l_a_parameters[1] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
            l_a_parameters[1].Value = LanguageCode.Name;
            l_a_parameters[2] = new SqlParameter("@gty_oi_id", SqlDbType.UniqueIdentifier);                     
            l_a_parameters[2].Value = ContentTypeOid;
            TDAL l_o_dal = new TDAL(i_section);
            string l_s_sql = @"SELECT distinct 
                                    T_GENERICATTRIBUTEVALUE_GAV.*, 
                                    T_GENERICOBJECT_GNO.GNO_SL_CODE,
                                    T_GENERICOBJECT_GNO.GNO_NM_VERSION,
                                    T_GENERICOBJECT_GNO.GNO_DT_CREATED,
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_NAME, 
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_DISPLAYNAME,  
                                    T_GENERICTYPE_GTY.GTY_SL_NAME,
                                    T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER
                                FROM 
                                    T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID
                                    inner join  T_GENERICATTRIBUTE_GAT(nolock) on T_GENERICATTRIBUTE_GAT.GAT_OI_ID= T_GENERICATTRIBUTEVALUE_GAV.GAT_OI_ID
                                    inner join  T_GENERICTYPE_GTY(nolock) on T_GENERICATTRIBUTE_GAT.GTY_OI_ATTRIBUTETYPE = T_GENERICTYPE_GTY.GTY_OI_ID 
                                WHERE 
                                    T_GENERICOBJECT_GNO.GTY_OI_ID=@gty_oi_id 
                                    AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT=@gno_oi_idext
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode
                            ORDER BY T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER ";

            return l_o_dal.LoadDataTableBySQL(l_s_sql, l_a_parameters, -1, -1);
        }

        /// <summary>
        /// Shares its name with the one-Guid overload above but filters by external identifier and
        /// code; the extra string argument selects it. It returns the narrower column set instead
        /// of every column.
        /// </summary>
        public static System.Data.DataTable GetDataContentsForObject(Guid ExternalOid, string Code, System.Globalization.CultureInfo LanguageCode, string i_section)
        {

            SqlParameter[] l_a_parameters = new SqlParameter[3];
            l_a_parameters[0] = new SqlParameter("@gno_oi_idext", SqlDbType.UniqueIdentifier);
            l_a_parameters[0].Value = ExternalOid;
            l_a_parameters[1] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
            l_a_parameters[1].Value = LanguageCode.Name;
            l_a_parameters[2] = new SqlParameter("@Code", SqlDbType.VarChar);
            l_a_parameters[2].Value = Code;
            TDAL l_o_dal = new TDAL(i_section);
            string l_s_sql = @"SELECT distinct 
                                    T_GENERICATTRIBUTEVALUE_GAV.*, 
                                    T_GENERICOBJECT_GNO.GNO_SL_CODE,
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_NAME, 
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_DISPLAYNAME,  
                                    T_GENERICTYPE_GTY.GTY_SL_NAME,
                                    T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER
                                FROM 
                                    T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID
                                    inner join  T_GENERICATTRIBUTE_GAT(nolock) on T_GENERICATTRIBUTE_GAT.GAT_OI_ID= T_GENERICATTRIBUTEVALUE_GAV.GAT_OI_ID
                                    inner join  T_GENERICTYPE_GTY(nolock) on T_GENERICATTRIBUTE_GAT.GTY_OI_ATTRIBUTETYPE = T_GENERICTYPE_GTY.GTY_OI_ID 
                                WHERE 
                                    T_GENERICOBJECT_GNO.GNO_SL_CODE=@Code
                                    AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT=@gno_oi_idext
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode
                            ORDER BY T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER ";
            return l_o_dal.LoadDataTableBySQL(l_s_sql, l_a_parameters, -1, -1);
        }
        /// <summary>
        /// Takes typed Guids, so they reach BuildClauseIn without the KeepGuidValues filter; there
        /// is no type filter, so objects of any type with those external identifiers are included.
        /// </summary>
        public static System.Data.DataTable GetDataContentsForExternalObjects(Guid[] ExternalOids, System.Globalization.CultureInfo LanguageCode, string i_section)
        {

            SqlParameter[] l_a_parameters = new SqlParameter[1];
           
            l_a_parameters[0] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
            l_a_parameters[0].Value = LanguageCode.Name;
            string cls =TDAL.BuildClauseIn(ExternalOids);
            TDAL l_o_dal = new TDAL(i_section);
            string l_s_sql = @"SELECT distinct 
                                    T_GENERICATTRIBUTEVALUE_GAV.*, 
                                    T_GENERICOBJECT_GNO.GNO_SL_CODE,
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_NAME, 
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_DISPLAYNAME,  
                                    T_GENERICTYPE_GTY.GTY_SL_NAME,
                                    T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER
                                FROM 
                                    T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID
                                    inner join  T_GENERICATTRIBUTE_GAT(nolock) on T_GENERICATTRIBUTE_GAT.GAT_OI_ID= T_GENERICATTRIBUTEVALUE_GAV.GAT_OI_ID
                                    inner join  T_GENERICTYPE_GTY(nolock) on T_GENERICATTRIBUTE_GAT.GTY_OI_ATTRIBUTETYPE = T_GENERICTYPE_GTY.GTY_OI_ID 
                                WHERE                                   
                                    T_GENERICOBJECT_GNO.GNO_OI_IDEXT IN :gno_oi_idext: 
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode
                             ORDER BY T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER ";

            l_s_sql =l_s_sql.Replace(":gno_oi_idext:",cls);
            return l_o_dal.LoadDataTableBySQL(l_s_sql, l_a_parameters, -1, -1);
        }

        /// <summary>
        /// Shared worker for the two list overloads below: ExternalOids is an already built IN list
        /// and is used as it stands. It also selects GNO_OI_IDEXT so rows from several external
        /// objects can be told apart.
        /// </summary>
        private static System.Data.DataTable GetDataContentsForExternalObject(string ExternalOids, Guid ContentTypeOid, System.Globalization.CultureInfo LanguageCode, string i_section)
        {

            SqlParameter[] l_a_parameters = new SqlParameter[2];
            l_a_parameters[0] = new SqlParameter("@LanguageCode", SqlDbType.VarChar);
            l_a_parameters[0].Value = LanguageCode.Name;
            l_a_parameters[1] = new SqlParameter("@gty_oi_id", SqlDbType.UniqueIdentifier);
            l_a_parameters[1].Value = ContentTypeOid;
            string cls = ExternalOids;
            TDAL l_o_dal = new TDAL(i_section);
            string l_s_sql = @"SELECT distinct 
                                    T_GENERICATTRIBUTEVALUE_GAV.*, 
                                    T_GENERICOBJECT_GNO.GNO_SL_CODE,
                                    T_GENERICOBJECT_GNO.GNO_OI_IDEXT,
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_NAME, 
                                    T_GENERICATTRIBUTE_GAT.GAT_SL_DISPLAYNAME,  
                                    T_GENERICTYPE_GTY.GTY_SL_NAME,
                                    T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER
                                FROM 
                                    T_GENERICATTRIBUTEVALUE_GAV(nolock) 
                                    inner join  T_GENERICOBJECT_GNO(nolock) on T_GENERICATTRIBUTEVALUE_GAV.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID
                                    inner join  T_GENERICATTRIBUTE_GAT(nolock) on T_GENERICATTRIBUTE_GAT.GAT_OI_ID= T_GENERICATTRIBUTEVALUE_GAV.GAT_OI_ID
                                    inner join  T_GENERICTYPE_GTY(nolock) on T_GENERICATTRIBUTE_GAT.GTY_OI_ATTRIBUTETYPE = T_GENERICTYPE_GTY.GTY_OI_ID 
                                WHERE 
                                    T_GENERICOBJECT_GNO.GTY_OI_ID=@gty_oi_id
                                    AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT in :gno_oi_idext: 
                                    AND T_GENERICATTRIBUTEVALUE_GAV.LAN_SL_ID=@LanguageCode
                                ORDER BY T_GENERICATTRIBUTE_GAT.GAT_NM_ORDER ";
            // Both public callers build this text with TDAL.BuildClauseIn before passing it in.
            l_s_sql = l_s_sql.Replace(":gno_oi_idext:", cls);
            return l_o_dal.LoadDataTableBySQL(l_s_sql, l_a_parameters, -1, -1);
        }
        /// <summary>
        /// String identifiers are narrowed to valid GUIDs, built into an IN list and handed to the
        /// private worker.
        /// </summary>
        public static System.Data.DataTable GetDataContentsForExternalObject(List<String> ExternalOids, Guid ContentTypeOid, System.Globalization.CultureInfo LanguageCode, string i_section)
        {            
            string cls = TDAL.BuildClauseIn(KeepGuidValues(ExternalOids));
            return GetDataContentsForExternalObject(cls, ContentTypeOid, LanguageCode, i_section);
        }
        /// <summary>
        /// Guid array form; its values skip the string filter because they are already Guids.
        /// </summary>
        public static System.Data.DataTable GetDataContentsForExternalObject(Guid[] ExternalOids, Guid ContentTypeOid, System.Globalization.CultureInfo LanguageCode, string i_section)
        {
            string cls = TDAL.BuildClauseIn(ExternalOids);
            return GetDataContentsForExternalObject(cls, ContentTypeOid, LanguageCode, i_section);
        }

        ///<summary>
        ///Keeps only the identifiers that are valid GUIDs, so that nothing else reaches the SQL text.
        ///</summary>
        private static List<String> KeepGuidValues(List<String> p_l_values)
        {
            // A null list passes on as null, leaving BuildClauseIn to handle it, and an empty list
            // stays empty.
            if (p_l_values == null)
                return null;
            return p_l_values.FindAll(delegate(String p_s_value)
            {
                Guid l_g_value;
                // TryParse accepts the usual Guid text forms, with or without hyphens, braces or
                // parentheses, and returns false for null or empty strings.
                return Guid.TryParse(p_s_value, out l_g_value);
            });
        }
		#endregion
	}
	
}
