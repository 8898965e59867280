/*
 * Checks two data conversions with no scene running. GooglePurchase.FromJson unpacks a store
 * receipt whose Payload is a JSON string that itself embeds another JSON string.
 * PersistentItemsController turns an object's private fields into key/value items and rebuilds a
 * new object from them.
 */
using System.Collections.Generic;
using Xunit;

namespace MelsaVo.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Holds its data only in private fields with getters, so the round trip has to work
        /// through fields, not setters.
        /// </summary>
        private class Sample
        {
            private int level = 7;
            private string name = "Anna";

            public int Level => level;
            public string Name => name;
        }

        [Fact]
        public void GooglePurchaseReadsTheReceiptAndItsPayload()
        {
            string json = "{\"orderId\":\"GPA.1\",\"packageName\":\"com.melsavo.solvolia\",\"productId\":\"coins_100\",\"purchaseTime\":1700000000000,\"purchaseState\":0,\"purchaseToken\":\"tok\"}";
            // Each layer is serialized text, not a nested object: the purchase is the json string
            // inside the payload, and the payload is a string inside the receipt.
            string payload = Newtonsoft.Json.JsonConvert.SerializeObject(new { json, signature = "sig" });
            string receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = "T-1", Payload = payload });

            GooglePurchase purchase = GooglePurchase.FromJson(receipt);

            Assert.Equal("GooglePlay", purchase.Store);
            Assert.Equal("T-1", purchase.TransactionID);
            Assert.Equal("sig", purchase.PayloadData.signature);
            Assert.Equal("coins_100", purchase.PayloadData.jsonData.productId);
            // 1700000000000 exceeds the int range, so it must be read as a long.
            Assert.Equal(1700000000000L, purchase.PayloadData.jsonData.purchaseTime);
        }

        [Fact]
        public void PersistentItemsTurnAnObjectIntoItemsAndBack()
        {
            List<PersistentItem> items = PersistentItemsController.ConvertObjectToPersistentItems(new Sample());

            Assert.Contains(items, i => (string)i.Key == "level" && (int)i.Value == 7);
            // Items are keyed by field name. Changing this item's value changes what the rebuilt
            // object gets, while level keeps its 7.
            items.Find(i => (string)i.Key == "name").Value = "Boris";

            Sample copy = PersistentItemsController.ConvertPersistentItemsToObject<Sample>(items);
            Assert.Equal(7, copy.Level);
            Assert.Equal("Boris", copy.Name);
        }
    }
}
