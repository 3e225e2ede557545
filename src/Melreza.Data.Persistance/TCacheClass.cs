using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;

namespace Melreza.Data.Persistance
{
    /// <summary>
    /// Cache des lignes d'une table. Les lignes sont tenues dans un DataTable ;
    /// un objet (<see cref="TCacheObject"/>) est une vue sur une de ces lignes.
    /// </summary>
    /// <remarks>
    /// Les clefs sont comparées par le cache et non par des contraintes du DataTable :
    /// une ligne nouvelle peut avoir des colonnes de clef vides tant que l'appelant ne les a pas renseignées.
    /// </remarks>
    [Serializable]
    public class TCacheClass : IEnumerable, IDisposable, ISerializable
    {
        #region Attributs
        /// <summary>Lignes en cache, null tant que la classe n'a pas été chargée</summary>
        public DataTable _o_Class = null;

        /// <summary>Nom de la section de données (nom de la chaîne de connexion)</summary>
        public string _s_section_name;

        /// <summary>Nom de la table</summary>
        public string _s_table_name;

        /// <summary>Colonnes de la clef primaire, dans l'ordre</summary>
        internal string[] _ts_primary_keys;

        /// <summary>Dernier objet lié à chaque ligne</summary>
        [NonSerialized]
        private Dictionary<DataRow, TCacheObject> _ht_objects = new Dictionary<DataRow, TCacheObject>();

        private bool _b_disposed = false;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_s_table_name">Nom de la table</param>
        /// <param name="p_s_primary_key">Colonnes de la clef primaire, séparées par des ';'</param>
        /// <param name="p_s_section_name">Nom de la section de données</param>
        public TCacheClass(string p_s_table_name, string p_s_primary_key, string p_s_section_name)
        {
            _s_table_name = p_s_table_name;
            _ts_primary_keys = p_s_primary_key.Split(';');
            _s_section_name = p_s_section_name;
        }

        /// <summary>
        /// Constructeur de désérialisation
        /// </summary>
        protected TCacheClass(SerializationInfo info, StreamingContext context)
        {
            _s_table_name = info.GetString("table");
            _ts_primary_keys = (string[])info.GetValue("keys", typeof(string[]));
            _s_section_name = info.GetString("section");
            _o_Class = (DataTable)info.GetValue("rows", typeof(DataTable));
        }

        /// <summary>
        /// Méthode de sérialisation
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("table", _s_table_name);
            info.AddValue("keys", _ts_primary_keys);
            info.AddValue("section", _s_section_name);
            info.AddValue("rows", _o_Class);
        }
        #endregion

        #region Accesseurs
        /// <summary>Nombre de lignes en cache (0 si la classe n'est pas chargée)</summary>
        public int Count
        {
            get { return _o_Class == null ? 0 : _o_Class.Rows.Count; }
        }

        /// <summary>La classe a été chargée, même sans ligne</summary>
        public bool IsValid
        {
            get { return _o_Class != null; }
        }
        #endregion

        #region Accès aux objets
        /// <summary>
        /// Lie l'objet à la ligne d'index donné
        /// </summary>
        /// <returns>false s'il n'y a pas de ligne vivante à cet index</returns>
        public bool GetObject(int p_i_index, TCacheObject p_o_object)
        {
            return Bind(RowAt(p_i_index), p_o_object);
        }

        /// <summary>
        /// Lie l'objet à la ligne de clef donnée (une valeur, ou un tableau dans l'ordre de la clef)
        /// </summary>
        /// <returns>false s'il n'y a pas de ligne vivante pour cette clef</returns>
        public bool GetObject(object p_o_key, TCacheObject p_o_object)
        {
            return Bind(FindRow(_ts_primary_keys, KeyValues(p_o_key)), p_o_object);
        }

        /// <summary>
        /// Lie l'objet à la première ligne vivante
        /// </summary>
        public bool GetFirstObject(TCacheObject p_o_object)
        {
            int i = 0;
            while (i < Count && !IsLive(i))
                i++;
            return GetObject(i, p_o_object);
        }

