using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// Bonus levels and reels wait on legacy animations: a clip must call its events on the GameObject and stop after
    /// its length in game time.
    /// </summary>
    [Collection("Player")]
    public class EngineAnimationTests
    {
        private class EventRecorder : MonoBehaviour
        {
            public string Received;

            private void Hit(string value)
            {
                Received = value;
            }
        }

        [Fact]
        public void ClipFiresItsEventBySendMessageAndStopsAfterItsLength()
        {
            PlayerLoop.Reset();
            var go = new GameObject("Animated");
            var recorder = go.AddComponent<EventRecorder>();
            var animation = go.AddComponent<Animation>();
            var clip = new AnimationClip { name = "Open", length = 1f };
            clip.AddEvent(new AnimationEvent { functionName = "Hit", time = 0.5f, stringParameter = "boom" });
            animation.AddClip(clip, "Open");

            animation.Play("Open");
            RunFor(0.4f);
            Assert.Null(recorder.Received);
            Assert.True(animation.isPlaying);

            RunFor(0.2f);
            Assert.Equal("boom", recorder.Received);
            Assert.True(animation.isPlaying);

            RunFor(0.5f);
            Assert.False(animation.isPlaying);
            PlayerLoop.Reset();
        }

        private static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                PlayerLoop.Frame();
            }
        }
    }
}
