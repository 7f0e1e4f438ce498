
/*
 * Turns off missing-XML-comment warnings and declares a class exposing two fixed strings.
 */
#pragma warning disable CS1591

namespace DevExpress.UserSkins {
	public class SkinPatchZenririo {
        public SkinPatchZenririo() { }

        /// <summary>
        /// Each read builds a new two-element array, so changes by a caller don't reach later
        /// reads.
        /// </summary>
        public string[] SkinInfo1 {
            get {
                return new string[] {
                    "WXI SkinPatchZenririo",
                    "wxi skinpatchbmqc."
                };
            }
        }
	}
}
