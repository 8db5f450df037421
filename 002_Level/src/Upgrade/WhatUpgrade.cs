/*
 * Pairs a localization key and a GroupUpgrade with the BlockField computed for them. SetBlock
 * ignores a block whose Resource is null and keeps the earlier value. Otherwise it stores a new
 * BlockField built from the block's cost, price list and resource.
 */
using Level;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using UnityEngine;


namespace Upgrade
{
    [System.Serializable]
    public class WhatUpgrade
    {
        [SerializeField, LocalizationKey] string nameUpgrade = default;
        public GroupUpgrade gropUpgrade = default;

        private BlockField blockField;
        public BlockField BlockField { get => blockField; }

        public void SetBlock(BlockField block)
        {
            if (block.Resource == null)
                return;
            
            blockField = new BlockField(block.Cost, block.PriceCostUpgrade, block.Resource);
        }

        public string GetNameUpgradeToLocal()
        {
            return SceneSingleton<LocalizationManager>.Instance.GetString(nameUpgrade);
        }
    }
}
