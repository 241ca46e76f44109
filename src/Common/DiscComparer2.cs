namespace Common {
    using System.Collections;

    // Ordena os filmes (Disc2) pelo nome local.
    public class DiscComparer2 : IComparer {
        /// <summary>
        /// Uses current-culture comparison, so a null name sorts first; items that are not Disc2
        /// throw InvalidCastException.
        /// </summary>
        public int Compare(object x, object y) {
            return string.Compare(((Disc2) x)._LocalName, ((Disc2) y)._LocalName);
        }
    }
}
