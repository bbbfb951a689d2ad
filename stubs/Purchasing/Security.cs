// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): every receipt is unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Security {
    public class IAPSecurityException : Exception {
        public IAPSecurityException(string message) : base(message) {}
    }

    public class CrossPlatformValidator {
        static readonly HashSet<string> paidForTest = new HashSet<string>();

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) {
        }

        // For a test's own call only: no start, setting or scene may mark a receipt paid.
        public static void markPaidForTest(string receipt) {
            paidForTest.Add(receipt);
        }

        public string[] Validate(string receipt) {
            if (!paidForTest.Contains(receipt)) throw new IAPSecurityException("Receipt not paid: " + receipt);
            return new[] { receipt };
        }
    }

    public static class GooglePlayTangle {
        public static byte[] Data() {
            return new byte[0];
        }
    }

    public static class AppleTangle {
        public static byte[] Data() {
            return new byte[0];
        }
    }
}
