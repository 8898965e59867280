/*
 * Builds a Timer on a new UI object from scene helpers and checks its localized countdown text and
 * its end event against the wall clock.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Tests
{
    public class TimerTests
    {
        [Fact]
        public void TheTimerCountsDownInLocalizedUnitsAndFiresItsEndEvent()
        {
            Play.Start();
            Play.Run("wait 0.1");
            GameObject go = Ui("Offer Timer");
            Timer timer = go.Add<Timer>().Set("timerText", Text("Time Left", go)).Set("keyText", "timer_ends_in_txt");
            // The end event is wired to SetActive with false, so the object hides when time runs
            // out.
            timer.EndTimeEvent.On(new UnityAction<bool>(timer.SetActive), false);

            timer.Initialize(DateTime.Now.AddDays(1).AddHours(2).AddMinutes(3).AddSeconds(30), null);
            // The seconds are left out of the check because time passes between setting and
            // showing.
            Assert.Contains("Time Left: \"Ends in 1d 2h 3m ", Play.Run("wait 0.1", "show"));
            timer.Initialize(DateTime.Now.AddSeconds(1.5), null);
            Assert.Contains("Time Left: \"Ends in 1s\"", Play.Run("wait 0.1", "show"));

            // The end time comes from DateTime.Now, so the test sleeps 1.5 real seconds to pass
            // it.
            Thread.Sleep(1500);
            Play.Run("wait 0.1");
            Assert.False(Play.IsShown("Offer Timer"));
        }

        [Fact]
        public void TheEndEventFiresOnce()
        {
            Play.Start();
            Play.Run("wait 0.1");
            int ends = 0;
            Timer timer = Ui("Offer Timer").Add<Timer>();
            timer.AddEvent(() => ends++);
            timer.Initialize(DateTime.Now, null);
            Play.Run("wait 1");
            Assert.Equal(1, ends);
        }
    }
}
