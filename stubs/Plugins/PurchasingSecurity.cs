// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security), with only the members
// the game calls. No store key ships with the game: GooglePlayTangle and AppleTangle hold none, and
// CrossPlatformValidator refuses every receipt with IAPSecurityException.
// Tests: record CrossPlatformValidator.Refused (receipts refused), cleared by CrossPlatformValidator.Reset().
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    public class CrossPlatformValidator
    {
        /// <summary>Test record: every receipt refused since the last Reset.</summary>
        public static readonly List<string> Refused = new List<string>();
        /// <summary>Test control: clears the record.</summary>
        public static void Reset() { Refused.Clear(); }

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Refused.Add(unityIAPReceipt);
            throw new IAPSecurityException("No store key: the receipt cannot be verified.");
        }
    }
}
