// Stand-in for Unity IAP's receipt-validation Obfuscator. The tangles hold the store's hidden
// keys; this stand-in decodes nothing and refuses every call.
using System;

namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key) =>
            throw new NotSupportedException("The store keys are not decoded here.");
    }
}
