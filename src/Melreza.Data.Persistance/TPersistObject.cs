using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Melreza.Data.Persistance
{
    /// <summary>
    /// Objet persistant : une ligne d'une <see cref="TPersistClass"/> et ses composants,
    /// écrits en base par <see cref="Save"/>.
    /// </summary>
    [Serializable]
    public class TPersistObject : TCacheObject
    {
        #region Constructeurs
        /// <summary>
        /// Objet non lié de la classe
        /// </summary>
        public TPersistObject(TPersistClass p_o_class) : base(p_o_class)
        {
        }

        /// <summary>
        /// Objet lié à la ligne de clef donnée si elle est en cache, sinon non lié et gardant la clef
        /// </summary>
        public TPersistObject(TPersistClass p_o_class, object p_o_key) : base(p_o_class, p_o_key)
        {
        }

        /// <summary>
        /// Objet chargé depuis la base par sa clef, dans une classe qui lui est propre
        /// </summary>
        /// <param name="p_s_table_name">Nom de la table</param>
        /// <param name="p_s_primary_key">Colonnes de la clef primaire, séparées par des ';'</param>
        /// <param name="p_s_section_name">Nom de la section de données</param>
        /// <param name="p_o_key">Clef (une valeur ou un tableau dans l'ordre de la clef)</param>
        /// <param name="p_s_unused">Non utilisé</param>
        public TPersistObject(string p_s_table_name, string p_s_primary_key, string p_s_section_name, object p_o_key, string p_s_unused)
            : base(new TPersistClass(p_s_table_name, p_s_primary_key, p_s_section_name, p_s_unused), p_o_key)
        {
            TPersistClass o_class = (TPersistClass)Class;
            object[] o_values = TCacheClass.KeyValues(p_o_key);
            List<string> o_filter = new List<string>();
            for (int i = 0; i < o_values.Length && i < o_class._ts_primary_keys.Length; i++)
                o_filter.Add(o_class._ts_primary_keys[i] + "='" + Convert.ToString(o_values[i]).Replace("'", "''") + "'");
            o_class.Load(string.Join(" AND ", o_filter), string.Empty);
            o_class.GetObject(p_o_key, this);
        }

        /// <summary>
        /// Constructeur de désérialisation
        /// </summary>
        protected TPersistObject(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Composants
        /// <summary>
        /// Charge une classe composante par un filtre et la garde parmi les composants
        /// </summary>
        public void LoadComponent(string p_s_filter, string p_s_order, TPersistClass p_o_class)
        {
            p_o_class.Load(p_s_filter, p_s_order);
            RefreshComponent(p_o_class);
        }

        /// <summary>
        /// Charge une classe composante par sa clef étrangère vers cet objet (vide : la colonne de clef de l'objet)
        /// </summary>
        public void LoadComponent(TPersistClass p_o_class, string p_s_column)
        {
            LoadComponent(p_o_class, p_s_column, string.Empty);
        }

        /// <summary>
        /// Charge une classe composante par sa clef étrangère vers cet objet, dans l'ordre donné
        /// </summary>
        public void LoadComponent(TPersistClass p_o_class, string p_s_column, string p_s_order)
        {
            if (string.IsNullOrEmpty(p_s_column))
                p_s_column = Class._ts_primary_keys[0];
            LoadComponent(p_s_column + "='" + Oid.ToString() + "'", p_s_order, p_o_class);
        }

        /// <summary>
        /// Garde la classe donnée parmi les composants de l'objet
        /// </summary>
        public void RefreshComponent(TPersistClass p_o_class)
        {
            _ht_composants[p_o_class._s_table_name] = p_o_class;
        }
        #endregion

        #region Ecriture
        /// <summary>
        /// Ecrit la ligne de l'objet puis les lignes modifiées de ses composants chargés
        /// </summary>
        public void Save()
        {
            TDAL o_dal = new TDAL(SectionName);
            TPersistClass o_class = (TPersistClass)Class;
            if (_o_row != null && _o_row.Table == o_class._o_Class && _o_row.RowState != DataRowState.Detached)
            {
                o_class.SaveRow(o_dal, _o_row);
                _o_row.AcceptChanges();
            }
            SaveComponents(o_dal);
        }

        /// <summary>
        /// Ecrit les lignes modifiées des composants chargés (et celles des composants de leurs objets)
        /// </summary>
        internal void SaveComponents(TDAL p_o_dal)
        {
            foreach (TPersistClass o_composant in _ht_composants.Values)
                o_composant.SaveChanges(p_o_dal);
        }
        #endregion
    }
}
