// Stand-in for DawnLib: item keys, and DefineItem with its item, scrap and weights builders. It
// keeps each defined item with its global scrap weight where the host can read it.
using System;
using System.Collections.Generic;

namespace Dawn
{
    /// <summary>
    /// A key in a namespace, written "namespace:key".
    /// </summary>
    public sealed class NamespacedKey<T>
    {
        private string text;

        public static NamespacedKey<T> From(string space, string key)
        {
            return new NamespacedKey<T> { text = space + ":" + key };
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// A defined item: its key, its asset and its global scrap weight (null: no scrap defined).
    /// </summary>
    public sealed class DawnItemInfo
    {
        public NamespacedKey<DawnItemInfo> Key { get; internal set; }
        public Item Item { get; internal set; }
        public int? GlobalWeight { get; internal set; }
    }

    /// <summary>
    /// Defines items, each key once.
    /// </summary>
    public static class DawnLib
    {
        public static readonly List<DawnItemInfo> Items = new List<DawnItemInfo>();

        public static DawnItemInfo DefineItem(NamespacedKey<DawnItemInfo> key, Item item, Action<ItemInfoBuilder> build)
        {
            if (Items.Exists(info => info.Key.ToString() == key.ToString()))
            {
                throw new ArgumentException($"{key} is already defined.");
            }
            var info = new DawnItemInfo { Key = key, Item = item };
            build(new ItemInfoBuilder { info = info });
            Items.Add(info);
            return info;
        }
    }

    /// <summary>
    /// Builds an item's definition.
    /// </summary>
    public sealed class ItemInfoBuilder
    {
        internal DawnItemInfo info;

        public ItemInfoBuilder DefineScrap(Action<ScrapBuilder> build)
        {
            build(new ScrapBuilder { info = info });
            return this;
        }
    }

    /// <summary>
    /// Builds an item's scrap data.
    /// </summary>
    public sealed class ScrapBuilder
    {
        internal DawnItemInfo info;

        public ScrapBuilder SetWeights(Action<WeightsBuilder> build)
        {
            build(new WeightsBuilder { info = info });
            return this;
        }
    }

    /// <summary>
    /// Builds an item's scrap weights.
    /// </summary>
    public sealed class WeightsBuilder
    {
        internal DawnItemInfo info;

        public WeightsBuilder SetGlobalWeight(int weight)
        {
            info.GlobalWeight = weight;
            return this;
        }
    }
}
