using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace Melreza.Data.Persistance
{
    /// <summary>
    /// Classe persistante : les lignes d'une table chargées depuis la base par <see cref="TDAL"/>.
    /// Chaque chargement remplace les lignes en cache.
    /// </summary>
    [Serializable]
    public class TPersistClass : TCacheClass
    {
        #region Constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_s_table_name">Nom de la table</param>
        /// <param name="p_s_primary_key">Colonnes de la clef primaire, séparées par des ';'</param>
        /// <param name="p_s_section_name">Nom de la section de données</param>
        /// <param name="p_s_unused">Non utilisé</param>
        public TPersistClass(string p_s_table_name, string p_s_primary_key, string p_s_section_name, string p_s_unused)
            : base(p_s_table_name, p_s_primary_key, p_s_section_name)
        {
        }

        /// <summary>
        /// Constructeur de désérialisation
        /// </summary>
        protected TPersistClass(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Chargements
        /// <summary>
        /// Charge toutes les lignes de la table
        /// </summary>
        public bool Load()
        {
            return Load(string.Empty, string.Empty);
        }

        /// <summary>
        /// Charge les lignes de la table répondant au filtre, dans l'ordre donné
        /// </summary>
        public bool Load(string p_s_filter, string p_s_order)
        {
            string s_sql = "SELECT * FROM " + _s_table_name;
            if (!string.IsNullOrEmpty(p_s_filter))
                s_sql += " WHERE " + p_s_filter;
            return LoadBySQL(s_sql, p_s_order);
        }

        /// <summary>
        /// Charge les lignes dont la clef est dans la liste (valeurs entre quotes, séparées par des virgules)
        /// </summary>
        public bool LoadIN(string p_s_values, string p_s_order)
        {
            return Load(_ts_primary_keys[0] + " IN (" + p_s_values + ")", p_s_order);
        }

        /// <summary>
        /// Charge une table sans ligne, avec les colonnes de la table
        /// </summary>
        public override bool LoadEmpty()
        {
            return Load("1=0", string.Empty);
        }

        /// <summary>
        /// Charge les lignes renvoyées par la requête
        /// </summary>
        public bool LoadBySQL(string p_s_sql, string p_s_order)
        {
            return LoadBySQL(-1, -1, p_s_sql, null, p_s_order);
        }

        /// <summary>
        /// Charge les lignes renvoyées par la requête, de l'index p_i_start (inclus) à p_i_stop (exclu) ; -1 pour tout garder
        /// </summary>
        public bool LoadBySQL(int p_i_start, int p_i_stop, string p_s_sql, string p_s_order)
        {
            return LoadBySQL(p_i_start, p_i_stop, p_s_sql, null, p_s_order);
        }

        /// <summary>
        /// Charge les lignes renvoyées par la requête paramétrée, de l'index p_i_start (inclus) à p_i_stop (exclu) ; -1 pour tout garder
        /// </summary>
        public bool LoadBySQL(int p_i_start, int p_i_stop, string p_s_sql, SqlParameter[] p_o_parameters, string p_s_order)
        {
            if (!string.IsNullOrEmpty(p_s_order))
                p_s_sql += " ORDER BY " + p_s_order;
            DataTable o_rows = new TDAL(_s_section_name).LoadDataTableBySQL(p_s_sql, p_o_parameters, p_i_start, p_i_stop);
            o_rows.TableName = _s_table_name;
            SetRows(o_rows);
            return true;
        }
        #endregion

        #region Ecriture
        /// <summary>
        /// Ecrit les lignes modifiées et les composants des objets liés à ces lignes, puis accepte les modifications
        /// </summary>
        internal void SaveChanges(TDAL p_o_dal)
        {
            if (_o_Class == null)
                return;
            foreach (DataRow o_row in _o_Class.Rows)
                SaveRow(p_o_dal, o_row);
            foreach (TCacheObject o_object in BoundObjects())
            {
                if (o_object is TPersistObject)
                    ((TPersistObject)o_object).SaveComponents(p_o_dal);
            }
            _o_Class.AcceptChanges();
        }

        /// <summary>
        /// Ecrit une ligne selon son état : INSERT, UPDATE ou DELETE sur la clef d'origine
        /// </summary>
        internal void SaveRow(TDAL p_o_dal, DataRow p_o_row)
        {
            Dictionary<string, object> o_values = new Dictionary<string, object>();
            List<string> o_columns = new List<string>();
            List<string> o_parameters = new List<string>();
            List<string> o_assignments = new List<string>();
            List<string> o_keys = new List<string>();
            if (p_o_row.RowState == DataRowState.Added || p_o_row.RowState == DataRowState.Modified)
            {
                foreach (DataColumn o_column in _o_Class.Columns)
                {
                    string s_parameter = "@p" + o_columns.Count;
                    o_values[s_parameter] = p_o_row[o_column];
                    o_columns.Add(o_column.ColumnName);
                    o_parameters.Add(s_parameter);
                    o_assignments.Add(o_column.ColumnName + "=" + s_parameter);
                }
            }
            if (p_o_row.RowState == DataRowState.Modified || p_o_row.RowState == DataRowState.Deleted)
            {
                foreach (string s_key in _ts_primary_keys)
                {
                    o_values["@k" + o_keys.Count] = p_o_row[s_key, DataRowVersion.Original];
                    o_keys.Add(s_key + "=@k" + o_keys.Count);
                }
            }

            switch (p_o_row.RowState)
            {
                case DataRowState.Added:
                    p_o_dal.ExecuteNonQuery("INSERT INTO " + _s_table_name + " (" + string.Join(", ", o_columns)
                        + ") VALUES (" + string.Join(", ", o_parameters) + ")", o_values);
                    break;
                case DataRowState.Modified:
                    p_o_dal.ExecuteNonQuery("UPDATE " + _s_table_name + " SET " + string.Join(", ", o_assignments)
                        + " WHERE " + string.Join(" AND ", o_keys), o_values);
                    break;
                case DataRowState.Deleted:
                    p_o_dal.ExecuteNonQuery("DELETE FROM " + _s_table_name + " WHERE " + string.Join(" AND ", o_keys), o_values);
                    break;
            }
        }
        #endregion
    }
}
