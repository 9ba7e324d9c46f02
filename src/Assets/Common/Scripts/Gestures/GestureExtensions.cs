using System;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Gestures
{
    public static class GestureExtensions
    {
        /// <summary>
        /// Adds a SwipeRecognizer to the object (which needs a collider to be touched) that runs
        /// the method on each swipe.
        /// </summary>
        public static SwipeRecognizer CreateSwipeRecognizer(this GameObject target, Action onSwipe)
        {
            var recognizer = target.AddComponent<SwipeRecognizer>();
            recognizer.Init(onSwipe);
            return recognizer;
        }
    }
}
