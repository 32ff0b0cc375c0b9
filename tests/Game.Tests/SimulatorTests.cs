using System.Linq;
using PRIDEREN.Context;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SimulatorTests
    {
        // The combat simulator as README starts it (the player's --scene scene_combat_simulator): BattleSimulatorController plays
        // bot against bot to a winner, and counts the pairing in PlayerPrefs, so the next launch plays the next pairing of the
        // definitions file (one battle a pairing: the left deck moves from the first planeswalker's to the second's).
        [Fact]
        public void SimulatedBattleEndsWithAWinnerAndTheNextRunPlaysTheNextPairing()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "simulator-" + System.Guid.NewGuid());
            string[] args = { "--server", "http://127.0.0.1:" + ScreensTests.Port(server) + "/", "--persistent", persistent, "--scene", "scene_combat_simulator" };
            try
            {
                Assert.Contains("CombatSimulatorState", ScreensTests.Play("wait 3000\nquit\n", new System.Text.StringBuilder(), args));
                var bots = Object.FindObjectsOfType<PRIDEREN.Model.Player>();
                Assert.Equal(2, bots.Length);
                Assert.Single(bots, bot => bot.Health <= 0);
                Assert.Equal("PW_SUN", Object.FindObjectOfType<BattleSimulatorController>().FirstBot.Collection.Planeswalkers[0].StaticId);
                // The shield trail a vanguard's GainSupportShield asks for, with animation off as the simulation sets it: back to the pool.
                var vfx = PathologicalGames.PoolManager.Pools["VFX"];
                int spawned = vfx._spawned.Count;
                Object.FindObjectOfType<VFXFactory>().CreateColoredTrail(Vector3.zero, Vector3.one, PRIDEREN.Data.ManaColor.Colorless);
                Assert.Equal(spawned, vfx._spawned.Count);

                ScreensTests.Play("wait 3000\nquit\n", new System.Text.StringBuilder(), args);
                Assert.Single(Object.FindObjectsOfType<PRIDEREN.Model.Player>(), bot => bot.Health <= 0);
                Assert.Equal("PW_TIDE", Object.FindObjectOfType<BattleSimulatorController>().FirstBot.Collection.Planeswalkers[0].StaticId);
                Assert.Equal("PW_SUN", Object.FindObjectOfType<BattleSimulatorController>().SecondBot.Collection.Planeswalkers[0].StaticId);
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }

        // The card gallery as README starts it (--scene scene_gallery_export): GalleryExportState loads scene_card and the default
        // systems, then enables the scene's CardScenePreview.
        [Fact]
        public void GalleryEnablesTheCardScenePreview()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gallery-" + System.Guid.NewGuid());
            try
            {
                ScreensTests.Play("wait 300\nquit\n", new System.Text.StringBuilder(), "--server", "http://127.0.0.1:" + ScreensTests.Port(server) + "/",
                    "--persistent", persistent, "--scene", "scene_gallery_export");
                Assert.True(Object.FindObjectOfType<CardScenePreview>().enabled);
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
    }
}
