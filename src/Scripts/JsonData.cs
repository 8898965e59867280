/*
 * Plain holder for purchase record fields: order, package, product, purchase time, state and
 * token.
 */
namespace MelsaVo
{
	public class JsonData
	{
        public string orderId;
        public string packageName;
        public string productId;
        public long purchaseTime;
        public int purchaseState;
        public string purchaseToken;
    }
}
