using System.Collections;
using System.Linq;

namespace com.telrania.zonk.king.view.util {
    public static class StringUtil {
        /// <summary>
        /// Lists the items in brackets, e.g. [1, 5, 5].
        /// </summary>
        public static string FormatEnumerable(IEnumerable items) {
            return "[" + string.Join(", ", items.Cast<object>()) + "]";
        }
    }
}
