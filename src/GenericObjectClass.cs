/*
 * Reads generic objects from T_GENERICOBJECT_GNO as a typed collection, and adds static finders
 * that build SQL text and load matching rows through the TPersistClass base or a TDAL instance.
 * Each finder creates a collection or TDAL for the given section, builds WHERE fragments from its
 * arguments, and runs a single query. Semicolon-separated id lists become quoted IN lists, and
 * every interpolated string goes through EscapeSql first. Two recursive helpers walk type
 * attributes and attribute values, and share one result list so that entries already seen are not
 * visited again.
 */
namespace Melreza.Data.Generic
{
    using Melreza.Data.Persistance;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Description résumée de ObjectClass.
    /// </summary>
    [Serializable()]
    public class GenericObjectClass : TPersistClass
    {
        //properties
        #region properties
        /// <summary>
        /// Indexeur sur la classe
        /// </summary>
        public GenericObject this[int index]
        {
            get
            {
                // An index at or beyond Count returns null instead of reaching the base lookup.
                if (index >= Count)
                    return null;
                // When the base gives back no object for this position, a new GenericObject bound
                // to this collection is created and filled from the row at that index.
                GenericObject _object = (GenericObject)base.GetComplexObject(index);
                if (_object == null)
                {
                    _object = new GenericObject(this);
                    if (_object != null)
                    {
                        base.GetObject(index, _object);
                    }
                }
                return _object;
            }
        }

        /// <summary>
        /// Indexeur sur la classe avec l'OID
        /// </summary>
        public GenericObject this[Guid oid]
        {
            get
            {

                // Unlike the integer indexer, this getter never returns null itself. If the base
                // has no object for the oid, a fresh GenericObject is created and filled through
                // GetObject for that oid.
                GenericObject _object = (GenericObject)base.GetComplexObject(oid);
                if (_object == null)
                {
                    _object = new GenericObject(this);
                    base.GetObject(oid, _object);
                }
                return _object;

            }
        }

        #endregion
        // Constantes
        #region Constantes
        /// <summary>
        /// Le nom de la table des objets
        /// </summary>
        public const string TableName = "T_GENERICOBJECT_GNO";
        /// <summary>
        /// Le nom du champ ID de la table
        /// </summary>
        public const string PrimaryKeyName = "GNO_OI_ID";

        #endregion

        /// <summary>
        /// Double les apostrophes d'une valeur insérée dans une requête
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each apostrophe so the value stays inside its quoted SQL literal, for
            // example l'arbre becomes l''arbre. Null comes back as null, so callers that then call
            // Replace on the result need a non-null input.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the Oid of the first object whose code equals pLabel exactly, boxed as object.
        /// It returns null both when Load reports failure and when no row matches, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        public static object CheckLabelExistence(string i_section, string pLabel)
        {
            GenericObjectClass goClass = new GenericObjectClass(i_section);
            if (goClass.Load("GNO_SL_CODE='" + EscapeSql(pLabel) + "'", string.Empty))
            {
                if (goClass.Count > 0)
                {
                    return goClass[0].Oid;
                }
                return null;
            }
            else
                return null;
        }
        /// <summary>
        /// Retourne tous les objets filtrés par OIDExt
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetAllObjectsByOIDExt(string i_section,string i_filterOIDExt)
        {
            // Only string.Empty means no filter. A null filter passes this test, EscapeSql returns
            // null, and the Replace call then throws, so callers must pass string.Empty.
            string sFilterOIDExt = string.Empty;
            if (i_filterOIDExt != string.Empty)
            {
                // Escaping runs before the separators are turned into quote boundaries, so the
                // added quotes are not doubled. For example "a;b" becomes "a','b", and the next
                // line wraps it as IN ('a','b').
                sFilterOIDExt = EscapeSql(i_filterOIDExt).Replace(";", "','");
                sFilterOIDExt = "WHERE T_GENERICOBJECT_GNO.GNO_OI_IDEXT  IN ('"+sFilterOIDExt+"')";
            }                        
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            // The second argument is the ordering, here the type id. With an empty filter the
            // whole table is loaded.
            Objects.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* FROM T_GENERICOBJECT_GNO(nolock) " + sFilterOIDExt, "T_GENERICOBJECT_GNO.GTY_OI_ID");
            return Objects;
        }

        /// <summary>
        /// Retourne tous les objets filtrés par TypeId et OIDExt
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetAllObjectsByTypeAndOIDExt(string i_section,Guid i_filterTypeID, Guid i_filterOIDExt)
        {
            string sFilter = string.Empty;

            // Both Guids are written with their default hyphenated ToString form inside quotes,
            // and both conditions must match.
            sFilter = "WHERE T_GENERICOBJECT_GNO.GNO_OI_IDEXT='" + i_filterOIDExt + "' AND T_GENERICOBJECT_GNO.GTY_OI_ID='" + i_filterTypeID + "'";

            GenericObjectClass retour = new GenericObjectClass(i_section);

            // The ordering GNO_DT_CREATED DESC puts the newest objects first.
            retour.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* \r\n                                            FROM T_GENERICOBJECT_GNO(nolock) " + sFilter,
                "T_GENERICOBJECT_GNO.GNO_DT_CREATED DESC");
            return retour;
        }