        /// <summary>
        /// Renvoi l'objet lié en dernier à la ligne d'index donné, s'il l'est encore
        /// </summary>
        public TCacheObject GetComplexObject(int p_i_index)
        {
            return BoundObject(RowAt(p_i_index));
        }

        /// <summary>
        /// Renvoi l'objet lié en dernier à la ligne de clef donnée, s'il l'est encore
        /// </summary>
        public TCacheObject GetComplexObject(object p_o_key)
        {
            return BoundObject(FindRow(_ts_primary_keys, KeyValues(p_o_key)));
        }
        #endregion

        #region Opérations sur les lignes
        /// <summary>
        /// Ajoute les lignes de l'autre classe absentes de celle-ci (même clef = même ligne)
        /// </summary>
        public void Union(TCacheClass p_o_class)
        {
            if (p_o_class == null || p_o_class._o_Class == null)
                return;
            if (_o_Class == null)
            {
                SetRows(p_o_class._o_Class.Copy());
                return;
            }
            foreach (DataRow o_row in p_o_class._o_Class.Select())
            {
                if (FindRow(_ts_primary_keys, KeyOf(o_row)) == null)
                    _o_Class.ImportRow(o_row);
            }
        }

        /// <summary>
        /// Remplit la classe cible avec les lignes répondant au filtre (syntaxe DataTable.Select)
        /// </summary>
        public void GetChild(TCacheClass p_o_target, string p_s_filter)
        {
            if (_o_Class == null)
                return;
            p_o_target.SetRows(_o_Class.Clone());
            foreach (DataRow o_row in _o_Class.Select(p_s_filter))
                p_o_target._o_Class.ImportRow(o_row);
        }

        /// <summary>
        /// Supprime toutes les lignes ; la suppression est écrite par le Save() du propriétaire
        /// </summary>
        public void DeleteAll()
        {
            if (_o_Class == null)
                return;
            foreach (DataRow o_row in _o_Class.Select())
                o_row.Delete();
        }

        /// <summary>
        /// Charge une table vide ; surchargée par les classes persistantes pour en avoir les colonnes
        /// </summary>
        public virtual bool LoadEmpty()
        {
            SetRows(new DataTable(_s_table_name));
            return true;
        }
        #endregion

        #region Méthodes internes
        /// <summary>Remplace les lignes en cache</summary>
        internal void SetRows(DataTable p_o_rows)
        {
            _o_Class = p_o_rows;
            _ht_objects.Clear();
        }

        /// <summary>Crée une ligne dont les colonnes de clef prennent la clef donnée</summary>
        internal DataRow NewRow(object p_o_key)
        {
            if (_o_Class == null)
                LoadEmpty();
            DataRow o_row = _o_Class.NewRow();
            object[] o_values = p_o_key == null ? new object[0] : KeyValues(p_o_key);
            for (int i = 0; i < o_values.Length && i < _ts_primary_keys.Length; i++)
            {
                if (o_values[i] != null)
                    o_row[_ts_primary_keys[i]] = o_values[i];
            }
            if (_ts_primary_keys.Length == 1 && _o_Class.Columns[_ts_primary_keys[0]].DataType == typeof(Guid)
                && (o_values.Length == 0 || o_values[0] == null || Guid.Empty.Equals(o_values[0])))
                o_row[_ts_primary_keys[0]] = Guid.NewGuid();
            _o_Class.Rows.Add(o_row);
            return o_row;
        }

        /// <summary>Lie l'objet à la ligne (ou le délie si la ligne est absente)</summary>
        internal bool Bind(DataRow p_o_row, TCacheObject p_o_object)
        {
            p_o_object.Class = this;
            p_o_object._o_row = (p_o_row != null && IsLive(p_o_row)) ? p_o_row : null;
            if (p_o_object._o_row != null)
                _ht_objects[p_o_row] = p_o_object;
            return p_o_object._o_row != null;
        }

