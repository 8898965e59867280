/*
 * Reads a purchase receipt from JSON with JsonUtility into its public fields, then parses the
 * nested Payload string into PayloadData as a second step.
 */
using UnityEngine;

namespace MelsaVo
{
	public class GooglePurchase
    {
        public PayloadData PayloadData;
        public string Store;
        public string TransactionID;
        public string Payload;

        public static GooglePurchase FromJson(string json)
        {
            GooglePurchase googlePurchase = JsonUtility.FromJson<GooglePurchase>(json);
            googlePurchase.PayloadData = PayloadData.FromJson(googlePurchase.Payload);
            return googlePurchase;
        }
    }
}
