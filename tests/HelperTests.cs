/*
 * Each test pins one fault in small shared helpers: number and collection extensions, the pool and
 * singleton lookup, radio-group checkboxes, a UI shader element, the vibration manager and Enter
 * in forms. Tests on scene objects begin with EngineHost.Reset and advance a frame after
 * Object.Destroy, as Unity carries out a destroy only at the end of the frame.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Faults in the helpers the jobs rest on: extensions, pools, singletons, checkboxes, forms.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void WholeNumbersFloorCeilAndRound()
        {
            // -2.5 floors to -3 and ceils to -2, so floorInt and ceilInt go toward negative and
            // positive infinity, not toward zero.
            Assert.Equal(-3, (-2.5f).floorInt());
            Assert.Equal(3, 3f.ceilInt());
            Assert.Equal(-2, (-2.5f).ceilInt());
            Assert.Equal(-3, (-2.5).floorInt());
            Assert.Equal(3, 3.0.ceilInt());
            // roundInt goes to the nearest whole number: -2.7 gives -3 and -2.3 gives -2.
            Assert.Equal(-3, (-2.7).roundInt());
            Assert.Equal(-2, (-2.3).roundInt());
        }

        [Fact]
        public void LookupsKeepTheCallersFallbackAndTheTail()
        {
            // A missing key gives the caller's fallback, 5; Join's third argument is a start
            // index, so 1 skips "a".
            Assert.Equal(5, new Dictionary<string, int>().GetOrDefault("absent", 5));
            Assert.Equal("b,c", new List<string> { "a", "b", "c" }.Join(",", 1));
        }

        [Fact]
        public void PoolTakesBackACloneOfAnEarlierPool()
        {
            // The clone came from a pool since destroyed; the new pool must still take it through
            // put and hand the same instance back.
            EngineHost.Reset();
            var original = new GameObject("original");
            var holder = new GameObject("holder");
            Pool first = new GameObject("Pool").AddComponent<Pool>();
            GameObject clone = Pool.get(holder, original);
            UnityEngine.Object.Destroy(first.gameObject);
            EngineHost.Frame(0.1f);

            new GameObject("Pool").AddComponent<Pool>();
            Pool.put(clone);
            Assert.Same(clone, Pool.get(holder, original));
        }

        /// <summary>
        /// A destroyed singleton that its manager still lists is not handed out again.
        /// </summary>
        [Fact]
        public void SingletonGetAfterTheListedInstanceIsDestroyed()
        {
            EngineHost.Reset();
            Pool pool = new GameObject("Pool").AddComponent<Pool>();
            new GameObject("SingletonManager").AddComponent<SingletonManager>().singletons.Add(pool);
            UnityEngine.Object.Destroy(pool.gameObject);
            EngineHost.Frame(0.1f);

            Assert.Null(Pool.Get());
        }

        /// <summary>
        /// Every box made here joins the radio group HelperTests, so the boxes of one test share
        /// it.
        /// </summary>
        static Checkbox Box(string name, Transform parent)
        {
            Checkbox box = Blanks.Object(name, parent).AddComponent<Checkbox>();
            box.iconObject = Blanks.Object("iconObject", Blanks.Object("IconFrame", box.transform).transform).AddComponent<Image>();
            box.onLoadRadioGroup = "HelperTests";
            return Blanks.Fill(box, "onLoadIcon");
        }

        [Fact]
        public void RadioGroupForgetsADestroyedCheckbox()
        {
            EngineHost.Reset();
            var form = new GameObject("form");
            // Inactive while the boxes are filled in, so their start-up runs on activation with
            // iconObject and the group already set.
            form.SetActive(false);
            Checkbox first = Box("first", form.transform), second = Box("second", form.transform);
            form.SetActive(true);
            // Checks the first box; once it is destroyed, the group must not still report a
            // checked member.
            first.OnPointerClick();
            UnityEngine.Object.Destroy(first.gameObject);
            EngineHost.Frame(0.1f);

            Assert.False(second.IsCheckedRadioGroup());
        }

        [Fact]
        public void ShaderElementCopiesItsImagesMaterial()
        {
            EngineHost.Reset();
            var go = new GameObject("element");
            Image image = go.AddComponent<Image>();
            // Read before the element is added, so the check shows the image got a material of its
            // own.
            Material shared = image.material;
            go.AddComponent<CytarixUIShaderElement>();

            Assert.NotSame(shared, image.material);
        }

        [Fact]
        public void DelayedVibrateMakesTheManager()
        {
            EngineHost.Reset();
            VibrationManager.DelayedVibrate(1f);

            Assert.NotNull(UnityEngine.Object.FindObjectOfType<VibrationManager>());
        }

        /// <summary>
        /// Enter with two input fields that lead down to each other and no button ends.
        /// </summary>
        [Fact]
        public async Task EnterInAFormWithoutAButtonEnds()
        {
            EngineHost.Reset();
            EventSystem system = new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("FormExtension").AddComponent<FormExtension>();
            InputField name = new GameObject("name").AddComponent<InputField>(), key = new GameObject("key").AddComponent<InputField>();
            // Each field's down link leads to the other, a loop with no button to end on.
            name.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnDown = key };
            key.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnDown = name };
            system.SetSelectedGameObject(key.gameObject, null);
            EngineHost.PressKey(KeyCode.Return);

            // Raced against a 10-second delay, so a looping Enter fails Assert.Same instead of
            // hanging the test.
            Task run = Task.Run(() => EngineHost.Run(0.3f, 0.1f));
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(10000)));
        }
    }
}
