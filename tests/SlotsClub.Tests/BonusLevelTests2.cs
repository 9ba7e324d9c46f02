using System;
using System.Linq;
using BRIRENEX.Common.Core;
using cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.GameOfChampsBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.GrimmBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.HeavenAndHellBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.JewelOfTheNileBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.SherwoodCatsBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.St.PatricksBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.SwordsOfGloryBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.TheSlotfatherBonusLevel.Scripts;
using UnityEngine;
using Xunit;
using ButtonTrigger = cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger.ButtonTrigger;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The bonus levels of part 2, each played from the player's start: the machine, a spin forced to a bonus
    /// (the server stand-in's cheat 3), the start dialog, the level's clicks until its end, the end dialog and
    /// back in the slot, with the balance grown by the level's total.
    /// </summary>
    [Collection("Player")]
    public class BonusLevelTests2
    {
        [Fact]
        public void Fifties()
        {
            BonusLevelTests.PlayLevel(10, "FiftiesBonusLevel", () =>
                Pick<CakeManager>(c => c.Clickable), 1f);
        }

        [Fact]
        public void FrostyReels()
        {
            // A hole picked while the fisherman still fishes is ignored, so the holes are picked in turn.
            var next = 0;
            BonusLevelTests.PlayLevel(11, "FrostyReelsBonusLevel", () =>
                GameObject.Find("FrostyReelsBonusLevel/Lakes/Lake" + (next++ % 6 + 1)), 0.7f);
        }

        [Fact]
        public void GameOfChamps()
        {
            BonusLevelTests.PlayLevel(12, "GameOfChampsBonusLevel", () =>
                Pick<GameOfChampsElement>(e => e.IsClickable && e.GetComponent<DelegateCommand>() != null), 1f);
        }

        [Fact]
        public void Grimm()
        {
            BonusLevelTests.PlayLevel(13, "GrimmBonusLevel", () =>
                Pick<FrogManager>(f => f.Clickable), 1f);
        }

        [Fact]
        public void HeavenAndHell()
        {
            BonusLevelTests.PlayLevel(14, "HeavenAndHellBonusLevel", () =>
                Pick<DeamonControllerBehaviour>(d => d.IsInputEnabled), 0.5f);
        }

        [Fact]
        public void JewelOfTheNile()
        {
            BonusLevelTests.PlayLevel(15, "JewelOfTheNileBonusLevel", () =>
                Pick<BeetleMananger>(b => b.IsClickable), 1f);
        }

        [Fact]
        public void Patricks()
        {
            // A clover takes clicks while its collider is on.
            BonusLevelTests.PlayLevel(16, "PatricksBonusLevel", () =>
                Pick<PatrickItemManager>(i => i.GetComponent<Collider2D>().enabled), 0.5f);
        }

        [Fact]
        public void RockHero()
        {
            BonusLevelTests.PlayLevel(17, "RockHeroBonusLevel", () =>
                GameObject.Find("RockHeroBonusLevel/GuitarDialog") != null
                    ? GameObject.Find("RockHeroBonusLevel/GuitarDialog/Guitar2")
                    : Pick<SelectedMusicalInstrumentMetadataProvider>(i => !i.Broken), 0.5f, "YOU ROCK!!!");
        }

        [Fact]
        public void ScrapyardJungle()
        {
            BonusLevelTests.PlayLevel(19, "ScrapyardJungleBonusLevel", () =>
                Pick<ButtonTrigger>(m => m.enabled), 0.5f);
        }

        [Fact]
        public void SherwoodCats()
        {
            BonusLevelTests.PlayLevel(20, "SherwoodCatsBonusLevel", () =>
                Pick<SherwoodItemManager>(i => i.IsClickable), 1f);
        }

        [Fact]
        public void SwordsOfGlory()
        {
            BonusLevelTests.PlayLevel(21, "SwordsOfGloryBonusLevel", () =>
                Pick<SoldierManager>(s => s.Clickable), 0.5f);
        }

        [Fact]
        public void TheSlotfather()
        {
            BonusLevelTests.PlayLevel(22, "TheSlotfatherBonusLevel", () =>
                Pick<SlotFatherElement>(e => e.IsClickable && e.GetComponent<DelegateCommand>() != null), 1f);
        }

        [Fact]
        public void Vikings()
        {
            BonusLevelTests.PlayLevel(23, "VikingsBonusLevel", () =>
                GameObject.Find("VikingsBonusLevel/LeftTreasure") == null && GameObject.Find("VikingsBonusLevel/RightTreasure") == null
                    ? GameObject.Find("VikingsBonusLevel/LandsRight")
                    : Pick<DelegateCommand>(c => c.IsEnabled && c.transform.parent.name.EndsWith("Treasure", StringComparison.Ordinal)), 1f);
        }

        /// <summary>
        /// The first active object of the bonus level (its scene root's name ends in BonusLevel) with a T that
        /// <paramref name="canTakeClick"/> accepts.
        /// </summary>
        private static GameObject Pick<T>(Func<T, bool> canTakeClick) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>()
                .FirstOrDefault(c => c.gameObject.activeInHierarchy && c.transform.root.name.EndsWith("BonusLevel", StringComparison.Ordinal) && canTakeClick(c))?.gameObject;
        }
    }
}
