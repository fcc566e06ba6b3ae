/*
 * Works like AppleTangle, but with its own blob, a shorter order table and a different key. Data
 * returns null when IsPopulated is false and otherwise returns the decoded bytes.
 */
namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        public static byte[] Data() {
        	if (!IsPopulated) {
        		return null;
        	}
            return Obfuscator.DeObfuscate(data, order, key);
        }

        private static byte[] data = System.Convert.FromBase64String("2dLMCbJI/c8i2h1ObedUO9P1DwMQ+hD1xUhuGhJsVkDmqe8Y62QnLNpxhhcXF2k/5xbi+vKkuFyjWtnIIaKso5MhoqmhIaKiox8CaT9RIdUn0OGXEf0noJSRGsA3u2QdJ0yslLgNDtjenoKqCc25OodJ5KJ0o2T6v28hzcTB6+RPxNvp+wPiguGkYXiTIaKBk66lqokl6yVUrqKioqajoBGCNHVevZ7lY42ITotDH23Sqa1N6OU07VBLPsUcgSUXnHYYJeVlcKlwQtppfv4MzOPifpr2yup3DxY4NDC/wFzIEgKpM/UtIVdHHKhWMljdV+8MKyUvZblC6lhbxmM/io5jxHJV6ZnYVjkSAKpsVT8mIGBv/PWkNOod1333G+Sp+KGgoqOi");
        /// <summary>
        /// Paired with this class's data and key. These values cannot be swapped with
        /// AppleTangle's.
        /// </summary>
        private static int[] order = new int[] { 9,4,13,4,13,10,6,9,8,9,13,13,12,13,14 };
        private static int key = 163;

        public static readonly bool IsPopulated = true;
    }
}
