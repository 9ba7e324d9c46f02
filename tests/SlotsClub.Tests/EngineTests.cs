using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The engine stand-in's rules that the game's jobs rest on: message order, coroutine waits, Invoke by name,
    /// Unity's null rule after Destroy, and Instantiate's copy of a hierarchy.
    /// </summary>
    [Collection("Player")]
    public class EngineTests
    {
        private static readonly List<string> Log = new List<string>();

        public EngineTests()
        {
            PlayerLoop.Reset();
            PlayerLoop.FrameStep = 1f / 60f;
            Log.Clear();
        }

        private class Recorder : MonoBehaviour
        {
            private void Awake() { Log.Add(name + ".Awake"); }
            private void OnEnable() { Log.Add(name + ".OnEnable"); }
            private void Start() { Log.Add(name + ".Start"); }
            private void Update() { Log.Add(name + ".Update"); }
            private void OnDisable() { Log.Add(name + ".OnDisable"); }
            private void OnDestroy() { Log.Add(name + ".OnDestroy"); }
        }

        private class FindsPartner : MonoBehaviour
        {
            private void Awake()
            {
                Log.Add("partner " + (GameObject.Find("B") != null ? "found" : "missing"));
            }
        }

        private class Waiter : MonoBehaviour
        {
            public IEnumerator WaitSeconds()
            {
                yield return new WaitForSeconds(1f);
                Log.Add("waited " + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            }

            public IEnumerator Outer()
            {
                Log.Add("outer start");
                yield return StartCoroutine(Inner());
                Log.Add("outer end");
            }

            private IEnumerator Inner()
            {
                yield return null;
                Log.Add("inner end");
            }
        }

        private class Timer : MonoBehaviour
        {
            private void Fire()
            {
                Log.Add("fired " + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        private class Holder : MonoBehaviour
        {
            public int count;
            private string label;
            public Transform inside;
            public GameObject outside;
            public List<Transform> items = new List<Transform>();

            public string Label
            {
                get { return label; }
                set { label = value; }
            }

            private void Awake()
            {
                Log.Add(name + ".Awake");
            }
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.Frame();
            }
        }

        [Fact]
        public void MessagesComeInUnityOrderAndAllAwakeBeforeAnyStart()
        {
            new GameObject("A").AddComponent<Recorder>();
            new GameObject("B").AddComponent<Recorder>();

            PlayerLoop.Frame();

            Assert.Equal(new[]
            {
                "A.Awake", "A.OnEnable", "B.Awake", "B.OnEnable",
                "A.Start", "B.Start", "A.Update", "B.Update"
            }, Log);
        }

        [Fact]
        public void DeactivatedObjectGetsOnDisableAndNoUpdate()
        {
            GameObject a = new GameObject("A");
            a.AddComponent<Recorder>();
            PlayerLoop.Frame();
            Log.Clear();

            a.SetActive(false);
            PlayerLoop.Frame();

            Assert.Equal(new[] { "A.OnDisable" }, Log);
        }

        [Fact]
        public void LoadedLevelAwakesOnlyOnceAllItsObjectsAreBuilt()
        {
            PlayerLoop.SceneLoader = scene =>
            {
                GameObject a = new GameObject("A");
                a.AddComponent<FindsPartner>();
                new GameObject("B");
                return a;
            };
            try
            {
                Application.LoadLevel("Level");
                PlayerLoop.Frame();
            }
            finally
            {
                PlayerLoop.SceneLoader = null;
            }

            Assert.Equal(new[] { "partner found" }, Log);
            Assert.Equal("Level", Application.loadedLevelName);
        }

        [Fact]
        public void WaitForSecondsResumesAfterThatMuchGameTime()
        {
            Waiter waiter = new GameObject("W").AddComponent<Waiter>();
            waiter.StartCoroutine(waiter.WaitSeconds());

            Frames(59);
            Assert.Empty(Log);
            Frames(1);

            Assert.Equal(new[] { "waited 1.00" }, Log);
        }

        [Fact]
        public void YieldedCoroutineIsWaitedFor()
        {
            Waiter waiter = new GameObject("W").AddComponent<Waiter>();
            waiter.StartCoroutine(waiter.Outer());
            Frames(3);

            Assert.Equal(new[] { "outer start", "inner end", "outer end" }, Log);
        }

        [Fact]
        public void InvokeCallsPrivateMethodByNameAfterTheDelay()
        {
            Timer timer = new GameObject("T").AddComponent<Timer>();
            timer.Invoke("Fire", 0.5f);

            Frames(29);
            Assert.Empty(Log);
            Frames(1);

            Assert.Equal(new[] { "fired 0.50" }, Log);
            Assert.False(timer.IsInvoking("Fire"));
        }

        [Fact]
        public void DestroyedObjectEqualsNullAfterTheFrame()
        {
            GameObject a = new GameObject("A");
            a.AddComponent<Recorder>();
            GameObject child = new GameObject("Child");
            child.transform.parent = a.transform;
            PlayerLoop.Frame();
            Log.Clear();

            Object.Destroy(a);
            Assert.True(a != null);
            PlayerLoop.Frame();

            Assert.True(a == null);
            Assert.True(child == null);
            Assert.False(a);
            Assert.Equal(new[] { "A.Update", "A.OnDisable", "A.OnDestroy" }, Log);
            Assert.Null(GameObject.Find("A"));
        }

        [Fact]
        public void InstantiateCopiesHierarchyFieldsAndRepointsInnerReferences()
        {
            GameObject outside = new GameObject("Outside");
            GameObject prefab = PlayerLoop.CreateAsset(() =>
            {
                GameObject root = new GameObject("Prefab");
                Transform child = new GameObject("Child").transform;
                child.parent = root.transform;
                child.localPosition = new Vector3(1f, 2f, 3f);
                Holder holder = root.AddComponent<Holder>();
                holder.count = 7;
                holder.Label = "seven";
                holder.inside = child;
                holder.outside = outside;
                holder.items.Add(child);
                return root;
            });
            Assert.Empty(Log);

            GameObject copy = Object.Instantiate(prefab, new Vector3(10f, 0f, 0f), Quaternion.identity);

            Holder copied = copy.GetComponent<Holder>();
            Transform copiedChild = copy.transform.Find("Child");
            Assert.Equal("Prefab(Clone)", copy.name);
            Assert.NotNull(copiedChild);
            Assert.Equal(new Vector3(11f, 2f, 3f), copiedChild.position);
            Assert.Equal(7, copied.count);
            Assert.Equal("seven", copied.Label);
            Assert.Same(copiedChild, copied.inside);
            Assert.Same(copiedChild, copied.items[0]);
            Assert.NotSame(prefab.GetComponent<Holder>().items, copied.items);
            Assert.Same(outside, copied.outside);
            Assert.Equal(new[] { "Prefab(Clone).Awake" }, Log);
        }
    }
}
