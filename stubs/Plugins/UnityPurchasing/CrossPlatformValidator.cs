// Stands in for Unity IAP receipt validation: CrossPlatformValidator, IPurchaseReceipt, IAPSecurityException
// and the signing of receipts by the store stand-in.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        private readonly string appBundleId;

        // The store keys are not needed: the receipts of the store stand-in carry its own signature.
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.appBundleId = appBundleId;
        }

        // Accepts only a receipt the store stand-in signed for this application.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            IPurchaseReceipt receipt = StoreReceipt.Verify(unityIAPReceipt, appBundleId);
            if (receipt == null)
            {
                // Every failure throws the base IAPSecurityException here, whereas Unity throws
                // subclasses of it such as InvalidSignatureException.
                throw new IAPSecurityException("Receipt is not valid");
            }
            // Always exactly one receipt, while Unity's validator can return several read from one
            // Apple receipt.
            return new IPurchaseReceipt[] { receipt };
        }
    }

    internal class StoreReceipt : IPurchaseReceipt
    {
        // Made afresh in every process, so no receipt from elsewhere can carry a matching signature.
        private static readonly byte[] secret = RandomNumberGenerator.GetBytes(32);

        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }

        internal static string Issue(string productID, string transactionID, string appID)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields["Store"] = "StandIn";
            fields["TransactionID"] = transactionID;
            fields["ProductID"] = productID;
            fields["AppID"] = appID;
            fields["PurchaseDate"] = DateTime.UtcNow.ToString("o");
            fields["Signature"] = Sign(fields);
            return JsonSerializer.Serialize(fields);
        }

        internal static IPurchaseReceipt Verify(string receipt, string appID)
        {
            if (string.IsNullOrEmpty(receipt))
            {
                return null;
            }
            Dictionary<string, string> fields;
            try
            {
                fields = JsonSerializer.Deserialize<Dictionary<string, string>>(receipt);
            }
            catch (JsonException)
            {
                return null;
            }
            string[] names = { "Store", "TransactionID", "ProductID", "AppID", "PurchaseDate", "Signature" };
            for (int i = 0; i < names.Length; i++)
            {
                if (fields == null || !fields.ContainsKey(names[i]) || fields[names[i]] == null)
                {
                    return null;
                }
            }
            byte[] expected = Encoding.ASCII.GetBytes(Sign(fields));
            byte[] given = Encoding.ASCII.GetBytes(fields["Signature"]);
            if (!CryptographicOperations.FixedTimeEquals(expected, given) || fields["AppID"] != appID)
            {
                return null;
            }
            StoreReceipt valid = new StoreReceipt();
            valid.productID = fields["ProductID"];
            valid.transactionID = fields["TransactionID"];
            valid.purchaseDate = DateTime.Parse(fields["PurchaseDate"], null, System.Globalization.DateTimeStyles.RoundtripKind);
            return valid;
        }

        private static string Sign(Dictionary<string, string> fields)
        {
            string text = fields["Store"] + "\n" + fields["TransactionID"] + "\n" + fields["ProductID"] + "\n"
                + fields["AppID"] + "\n" + fields["PurchaseDate"];
            using (HMACSHA256 hmac = new HMACSHA256(secret))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }
    }
}
