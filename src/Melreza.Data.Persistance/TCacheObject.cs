using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Melreza.Data.Persistance
{
    /// <summary>
    /// Vue sur une ligne d'une classe (<see cref="TCacheClass"/>), avec les classes composantes qu'elle a chargées.
    /// </summary>
    [Serializable]
    public class TCacheObject : IDisposable, ISerializable
    {
        #region Attributs
        /// <summary>Classes composantes chargées, par nom de table</summary>
        protected Hashtable _ht_composants = new Hashtable();

        /// <summary>Ligne à laquelle l'objet est lié, null s'il ne l'est pas</summary>
        [NonSerialized]
        internal DataRow _o_row = null;

        private TCacheClass _o_class;

        /// <summary>Clef donnée au constructeur, reprise par la ligne créée au premier SetAttribute</summary>
        private object _o_key = null;

        private bool _b_disposed = false;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Objet non lié de la classe
        /// </summary>
        public TCacheObject(TCacheClass p_o_class)
        {
            _o_class = p_o_class;
        }

        /// <summary>
        /// Objet lié à la ligne de clef donnée si elle est en cache, sinon non lié et gardant la clef
        /// </summary>
        public TCacheObject(TCacheClass p_o_class, object p_o_key)
        {
            _o_class = p_o_class;
            _o_key = p_o_key;
            if (p_o_class != null)
                p_o_class.GetObject(p_o_key, this);
        }

        /// <summary>
        /// Constructeur de désérialisation
        /// </summary>
        protected TCacheObject(SerializationInfo info, StreamingContext context)
        {
            _o_class = (TCacheClass)info.GetValue("class", typeof(TCacheClass));
            _o_key = info.GetValue("key", typeof(object));
            _ht_composants = (Hashtable)info.GetValue("composants", typeof(Hashtable));
            if (_o_class != null && _o_key != null)
                _o_class.GetObject(_o_key, this);
        }

        /// <summary>
        /// Méthode de sérialisation
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("class", _o_class);
            info.AddValue("key", IsValid ? _o_class.KeyOf(_o_row) : _o_key);
            info.AddValue("composants", _ht_composants);
        }
        #endregion

        #region Accesseurs
        /// <summary>Classe propriétaire de l'objet</summary>
        public TCacheClass Class
        {
            get { return _o_class; }
            set { _o_class = value; }
        }

        /// <summary>Valeur de la (première) colonne de clef</summary>
        public Guid Oid
        {
            get
            {
                object o_value = IsValid ? _o_row[_o_class._ts_primary_keys[0]] : TCacheClass.KeyValues(_o_key)[0];
                return o_value is Guid ? (Guid)o_value : Guid.Empty;
            }
        }

        /// <summary>L'objet est lié à une ligne vivante de sa classe</summary>
        public bool IsValid
        {
            get { return _o_row != null && _o_class != null && _o_row.Table == _o_class._o_Class && TCacheClass.IsLive(_o_row); }
        }

        /// <summary>Section de données de la classe</summary>
        public string SectionName
        {
            get { return _o_class == null ? null : _o_class._s_section_name; }
        }
        #endregion

        #region Valeurs
        /// <summary>
        /// Renvoi la valeur d'une colonne, la valeur par défaut si l'objet n'est pas lié ou si la valeur est nulle
        /// </summary>
        public object GetAttribute(string p_s_column, object p_o_default)
        {
            if (!IsValid)
                return p_o_default;
            object o_value = _o_row[p_s_column];
            return o_value == DBNull.Value ? p_o_default : o_value;
        }

        /// <summary>
        /// Modifie la valeur d'une colonne ; un objet non lié crée d'abord sa ligne dans sa classe
        /// </summary>
        public void SetAttribute(string p_s_column, object p_o_value)
        {
            if (!IsValid)
                _o_class.Bind(_o_class.NewRow(_o_key), this);
            _o_row[p_s_column] = p_o_value ?? DBNull.Value;
        }

        /// <summary>
        /// Lie l'objet à la première ligne de sa classe dont les colonnes valent les valeurs du filtre
        /// </summary>
        public bool Load(Dictionary<string, object> p_o_filter)
        {
            return Load(new ArrayList(p_o_filter.Keys), new ArrayList(p_o_filter.Values));
        }

        /// <summary>
        /// Lie l'objet à la première ligne de sa classe dont les colonnes valent les valeurs données
        /// </summary>
        public bool Load(ArrayList p_o_columns, ArrayList p_o_values)
        {
            return _o_class.Bind(_o_class.FindRow(p_o_columns, p_o_values), this);
        }

        /// <summary>
        /// Supprime la ligne de l'objet et celles de ses composants chargés
        /// </summary>
        public virtual void Delete()
        {
            foreach (TCacheClass o_composant in _ht_composants.Values)
                o_composant.DeleteAll();
            if (IsValid)
                _o_row.Delete();
        }

        /// <summary>
        /// Clause " IN ('v1','v2')" construite sur une colonne des lignes vivantes d'une classe
        /// </summary>
        public static string BuildClauseIn(TCacheClass p_o_class, string p_s_column)
        {
            List<string> o_values = new List<string>();
            if (p_o_class != null && p_o_class._o_Class != null)
            {
                foreach (DataRow o_row in p_o_class._o_Class.Select())
                {
                    if (o_row[p_s_column] != DBNull.Value)
                        o_values.Add(o_row[p_s_column].ToString());
                }
            }
            return " IN " + TDAL.BuildClauseIn(o_values);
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
                    _ht_composants.Clear();
                _b_disposed = true;
            }
        }
        #endregion
    }
}
