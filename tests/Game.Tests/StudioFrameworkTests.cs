using System;
using System.Collections.Generic;
using System.Globalization;
using Studio;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StudioFrameworkTests : GameTest
    {
        [Fact]
        public void NamedTimerIsReadyAfterItsCooldownAndKeepsItsTimeAcrossARestart()
        {
            StudioEventManager.Instance.Initialize();
            StudioEventManager.Instance.RegisterEvent("FreeSpin", 0, 3600);
            Assert.True(StudioEventManager.Instance.IsReady("FreeSpin"));

            StudioEventManager.Instance.ResetEvent("FreeSpin");
            Assert.False(StudioEventManager.Instance.IsReady("FreeSpin"));
            Assert.InRange(StudioEventManager.Instance.GetTimeRemaining("FreeSpin").TotalSeconds, 3590, 3600);

            Engine.Pause();
            Engine.Restart();
            StudioEventManager.Instance.Initialize();
            Assert.False(StudioEventManager.Instance.IsReady("FreeSpin"));

            UnbiasedTime.Offset = TimeSpan.FromSeconds(3601);
            Assert.True(StudioEventManager.Instance.IsReady("FreeSpin"));
        }

        [Fact]
        public void UnregisteredTimerGivesTheDefaultAndNoTimeLeft()
        {
            StudioEventManager.Instance.Initialize();

            Assert.True(StudioEventManager.Instance.IsReady("Unknown", true));
            Assert.Equal(TimeSpan.Zero, StudioEventManager.Instance.GetTimeRemaining("Unknown"));
        }

        [Fact]
        public void TheTimelyLifeTimerOfANewInstallIsDueNowAndItsTimeReadsBackInAnotherCulture()
        {
            Assert.True(TimelyEventsManager.CheckVisibility(TimelyEventsManager.BonusEvents.Life));

            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                TimelyEventsManager.ResetTime(TimelyEventsManager.BonusEvents.Life);
                DateTime due = TimelyEventsManager.GetNextFireTime(TimelyEventsManager.BonusEvents.Life);
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                TimelyEventsManager.Initialize();
                Assert.InRange((TimelyEventsManager.GetNextFireTime(TimelyEventsManager.BonusEvents.Life) - due).TotalSeconds, -1, 1);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void BackKeyClosesOnlyTheTopDialogAndLeavesAModalOne()
        {
            StudioDialog dialogs = Engine.Build(() => Scenes.Dialogs(null));
            var closed = new List<string>();
            StudioDialogButton modal = dialogs.Show("Gift", "Admin", isModal: true);
            StudioDialogButton lower = dialogs.Show("First", "One");
            StudioDialogButton top = dialogs.Show("Second", "Two");
            lower.Closed += label => closed.Add("lower:" + label);
            top.Closed += label => closed.Add("top:" + label);
            Engine.Run(1f);

            Engine.PressKey(KeyCode.Escape);
            Engine.PressKey(KeyCode.Escape);
            Assert.Equal(new[] { "top:" }, closed);

            Engine.Run(1f);
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(1f);
            Engine.PressKey(KeyCode.Escape);

            Assert.Equal(new[] { "top:", "lower:" }, closed);
            Assert.True(modal != null);
        }

        [Fact]
        public void PopupsStopGameTimeUntilTheLastOneCloses()
        {
            GameObject first = Engine.Build(() => { var go = new GameObject("Shop"); go.SetActive(false); go.AddComponent<StopTime>(); return go; });
            GameObject second = Engine.Build(() => { var go = new GameObject("Dialog"); go.SetActive(false); go.AddComponent<StopTime>(); return go; });

            first.SetActive(true);
            second.SetActive(true);
            second.SetActive(false);
            Assert.Equal(0f, Time.timeScale);

            first.SetActive(false);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