        /// <summary>Objets encore liés à une ligne de la classe, y compris supprimée</summary>
        internal List<TCacheObject> BoundObjects()
        {
            List<TCacheObject> o_objects = new List<TCacheObject>();
            foreach (KeyValuePair<DataRow, TCacheObject> o_pair in _ht_objects)
            {
                if (o_pair.Value._o_row == o_pair.Key && o_pair.Key.Table == _o_Class)
                    o_objects.Add(o_pair.Value);
            }
            return o_objects;
        }

        /// <summary>Première ligne vivante dont les colonnes valent les valeurs données</summary>
        internal DataRow FindRow(IList p_o_columns, IList p_o_values)
        {
            if (_o_Class == null)
                return null;
            foreach (DataRow o_row in _o_Class.Select())
            {
                bool b_found = true;
                for (int i = 0; b_found && i < p_o_values.Count && i < p_o_columns.Count; i++)
                    b_found = SameValue(o_row[(string)p_o_columns[i]], p_o_values[i]);
                if (b_found)
                    return o_row;
            }
            return null;
        }

        /// <summary>Valeurs de la clef primaire d'une ligne</summary>
        internal object[] KeyOf(DataRow p_o_row)
        {
            DataRowVersion e_version = p_o_row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
            object[] o_values = new object[_ts_primary_keys.Length];
            for (int i = 0; i < _ts_primary_keys.Length; i++)
                o_values[i] = p_o_row[_ts_primary_keys[i], e_version];
            return o_values;
        }

        /// <summary>La ligne d'index donné est vivante</summary>
        internal bool IsLive(int p_i_index)
        {
            return IsLive(RowAt(p_i_index));
        }

        internal static bool IsLive(DataRow p_o_row)
        {
            return p_o_row != null && p_o_row.RowState != DataRowState.Deleted && p_o_row.RowState != DataRowState.Detached;
        }

        /// <summary>Une clef (une valeur, object[] ou Guid[]) sous forme de tableau</summary>
        internal static object[] KeyValues(object p_o_key)
        {
            Array o_array = p_o_key as Array;
            if (o_array == null)
                return new object[] { p_o_key };
            object[] o_values = new object[o_array.Length];
            Array.Copy(o_array, o_values, o_array.Length);
            return o_values;
        }

        /// <summary>Compare deux valeurs comme le fait la base : sans tenir compte de la casse</summary>
        private static bool SameValue(object p_o_value, object p_o_other)
        {
            if (p_o_value == null || p_o_value == DBNull.Value)
                return p_o_other == null || p_o_other == DBNull.Value;
            if (p_o_other == null || p_o_other == DBNull.Value)
                return false;
            return string.Equals(Convert.ToString(p_o_value, CultureInfo.InvariantCulture),
                                 Convert.ToString(p_o_other, CultureInfo.InvariantCulture),
                                 StringComparison.OrdinalIgnoreCase);
        }

        private DataRow RowAt(int p_i_index)
        {
            if (_o_Class == null || p_i_index < 0 || p_i_index >= _o_Class.Rows.Count)
                return null;
            return _o_Class.Rows[p_i_index];
        }

        private TCacheObject BoundObject(DataRow p_o_row)
        {
            TCacheObject o_object;
            if (p_o_row != null && _ht_objects.TryGetValue(p_o_row, out o_object)
                && o_object._o_row == p_o_row && o_object.Class == this && o_object.IsValid)
                return o_object;
            return null;
        }
        #endregion

        #region Enumérateur
        /// <summary>
        /// Retourne l'énumérateur des objets de la classe
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            return new TCacheClassEnumerator(this, new TCacheObject(this));
        }
        #endregion

        #region Destructeur
        /// <summary>
        /// Libère les ressources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Méthode dispose
        /// </summary>
        /// <param name="p_b_disposing">Détermine si on libère les ressources managées ou non</param>
        protected virtual void Dispose(bool p_b_disposing)
        {
            if (!_b_disposed)
            {
                if (p_b_disposing)
                    _ht_objects.Clear();
                _b_disposed = true;
            }
        }
        #endregion
    }
}
