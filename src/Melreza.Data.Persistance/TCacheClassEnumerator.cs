using System.Collections;

namespace Melreza.Data.Persistance
{
    /// <summary>
    /// Enumérateur sur les objets d'une <see cref="TCacheClass"/> ; les lignes supprimées sont sautées.
    /// </summary>
    public class TCacheClassEnumerator : IEnumerator
    {
        #region Attributs
        /// <summary>Classe parcourue</summary>
        protected TCacheClass _o_class;

        /// <summary>Objet lié à la ligne courante</summary>
        protected TCacheObject _o_object;

        /// <summary>Index de la ligne courante</summary>
        protected int idx = -1;
        #endregion

        #region Constructeur
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_o_class">Classe à parcourir</param>
        /// <param name="p_o_object">Element type de la collection</param>
        public TCacheClassEnumerator(TCacheClass p_o_class, TCacheObject p_o_object)
        {
            _o_class = p_o_class;
            _o_object = p_o_object;
        }
        #endregion

        #region IEnumerator
        /// <summary>
        /// Passe à la ligne vivante suivante
        /// </summary>
        public bool MoveNext()
        {
            do
            {
                idx++;
            }
            while (idx < _o_class.Count && !_o_class.IsLive(idx));
            return idx < _o_class.Count;
        }

        /// <summary>
        /// Revient avant la première ligne
        /// </summary>
        public void Reset()
        {
            idx = -1;
        }

        /// <summary>
        /// Lie l'objet à la ligne courante et le renvoi, null s'il ne peut l'être
        /// </summary>
        public virtual object Current
        {
            get
            {
                if (_o_class.GetObject(idx, _o_object))
                    return _o_object;
                return null;
            }
        }
        #endregion
    }
}
