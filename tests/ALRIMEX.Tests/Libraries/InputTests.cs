/*
 * xUnit check of InputManager repeating a held command and then releasing it. A CommandeTest with
 * a settable Valeur and a 200 ms repeat delay feeds a manager whose dead zone is 0.35, and the
 * Down and Up events are recorded in order.
 */
using System;
using System.Collections.Generic;
using ALRIMEX.Library.Input;
using ALRIMEX.Tests.Jeu;
using Microsoft.Xna.Framework;
using Xunit;
using static ALRIMEX.Tests.Libraries.IATests;

namespace ALRIMEX.Tests.Libraries
{
    /// <summary>
    /// The input manager: press, repeat while held and release.
    /// </summary>
    public class InputTests
    {
        [Fact]
        public void InputManager_RepeteTantQueMaintenuEtRelacheHorsZoneMorte()
        {
            var commande = new CommandeTest("UpDownMenu", TimeSpan.FromMilliseconds(200));
            var manager = new InputManager(PlayerIndex.One, 0.35f, commande);
            var evenements = new List<string>();
            manager.InputCommandDown += (s, e) => evenements.Add(e.Command + " " + e.Value);
            manager.InputCommandUp += (s, e) => evenements.Add(e.Command + " Up");

            // 0.3 lies inside the 0.35 dead zone and raises nothing.
            commande.Valeur = 0.3f;
            manager.Update(Temps(100));
            commande.Valeur = -0.8f;
            for (int i = 0; i < 5; i++)
            {
                manager.Update(Temps(100));
            }
            commande.Valeur = 0;
            manager.Update(Temps(100));

            // Held at -0.8 over five 100 ms frames, the press fires on the first frame and repeats
            // follow every 200 ms, on the third and fifth. Dropping to 0 then raises one Up.
            Assert.Equal(new[] { "UpDownMenu -0.8", "UpDownMenu -0.8", "UpDownMenu -0.8", "UpDownMenu Up" }, evenements);
        }
    }
}
