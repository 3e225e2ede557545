using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Melreza.Data.Persistance
{
    /// <summary>
    /// Accès aux données d'une section : la chaîne de connexion du même nom dans le fichier de configuration,
    /// dont le providerName choisit le <see cref="DbProviderFactory"/> enregistré par l'hôte.
    /// </summary>
    public class TDAL
    {
        #region Attributs
        /// <summary>Pool d'objets partagé par tout le processus</summary>
        public static readonly TPersistancePool _o_PersistancePool = new TPersistancePool();

        private DbProviderFactory _o_factory;
        private string _s_connection_string;
        #endregion

        #region Constructeur
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_s_section_name">Nom de la section de données (nom de la chaîne de connexion)</param>
        public TDAL(string p_s_section_name)
        {
            ConnectionStringSettings o_settings = ConfigurationManager.ConnectionStrings[p_s_section_name];
            _o_factory = DbProviderFactories.GetFactory(o_settings.ProviderName);
            _s_connection_string = o_settings.ConnectionString;
        }
        #endregion

        #region Requêtes
        /// <summary>
        /// Charge les lignes renvoyées par la requête, de l'index p_i_start (inclus) à p_i_stop (exclu) ; -1 pour tout garder
        /// </summary>
        public DataTable LoadDataTableBySQL(string p_s_sql, int p_i_start, int p_i_stop)
        {
            return LoadDataTableBySQL(p_s_sql, null, p_i_start, p_i_stop);
        }

        /// <summary>
        /// Charge les lignes renvoyées par la requête paramétrée, de l'index p_i_start (inclus) à p_i_stop (exclu) ; -1 pour tout garder
        /// </summary>
        public DataTable LoadDataTableBySQL(string p_s_sql, SqlParameter[] p_o_parameters, int p_i_start, int p_i_stop)
        {
            Dictionary<string, object> o_values = new Dictionary<string, object>();
            Dictionary<string, DbType> o_types = new Dictionary<string, DbType>();
            if (p_o_parameters != null)
            {
                foreach (SqlParameter o_parameter in p_o_parameters)
                {
                    o_values[o_parameter.ParameterName] = o_parameter.Value;
                    o_types[o_parameter.ParameterName] = o_parameter.DbType;
                }
            }

            using (DbConnection o_connection = Open())
            using (DbCommand o_command = CreateCommand(o_connection, p_s_sql, o_values, o_types))
            using (DbDataReader o_reader = o_command.ExecuteReader())
            {
                DataTable o_table = new DataTable();
                for (int i = 0; i < o_reader.FieldCount; i++)
                {
                    string s_name = o_reader.GetName(i);
                    string s_unique = s_name;
                    for (int n = 1; o_table.Columns.Contains(s_unique); n++)
                        s_unique = s_name + n;
                    o_table.Columns.Add(s_unique, o_reader.GetFieldType(i));
                }

                object[] o_row = new object[o_reader.FieldCount];
                for (int i_index = 0; o_reader.Read() && (p_i_stop < 0 || i_index < p_i_stop); i_index++)
                {
                    if (i_index < p_i_start)
                        continue;
                    o_reader.GetValues(o_row);
                    o_table.Rows.Add(o_row);
                }
                o_table.AcceptChanges();
                return o_table;
            }
        }

        /// <summary>
        /// Renvoi la première valeur renvoyée par la requête
        /// </summary>
        public object ExecuteScalar(string p_s_sql)
        {
            using (DbConnection o_connection = Open())
            using (DbCommand o_command = CreateCommand(o_connection, p_s_sql, null, null))
                return o_command.ExecuteScalar();
        }

        /// <summary>
        /// Exécute une requête d'écriture avec ses paramètres
        /// </summary>
        internal int ExecuteNonQuery(string p_s_sql, Dictionary<string, object> p_o_values)
        {
            using (DbConnection o_connection = Open())
            using (DbCommand o_command = CreateCommand(o_connection, p_s_sql, p_o_values, null))
                return o_command.ExecuteNonQuery();
        }

        private DbConnection Open()
        {
            DbConnection o_connection = _o_factory.CreateConnection();
            o_connection.ConnectionString = _s_connection_string;
            o_connection.Open();
            return o_connection;
        }

        private static DbCommand CreateCommand(DbConnection p_o_connection, string p_s_sql, Dictionary<string, object> p_o_values, Dictionary<string, DbType> p_o_types)
        {
            DbCommand o_command = p_o_connection.CreateCommand();
            o_command.CommandText = p_s_sql;
            if (p_o_values != null)
            {
                foreach (KeyValuePair<string, object> o_value in p_o_values)
                {
                    DbParameter o_parameter = o_command.CreateParameter();
                    o_parameter.ParameterName = o_value.Key;
                    if (p_o_types != null && p_o_types.ContainsKey(o_value.Key))
                        o_parameter.DbType = p_o_types[o_value.Key];
                    o_parameter.Value = o_value.Value ?? DBNull.Value;
                    o_command.Parameters.Add(o_parameter);
                }
            }
            return o_command;
        }
        #endregion

        #region Clauses IN
        /// <summary>
        /// Clause "('v1','v2')", "(NULL)" si la liste est vide
        /// </summary>
        public static string BuildClauseIn(List<Guid> p_o_values)
        {
            return BuildClauseIn(p_o_values == null ? null : p_o_values.ToArray());
        }

        /// <summary>
        /// Clause "('v1','v2')", "(NULL)" si la liste est vide
        /// </summary>
        public static string BuildClauseIn(Guid[] p_o_values)
        {
            List<string> o_values = new List<string>();
            if (p_o_values != null)
            {
                foreach (Guid o_value in p_o_values)
                    o_values.Add(o_value.ToString());
            }
            return BuildClauseIn(o_values);
        }

        /// <summary>
        /// Clause "('v1','v2')" (quotes doublées), "(NULL)" si la liste est vide
        /// </summary>
        public static string BuildClauseIn(List<string> p_o_values)
        {
            if (p_o_values == null || p_o_values.Count == 0)
                return "(NULL)";
            List<string> o_values = new List<string>();
            foreach (string s_value in p_o_values)
                o_values.Add("'" + s_value.Replace("'", "''") + "'");
            return "(" + string.Join(",", o_values) + ")";
        }
        #endregion
    }

    /// <summary>
    /// Pool d'objets partagé par tout le processus
    /// </summary>
    public class TPersistancePool
    {
        private Hashtable _ht_pool = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Renvoi l'objet de la clef donnée, null s'il est absent
        /// </summary>
        public object FindObjectInPool(string p_s_key)
        {
            return _ht_pool[p_s_key];
        }

        /// <summary>
        /// Range un objet sous la clef donnée
        /// </summary>
        public void InsertObjectInPool(string p_s_key, object p_o_value)
        {
            _ht_pool[p_s_key] = p_o_value;
        }
    }
}
