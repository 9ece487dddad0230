/*
 * Declares an empty class whose only constructor does nothing.
 */
using UnityEngine;

namespace Ferr {
    public class SOUtil {
        public SOUtil() {
        }
    }
}
