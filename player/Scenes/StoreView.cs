/*
 * Builds the Loader scene's store inside the given window. It makes a scroll view that only
 * scrolls sideways and fills its content strip with one StoreItem per entry of Items, adding each
 * to the StoreController's list. A ScrollRectMover, driven by the Next Page and Previous Page
 * buttons, steps through the strip. Each item takes its id, opening level and coin price from
 * Items, and gets its own texts and buy button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The store window of the Loader scene: its items on pages that a ScrollRectMover turns.</summary>
    public static class StoreView
    {
        /// <summary>Item id, the level that opens it, its price: 0 is the card counter, 1 to 4 the skills, -1 a wild card.</summary>
        public static readonly (int id, int level, int price)[] Items = { (0, 1, 100), (1, 2, 150), (2, 4, 200), (3, 6, 250), (4, 8, 300), (-1, 1, 50) };

        public static void Build(StoreController store, GameObject window)
        {
            GameObject view = Ui("Items View", window);
            ((RectTransform)view.transform).sizeDelta = new Vector2(600, 300);
            ScrollRect scroll = view.Add<ScrollRect>();
            scroll.vertical = false;
            // The content strip is 200 units wide per item, so the six entries of Items make it
            // 1200 wide inside the 600-wide view.
            GameObject content = Ui("Items", view);
            ((RectTransform)content.transform).sizeDelta = new Vector2(200 * Items.Length, 300);
            scroll.content = (RectTransform)content.transform;
            for (int i = 0; i < Items.Length; i++)
            {
                store.Items.Add(Item(content, i));
            }

            ScrollRectMover mover = view.Add<ScrollRectMover>();
            // The mover starts at step 0 and stops at step 2, moving 400 units a step from a base
            // of 400: three positions across the 1200-wide strip.
            mover.Set("scrollRect", scroll).Set("basePosition", new Vector3(400, 0, 0)).Set("stepSize", new Vector3(400, 0, 0))
                .Set("minStepCount", 0).Set("maxStepCount", 2).Set("currentStep", 0);
            mover.Set("nextPage", StateButton("Next Page", window, new UnityAction(mover.ScrollToNextItem)));
            mover.Set("previousPage", StateButton("Previous Page", window, new UnityAction(mover.ScrollToPreviousItem)));
            store.Set("scrollRectMover", mover);
            Button("Close Store", window, new UnityAction<bool>(store.EnableStoryWindow), false);
        }

        private static StoreItem Item(GameObject content, int index)
        {
            (int id, int level, int price) = Items[index];
            // Items sit 200 apart starting at x = -500, so index 0 is at -500 and index 5 at 500.
            // A negative id names the wild card, 0 the card counter, and any other id a skill.
            GameObject go = Ui(id < 0 ? "Wild Card Item" : id == 0 ? "Card Counter Item" : "Skill " + id + " Item", content).At(200 * index - 500, 0);
            StoreItem item = go.Add<StoreItem>();
            item.Set("id", id).Set("levelForEmerged", level).Set("price", new Currency(CurrencyTypes.Coins, price));
            item.Set("priceText", Text("Price", go)).Set("openInLevelText", Text("Opens In", go, "", false));
            item.Set("buyButtonObject", StateButton("Buy", go, new UnityAction(item.Buy)).gameObject);
            item.Set("purchasedTextObject", Text("Purchased", go, "Purchased", false).gameObject);
            return item;
        }
    }
}