        /// <summary>
        /// Retourne tous les objets de  TypesID et OIDExt
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetAllObjectsByTypesAndOIDExt(string i_section,List<Guid> i_TypesID, Guid i_filterOIDExt)
        {
            string sFilter = string.Empty;
            // The result is appended directly after IN, so BuildClauseIn has to supply the whole
            // parenthesised list.
            string Types = TDAL.BuildClauseIn(i_TypesID);
            sFilter = "WHERE T_GENERICOBJECT_GNO.GNO_OI_IDEXT='" + i_filterOIDExt + "' AND T_GENERICOBJECT_GNO.GTY_OI_ID IN " + Types;

            GenericObjectClass retour = new GenericObjectClass(i_section);

            retour.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* \r\n                                            FROM T_GENERICOBJECT_GNO(nolock) " + sFilter,
                "T_GENERICOBJECT_GNO.GNO_DT_CREATED DESC");
            return retour;
        }

        /// <summary>
        /// Retourne tous les objets dont le code commence par le filtre.
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetAllObjects(string i_section,string i_filter)
        {
            string sFilter = string.Empty;
            if (i_filter != string.Empty)
            {
                // This is a prefix match, with % only at the end. A filter of AB matches codes ABC
                // and AB but not XAB.
                sFilter = "WHERE  T_GENERICOBJECT_GNO.GNO_SL_CODE like '" + EscapeSql(i_filter) + "%' ";
            }            
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            // An empty ordering argument leaves the row order to the database.
            Objects.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* FROM T_GENERICOBJECT_GNO(nolock) " + sFilter, string.Empty);
            return Objects;
        }
        /// <summary>
        /// Retourne tous les objets  par Classe.
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetAllObjectsByClasse(string i_section,string i_filterOIDExt, string i_className)
        {
            string sFilterOIDExt = string.Empty;
            if (i_filterOIDExt != string.Empty)
            {
                // The filter starts with AND rather than WHERE, because the query below already
                // has its own WHERE clause.
                sFilterOIDExt = EscapeSql(i_filterOIDExt).Replace(";", "','");
                sFilterOIDExt = "AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT  IN ('" + sFilterOIDExt + "')";
            }          
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            // Joins objects to classes through the GOC link table. Upper is applied to the class
            // name column and the argument is uppercased, so the name match ignores case. No
            // DISTINCT is used, so an object appears once per matching link row. Results are
            // sorted by code.
            Objects.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* FROM T_GENERICOBJECT_GNO(nolock),T_GENERICOBJECTCLASS_GOC GOC(nolock), T_GENERICCLASS_GNC GNC(nolock) WHERE  T_GENERICOBJECT_GNO.GNO_OI_ID=GOC.GNO_OI_ID AND GOC.GNC_OI_ID=GNC.GNC_OI_ID AND upper(GNC.GNC_SL_NAME) ='" + EscapeSql(i_className.ToUpper()) + "' " + sFilterOIDExt, "T_GENERICOBJECT_GNO.GNO_SL_CODE");
            return Objects;
        }
        /// <summary>
        /// Retourne tous les objets  par Classe avec héritage.
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetAllObjectsByClasseCascading(string i_section, string i_filterOIDExt, string i_className, string i_objectsOid, string i_ApplicationName)
        {
            GenericClassClass GenClasses = null;

            GenericClassClass tcc = new GenericClassClass(i_section);
            // The name is uppercased but the column is not, so this finds the class only when its
            // stored name is already in upper case. GetAllObjectsByClasse compares with upper on
            // both sides instead.
            tcc.Load("GNC_SL_NAME='" + EscapeSql(i_className.ToUpper()) + "'", string.Empty);
            GenericClass baseClass = new GenericClass(tcc, Guid.Empty);
            tcc.GetFirstObject(baseClass);
            string sFilterType = string.Empty;
            // An unknown class name returns null, not an empty collection, so callers must test
            // for null.
            if (!baseClass.IsValid)
                return null;

            GenClasses = baseClass.GetAllChildClasses(true);
            // Restricts link rows to the GNC_OI_ID values of the class collection returned by
            // GetAllChildClasses(true).
            sFilterType = " AND GOC.GNC_OI_ID " + TPersistObject.BuildClauseIn(GenClasses, "GNC_OI_ID");

            string sFilterOIDExt = string.Empty;

            if (i_filterOIDExt != string.Empty)
            {
                sFilterOIDExt = " AND GNO.GNO_OI_IDEXT  IN ('" + EscapeSql(i_filterOIDExt).Replace(";", "','") + "')";
            }
            GenericObjectClass Objects = new GenericObjectClass(i_section);

            string sObjects = string.Empty;
            // An optional semicolon-separated list of object ids further limits the result to
            // those objects.
            if (i_objectsOid != string.Empty)
                sObjects = " AND GNO.GNO_OI_ID  IN ('" + EscapeSql(i_objectsOid).Replace(";", "','") + "')";

            // The outer query selects objects whose id is IN the subquery. Joins inside the
            // subquery can produce several rows per object, but each object row is returned only
            // once. The two :Application...: tokens are placeholders filled below.
            string sQuery = @"SELECT T_GENERICOBJECT_GNO.* FROM T_GENERICOBJECT_GNO(nolock) 
                                            WHERE  
                                                T_GENERICOBJECT_GNO.GNO_OI_ID IN (SELECT GNO.GNO_OI_ID 
                                            FROM 
                                                :ApplicationTable: T_GENERICOBJECT_GNO GNO(nolock),
                                                T_GENERICOBJECTCLASS_GOC GOC(nolock) 
                                            WHERE  
                                                GNO.GNO_OI_ID=GOC.GNO_OI_ID  :ApplicationCond: "
                                    + sFilterType + sFilterOIDExt + sObjects + ")";

            // With an application name, three more tables and their join conditions are spliced
            // in. The table list ends with a comma so that it can sit before GNO in the FROM
            // clause. The label is compared case-insensitively.
            if (i_ApplicationName != string.Empty)
            {
                string qTable = @"T_GENERICCLASS_GNC GNC(nolock), T_GENERICAPPLICATION GNA(nolock),
                                        T_GENERICAPPLICATIONCLASS GNAGNC(nolock), ";
                string qCond = @"AND GNA.GNA_OI_ID=GNAGNC.GNA_OI_ID 
                                        AND GNAGNC.GNC_OI_ID=GNC.GNC_OI_ID 
                                        AND GNC.GNC_OI_ID=GOC.GNC_OI_ID 
                                        AND upper(GNA.GNA_SL_LABEL)='" + EscapeSql(i_ApplicationName.ToUpper()) + "' ";
                sQuery = sQuery.Replace(":ApplicationTable:", qTable).Replace(":ApplicationCond:", qCond);
            }
            else
            {
                // Without an application, both placeholders must still be removed, or their
                // literal tokens would remain in the SQL.
                sQuery = sQuery.Replace(":ApplicationTable:", string.Empty).Replace(":ApplicationCond:", string.Empty);
            }
            Objects.LoadBySQL(sQuery, string.Empty);
            return Objects;
        }

        /// <summary>
        /// Retourne tous les objets  par Classe avec héritage.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllObjectsOidsByClasseCascading(string i_section, string i_filterOIDExt, string i_className, string i_objectsOid, string i_ApplicationName)
        {
            // Mirrors GetAllObjectsByClasseCascading but returns a DataTable of distinct object
            // ids with their versions. It also returns null when the class name is not found.
            GenericClassClass GenClasses = null;
            GenericClassClass tcc = new GenericClassClass(i_section);
            tcc.Load("GNC_SL_NAME='" + EscapeSql(i_className.ToUpper()) + "'", string.Empty);
            GenericClass baseClass = new GenericClass(tcc, Guid.Empty);
            tcc.GetFirstObject(baseClass);
            string sFilterType = string.Empty;
            if (!baseClass.IsValid)
                return null;
            GenClasses = baseClass.GetAllChildClasses(true);
            sFilterType = " AND GOC.GNC_OI_ID " + TPersistObject.BuildClauseIn(GenClasses, "GNC_OI_ID");
            string sFilterOIDExt = string.Empty;
            if (i_filterOIDExt != string.Empty)
            {
                sFilterOIDExt = " AND GNO.GNO_OI_IDEXT  IN ('" + EscapeSql(i_filterOIDExt).Replace(";", "','") + "')";
            }

            TDAL DBExecute = new TDAL(i_section);
            string sObjects = string.Empty;
            if (i_objectsOid != string.Empty)
                sObjects = " AND GNO.GNO_OI_ID  IN ('" + EscapeSql(i_objectsOid).Replace(";", "','") + "')";

            // A null version is reported as '0'. DISTINCT collapses the duplicate rows that come
            // from the class and application joins.
            string sQuery = @"SELECT DISTINCT GNO.GNO_OI_ID, isnull(GNO.GNO_NM_VERSION,'0') as GNO_NM_VERSION 
                                            FROM 
                                                  :ApplicationTable: T_GENERICOBJECT_GNO GNO(nolock),T_GENERICOBJECTCLASS_GOC GOC(nolock) 
                                            WHERE  
                                                   GNO.GNO_OI_ID=GOC.GNO_OI_ID  :ApplicationCond: "
                                    + sFilterType + sFilterOIDExt + sObjects;

            if (i_ApplicationName != string.Empty)
            {
                string qTable = @"T_GENERICCLASS_GNC GNC(nolock), T_GENERICAPPLICATION GNA(nolock),
                                        T_GENERICAPPLICATIONCLASS GNAGNC(nolock), ";
                string qCond = @"AND GNA.GNA_OI_ID=GNAGNC.GNA_OI_ID 
                                        AND GNAGNC.GNC_OI_ID=GNC.GNC_OI_ID 
                                        AND GNC.GNC_OI_ID=GOC.GNC_OI_ID 
                                        AND upper(GNA.GNA_SL_LABEL)='" + EscapeSql(i_ApplicationName.ToUpper()) + "' ";
                sQuery = sQuery.Replace(":ApplicationTable:", qTable).Replace(":ApplicationCond:", qCond);
            }
            else
            {
                // Both placeholders are cleared when no application name is given, as in the
                // collection variant.
                sQuery = sQuery.Replace(":ApplicationTable:",string.Empty).Replace(":ApplicationCond:",string.Empty);
            }
            return DBExecute.LoadDataTableBySQL(sQuery, -1, -1);
        }

        /// <summary>
        /// Retourne tous les objets  par Type.
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetAllObjectsByType(string i_section, string i_filterOIDExt,string i_typeName)
        {
            string sFilterOIDExt = string.Empty;
            if (i_filterOIDExt != string.Empty)
            {
                sFilterOIDExt = EscapeSql(i_filterOIDExt).Replace(";", "','");
                sFilterOIDExt = "AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT  IN ('" + sFilterOIDExt + "')";
            }         
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            // Joins each object to its type and matches the type name case-insensitively. The
            // optional external-id filter is appended after it, and the result is sorted by code.
            Objects.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* FROM T_GENERICOBJECT_GNO(nolock),T_GENERICTYPE_GTY GTY(nolock) WHERE  T_GENERICOBJECT_GNO.GTY_OI_ID=GTY.GTY_OI_ID AND upper(GTY.GTY_SL_NAME) ='" + EscapeSql(i_typeName.ToUpper()) + "' " + sFilterOIDExt, "GNO_SL_CODE");
            return Objects;           
        }

        /// <summary>
        /// Retourne tous les objets  par Type avec filtre min
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetObjectsByType(string i_section,string i_filterOIDExt, string i_typeName, string i_filter)
        {
            string sFilterOIDExt = string.Empty;
            if (i_filterOIDExt != string.Empty)
            {
                sFilterOIDExt = EscapeSql(i_filterOIDExt).Replace(";", "','");
                sFilterOIDExt = "AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT  IN ('" + sFilterOIDExt + "')";
            }

            // Unlike the other filters, this one uses IsNullOrEmpty, so null simply means no code
            // filter. The match is a contains-match with % on both sides.
            if (!string.IsNullOrEmpty(i_filter))
            {
                sFilterOIDExt = sFilterOIDExt + " AND T_GENERICOBJECT_GNO.GNO_SL_CODE like '%" + EscapeSql(i_filter) + "%' ";
            }
            
            
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            Objects.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* FROM T_GENERICOBJECT_GNO(nolock),T_GENERICTYPE_GTY GTY(nolock) WHERE  T_GENERICOBJECT_GNO.GTY_OI_ID=GTY.GTY_OI_ID AND upper(GTY.GTY_SL_NAME) ='" + EscapeSql(i_typeName.ToUpper()) + "' " + sFilterOIDExt, "GNO_SL_CODE");
            return Objects;
        }

        /// <summary>
        /// Retourne le nombre  d'objets  par Type.
        /// </summary>
        /// <returns></returns>
        public static int GetObjectsByTypeCount(string i_section, string i_filterOIDExt, string i_typeName, string i_Meta1, string i_Meta2)
        {
            string sFilterOIDExt = string.Empty;
            if (i_filterOIDExt != string.Empty)
            {
                sFilterOIDExt = EscapeSql(i_filterOIDExt).Replace(";", "','");
                sFilterOIDExt = "AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT  IN ('" + sFilterOIDExt + "')";
            }
            if (i_Meta1 != string.Empty)
            {
                // Metadata keys must match exactly. The filter-building steps here repeat those of
                // GetObjectsByTypeInRange, so that a count and a page built from the same
                // arguments agree; a change to one needs the same change in the other.
                sFilterOIDExt = sFilterOIDExt + " AND GNO_SL_METAKEY1 = '" + EscapeSql(i_Meta1) + "' ";
            }
            if (i_Meta2 != string.Empty)
            {
                sFilterOIDExt = sFilterOIDExt + " AND GNO_SL_METAKEY2 = '" + EscapeSql(i_Meta2) + "' ";
            }

            TDAL DBExecute = new TDAL(i_section);
            // COUNT(*) comes back from the database as a boxed int, which this cast unboxes.
            return (int)DBExecute.ExecuteScalar("SELECT COUNT(*) FROM T_GENERICOBJECT_GNO(nolock),T_GENERICTYPE_GTY GTY(nolock) WHERE  T_GENERICOBJECT_GNO.GTY_OI_ID=GTY.GTY_OI_ID AND upper(GTY.GTY_SL_NAME) ='" + EscapeSql(i_typeName.ToUpper()) + "' " + sFilterOIDExt);
            
        }

        /// <summary>
        /// Retourne une liste  d'objets  par Type suivant un index et un nombre d'enregistrement.
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetObjectsByTypeInRange(string i_section,string i_filterOIDExt, string i_typeName, int i_StartIndice, int i_StopIndice, string i_Meta1, string i_Meta2,string i_order)
        {
            string sFilterOIDExt = string.Empty;
            if (i_filterOIDExt != string.Empty)
            {
                sFilterOIDExt = EscapeSql(i_filterOIDExt).Replace(";", "','");
                sFilterOIDExt = "AND T_GENERICOBJECT_GNO.GNO_OI_IDEXT  IN ('" + sFilterOIDExt + "')";
            }
            if (i_Meta1 != string.Empty)
            {
                sFilterOIDExt = sFilterOIDExt + " AND GNO_SL_METAKEY1 = '" + EscapeSql(i_Meta1) + "' ";
            }
            if (i_Meta2 != string.Empty)
            {
                sFilterOIDExt = sFilterOIDExt + " AND GNO_SL_METAKEY2 = '" + EscapeSql(i_Meta2) + "' ";
            }
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            // This overload takes the start and stop indices ahead of the SQL, and the caller's
            // i_order as the ordering.
            Objects.LoadBySQL(i_StartIndice,i_StopIndice,"SELECT T_GENERICOBJECT_GNO.* FROM T_GENERICOBJECT_GNO(nolock),T_GENERICTYPE_GTY GTY(nolock) WHERE  T_GENERICOBJECT_GNO.GTY_OI_ID=GTY.GTY_OI_ID AND upper(GTY.GTY_SL_NAME) ='" + EscapeSql(i_typeName.ToUpper()) + "' " + sFilterOIDExt, i_order);
            return Objects;
        
        }

        /// <summary>
        /// Retourne tous les objets depuis multivalué
        /// </summary>
        /// <returns></returns>
        public static GenericObjectClass GetObjectsFromMultivaluateValue(string i_section,string i_MultivaluateValue)
        {
            // The collection is created before any checks. An empty input therefore returns it
            // without any Load call having been made.
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            if (i_MultivaluateValue != string.Empty)
            {
                // Semicolons are turned into commas first, so both separators are accepted. For
                // example "a;b,c" becomes "a,b,c", which the steps below turn into 'a','b','c' for
                // LoadIN.
                string gotoSelect = i_MultivaluateValue.Replace(";", ",");
                // Input that already begins with a quote is not loaded by id. LoadEmpty is called
                // instead.
                if ((gotoSelect != string.Empty) && (!gotoSelect.StartsWith("'")))
                {
                    gotoSelect = EscapeSql(gotoSelect).Replace(",", "','");
                    gotoSelect = "'" + gotoSelect + "'";
                    Objects.LoadIN(gotoSelect, string.Empty);
                }
                else
                    Objects.LoadEmpty();
            }
            return Objects;
        }
        public static DataTable GetAllObjectsOidsByUserAndType(string i_section, Guid i_typeOid, string UserOid, int max)
        {
            TDAL DBExecute = new TDAL(i_section);
            // The :max:, :usr_oi_id: and :gty_oi_id: tokens are replaced below. The query keeps
            // objects linked to the user through T_USEROBJECT_USO. It drops rows whose SNC_NM_CODE
            // is 4, and a null code counts as 1, so it is kept. It also drops rows whose base-type
            // flag is set, with null counting as not set. Ordering by GNO_DT_UPDATED DESC makes
            // TOP return the most recently updated objects.
            string sQuery = @"SELECT distinct  top :max: T_GENERICOBJECT_GNO.GNO_OI_ID, 
                                T_GENERICOBJECT_GNO.GTY_OI_ID , T_GENERICOBJECT_GNO.GNO_DT_UPDATED 
                        FROM T_GENERICOBJECT_GNO(nolock),T_USEROBJECT_USO(nolock),T_GENERICTYPE_GTY(nolock) 
                        WHERE T_USEROBJECT_USO.GNO_OI_ID=T_GENERICOBJECT_GNO.GNO_OI_ID 
                            AND T_USEROBJECT_USO.USR_OI_ID=':usr_oi_id:' 
                            AND isnull(T_GENERICOBJECT_GNO.SNC_NM_CODE,1)<>4
                            AND  isnull(T_GENERICTYPE_GTY.GTY_BL_ISBASETYPE,0)=0
                            AND  T_GENERICOBJECT_GNO.GTY_OI_ID=':gty_oi_id:' ORDER BY T_GENERICOBJECT_GNO.GNO_DT_UPDATED DESC";
            DataTable data = DBExecute.LoadDataTableBySQL(sQuery.Replace(":max:", max.ToString()).Replace(":usr_oi_id:", EscapeSql(UserOid)).Replace(":gty_oi_id:", i_typeOid.ToString()), -1, -1);
            return data;
        }

        /// <summary>
        /// i_typeOid is inserted into IN (...) unchanged, so the caller must pass an already
        /// quoted, comma-separated list such as the one built in
        /// GetAllObjectsOidsByUserAndTypeCascading.
        /// </summary>
        public static DataTable GetAllObjectsOidsByType(string i_section,string i_typeOid)
        {

            TDAL DBExecute = new TDAL(i_section);
            string sQuery = @"SELECT distinct T_GENERICOBJECT_GNO.GNO_OI_ID, 
                                T_GENERICOBJECT_GNO.GTY_OI_ID , T_GENERICOBJECT_GNO.GNO_DT_UPDATED 
                        FROM T_GENERICOBJECT_GNO(nolock)
                        WHERE  isnull(T_GENERICOBJECT_GNO.SNC_NM_CODE,1)<>4
                            AND  T_GENERICOBJECT_GNO.GTY_OI_ID IN (:gty_oi_id:) ";
            DataTable data = DBExecute.LoadDataTableBySQL(sQuery.Replace(":gty_oi_id:", i_typeOid.ToString()), -1, -1);
            return data;
        }

        public static DataTable GetAllObjectsOidsByUserAndTypeCascading(out string iTypesOids, string i_section, string i_typeName, string UserOid, int max)
        {
            // When the type name is not found, the method returns null and iTypesOids stays empty.
            iTypesOids = string.Empty;
            DataTable data=null;
            GenericType type = GenericType.GetTypeByName(i_section, i_typeName);

            if (type.IsValid)
            {
                // Type asked
                data = GetAllObjectsOidsByUserAndType(i_section, type.Oid, UserOid, max);
           
                ArrayList CascadingTypes = new ArrayList();
                // Collects the asked type and every type reachable through attributes. Base types
                // are left out.
                GetTypesCascading(CascadingTypes, type.Oid, i_section);

                // When the user already has objects of the asked type, that type is taken out of
                // the list so that only the other types are loaded next.
                if (data.Rows.Count > 0)
                {
                    // j'enleve le type de base qui n'a pas besoin en réalité d'être traité
                    CascadingTypes.Remove(type.Oid);
                }

                // convert clause IN
                foreach (Guid typeOid in CascadingTypes)
                {
                    iTypesOids += "'" + typeOid.ToString() + "',";
                }
                // Removes the trailing comma. For example, types B and C give 'B','C'.
                iTypesOids = iTypesOids.TrimEnd(',');

                // refaire la requete en enlevant les types hérités puisqu'ils ont été intégrés     
                if (data.Rows.Count > 0 && iTypesOids != string.Empty)
                {
                    // Objects of the other types are loaded without the user or max restriction,
                    // and their rows are appended to the user's rows. Example: asked type A has
                    // attributes of types B and C, and the user owns three A objects. The list
                    // A,B,C becomes 'B','C', all B and C objects are imported, and iTypesOids
                    // becomes 'A','B','C'.
                    DataTable children = GetAllObjectsOidsByType(i_section, iTypesOids);
                    if (children.Rows.Count > 0)
                    {
                        foreach (DataRow dr in children.Rows)
                        {
                            data.ImportRow(dr);
                        }
                    }
                    iTypesOids = "'"+type.Oid.ToString()+"'," + iTypesOids;
                }
                else if (data.Rows.Count > 0)
                    iTypesOids = "'" + type.Oid.ToString() + "'";
            }

            return data;
        }
        /// <summary>
        /// Works depth first through attribute types. The Contains check means each type is added
        /// and expanded only once, so cycles between types end. A base type is neither added nor
        /// expanded.
        /// </summary>
        public static void GetTypesCascading(ArrayList pResult, Guid i_typeOid, string i_section)
        {
            // cascading
            GenericType type = new GenericType(i_typeOid, i_section);
            if (type.IsValid)
            {
                if (!type.IsBaseType && !pResult.Contains(type.Oid))
                {
                    pResult.Add(type.Oid);
                    GenericAttributeClass attributes;
                    attributes = type.GetAttributes(true);
                    foreach (GenericAttribute ga in attributes)
                    {
                        GetTypesCascading(pResult, ga.AttributeTypeId, i_section);
                    }

                }
            }

        }
        public static GenericObjectClass GetAllObjectsByApplication(string i_section, Guid i_ApplicationOid, string i_Filter)
        {
            GenericObjectClass Objects = new GenericObjectClass(i_section);
            // Objects reach an application through the class link table and the application-class
            // table. No DISTINCT is used, so an object linked through several of the application's
            // classes appears several times. A null filter concatenates as nothing and gives '%%',
            // which matches every non-null code.
            Objects.LoadBySQL("SELECT T_GENERICOBJECT_GNO.* \r\n                                                    FROM T_GENERICOBJECT_GNO(nolock)                                                         \r\n                                                          inner join T_GENERICOBJECTCLASS_GOC GOC(nolock) on T_GENERICOBJECT_GNO.GNO_OI_ID=GOC.GNO_OI_ID \r\n                                                          inner join T_GENERICAPPLICATIONCLASS GNAGNC(nolock) on GOC.GNC_OI_ID=GNAGNC.GNC_OI_ID" +
                "\r\n                                                    WHERE" +
                "\r\n                                                        GNAGNC.GNA_OI_ID ='" + i_ApplicationOid.ToString() + "' AND  GNO_SL_CODE like '%" + EscapeSql(i_Filter) + "%'", string.Empty);
            return Objects;
        }

        /// <summary>
        /// Loads all attribute values of the object and splits each string value on ';', dropping
        /// empty pieces. Each piece that matches guidRegex and is not yet in iResult is added, and
        /// the object it names is walked recursively. The shared iResult stops revisits and cycles.
        /// The return value only says whether this call itself added an entry; the recursive
        /// results are ignored. Example: "g1;text;g2" adds g1 and g2, then their own references.
        /// </summary>
        public static bool GetAttributesOfObjectCascading(Guid i_ObjectOid, List<string> iResult, string i_section)
        {
            bool retour = false;
            GenericAttributeValueClass AttributeValues = new GenericAttributeValueClass(i_section);
            AttributeValues.Load("GNO_OI_ID='" + i_ObjectOid.ToString() + "'", string.Empty);
            foreach (GenericAttributeValue gav in AttributeValues)
            {
                string[] vals = gav.StringValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (vals.Length > 0)
                {
                    foreach (string val in vals)
                    {
                        if (guidRegex.IsMatch(val) && !iResult.Contains(val))
                        {
                            iResult.Add(val);
                            retour = true;
                            GetAttributesOfObjectCascading(new Guid(val), iResult, i_section);
                        }
                    }
                }
            }
            return retour;
        }
        /// <summary>
        /// Return a datatables with OID, CODE and type label
        /// </summary>
        /// <param name="i_section"></param>
        /// <param name="i_Filter"></param>
        /// <returns></returns>
        public static DataTable GetAllObjectsByClassAndType(string i_section,string i_Filter)
        {
            // The left join to the parent supplies the parent's code as GNO_SL_PARENTLABEL, which
            // is null for objects without a parent. The left join to GOC lets the filter refer to
            // GOC columns without dropping objects that have no class. Rows with SNC_NM_CODE 4 are
            // excluded and null codes are kept.
            string getSQL = @"SELECT GNO.*,GTY.GTY_SL_NAME,  GNO_PARENT.GNO_SL_CODE as GNO_SL_PARENTLABEL
                                FROM T_GENERICOBJECT_GNO GNO(nolock) 
                                    left outer join T_GENERICOBJECT_GNO GNO_PARENT(nolock) on GNO.GNO_OI_IDPARENT=GNO_PARENT.GNO_OI_ID 
                                    inner join  T_GENERICTYPE_GTY GTY(nolock) on GNO.GTY_OI_ID=GTY.GTY_OI_ID  
                                    left outer  join T_GENERICOBJECTCLASS_GOC GOC(nolock) on  GOC.GNO_OI_ID=GNO.GNO_OI_ID 
                                WHERE (GNO.SNC_NM_CODE<>4 or  GNO.SNC_NM_CODE is null) :filter: ORDER BY GNO_SL_CODE";
            // i_Filter is spliced in verbatim after the status condition, so it must be either
            // empty or begin with AND.
            getSQL = getSQL.Replace(":filter:",i_Filter);
            TDAL DBExecute = new TDAL(i_section);
            DataTable data = DBExecute.LoadDataTableBySQL(getSQL,-1,-1);
            return data;
        }

        /// <summary>
        /// Return a datatables with OID, CODE and type label
        /// </summary>
        /// <param name="i_section"></param>
        /// <param name="i_Filter"></param>
        /// <returns></returns>
        public static DataTable GetAllObjectsByTypesGroups(string i_section, string i_Filter)
        {
            // Adds a left join to type groups so that the filter can test group columns. DISTINCT
            // removes the repeated rows that the group and class joins can produce.
            string getSQL = @"SELECT distinct GNO.*,GTY.GTY_SL_NAME,  GNO_PARENT.GNO_SL_CODE as GNO_SL_PARENTLABEL
                                FROM T_GENERICOBJECT_GNO GNO(nolock) 
                                    left outer join T_GENERICOBJECT_GNO GNO_PARENT(nolock) on GNO.GNO_OI_IDPARENT=GNO_PARENT.GNO_OI_ID 
                                    inner join  T_GENERICTYPE_GTY GTY(nolock) on GNO.GTY_OI_ID=GTY.GTY_OI_ID  
                                    left outer  join  T_GENERICTYPEGROUP_GTG GTG(nolock) on GTG.GTY_OI_ID=GTY.GTY_OI_ID  
                                    left outer  join T_GENERICOBJECTCLASS_GOC GOC(nolock) on  GOC.GNO_OI_ID=GNO.GNO_OI_ID 
                                WHERE (GNO.SNC_NM_CODE<>4 or  GNO.SNC_NM_CODE is null) :filter: ORDER BY GNO_SL_CODE";
            getSQL = getSQL.Replace(":filter:", i_Filter);
            TDAL DBExecute = new TDAL(i_section);
            DataTable data = DBExecute.LoadDataTableBySQL(getSQL, -1, -1);
            return data;
        }

        //Methods
        #region methods

        //Constructors
        #region constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        public GenericObjectClass(string p_s_section_name) : base("T_GENERICOBJECT_GNO", "GNO_OI_ID", p_s_section_name, string.Empty) { }

        /// <summary>
        /// Constructeur de désérialisation
        /// </summary>
        public GenericObjectClass(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion
        //Serializer
        #region serialization
        /// <summary>
        /// Serializer
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Declared with new, so it hides the base member rather than overriding it. A call
            // through a base-typed reference goes straight to the base, and this version only
            // delegates to it.
            base.GetObjectData(info, context);
        }

        #endregion

        //Enumerator
        #region Enumerator
        /// <summary>
        /// Retourne l'énumérateur
        /// </summary>
        public override System.Collections.IEnumerator GetEnumerator()
        {
            // The enumerator receives this collection and a GenericObject bound to it.
            GenericObject tco = new GenericObject(this);
            return new GenericObjectClassEnumerator(this, tco);
        }

        #endregion

        //Destructors
        #region destructeurs
        bool _b_disposed = false;

        /// <summary>
        /// Méthode appellée par le destructeur ou par Dispose
        /// </summary>
        protected override void Dispose(bool p_b_disposing)
        {

            // The flag turns a second call into a no-op at this level. The finally block still
            // runs base.Dispose on the first call, even if the try block throws.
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
                    base.Dispose(p_b_disposing);
                }
            }
        }


        #endregion

        #endregion

        /// <summary>
        /// Accepts a value made only of 32 hex digits in 8-4-4-4-12 groups, with optional hyphens
        /// and an optional single leading and trailing delimiter character. The ^ and $ anchors
        /// reject text around the id. Being static, it is built once and shared by every recursive
        /// call.
        /// </summary>
        static Regex guidRegex = new Regex("^[{|\\(]?[0-9a-fA-F]{8}[-]?([0-9a-fA-F]{4}[-]?){3}[0-9a-fA-F]{12}[\\)|}]?$");
    
    /// <summary>
    /// Column names of T_GENERICOBJECT_GNO, matching those written into the SQL text above.
    /// </summary>
    public static class ColumnNames
    {
        public const string ObjectId = "GNO_OI_ID";
        public const string TypeId = "GTY_OI_ID";
        public const string ExternalId = "GNO_OI_IDEXT";
        public const string Code = "GNO_SL_CODE";
        public const string DisplayName = "GNO_SL_DISPLAYNAME";
        public const string ParentId = "GNO_OI_IDPARENT";
        public const string DateCreated = "GNO_DT_CREATED";
        public const string DateUpdated = "GNO_DT_UPDATED";
        public const string Version = "GNO_NM_VERSION";
    }
    /// <summary>
    /// Each constant equals its counterpart in ColumnNames, so changing a name there also changes
    /// it here.
    /// </summary>
    public static class PropertyColumnNames
    {
        public const string ObjectId = ColumnNames.ObjectId;
        public const string TypeId = ColumnNames.TypeId;
        public const string ExternalId = ColumnNames.ExternalId;
        public const string Code = ColumnNames.Code;
        public const string DisplayName = ColumnNames.DisplayName;
        public const string ParentId = ColumnNames.ParentId;
        public const string DateCreated = ColumnNames.DateCreated;
        public const string DateUpdated = ColumnNames.DateUpdated;
        public const string Version = ColumnNames.Version;
    }
    }
}
