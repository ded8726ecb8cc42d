using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Faults in the transitions, poppers and sound effects the screens rest on, each on objects
    /// added to the menu scene.
    /// </summary>
    public class TransitionTests
    {
        static void Menu()
        {
            MenuTests.LoadMenu();
            SFXManager.Get().SetSFXEnabled(true);
        }

        /// <summary>
        /// A popper set to pop on enable and to skip the first, on an object that is not yet awake,
        /// as a scene holds it before it is first shown.
        /// </summary>
        static T Asleep<T>() where T : BasePopper
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T popper = go.AddComponent<T>();
            typeof(T).GetField("onEnable").SetValue(popper, true);
            typeof(T).GetField("skipFirst").SetValue(popper, true);
            return popper;
        }

        /// <summary>
        /// How far the popper's running pop has come: 0 until one runs.
        /// </summary>
        static float PopTime(BasePopper popper)
        {
            return (float)popper.GetType().GetField("time").GetValue(popper);
        }

        /// <summary>
        /// The source playing the clip now; none or two fail.
        /// </summary>
        static AudioSource Playing(AudioClip clip)
        {
            return UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(source => source.clip == clip && source.isPlaying);
        }

        /// <summary>
        /// The engine's mouse message, sent as it sends one: only when the class has it.
        /// </summary>
        static void Send(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }

        class SoundListener : ISFXListener
        {
            public List<AudioClip> heard = new List<AudioClip>();
            public void OnSFXStart(AudioSource source) { heard.Add(source.clip); }
            public void OnSFXUpdate(AudioSource source, float time) { heard.Add(source.clip); }
            public int ends;
            public void OnSFXEnd(AudioSource source) { heard.Add(source.clip); ends++; }
        }

        [Fact]
        public void AnimateReachesTheTargetOfEveryType()
        {
            Menu();
            AnimationCurve line = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            float f = 0; int i = 0; Vector2 v2 = Vector2.zero; Vector3 v3 = Vector3.zero; double d = 0; Color c = Color.white;
            Transition.Animate(0f, 10f, line, 1f, (float value) => f = value);
            Transition.Animate(0, 100, line, 1f, (int value) => i = value);
            Transition.Animate(Vector2.zero, new Vector2(1, 2), line, 1f, value => v2 = value);
            Transition.Animate(Vector3.zero, new Vector3(1, 2, 3), line, 1f, value => v3 = value);
            Transition.Animate(1.0, 3.0, line, 1f, (double value) => d = value);
            Transition.Animate(new Color(1, 1, 1, 0), Color.white, line, 1f, value => c = value);

            EngineHost.Frame(0.5f);
            Assert.Equal(5f, f, 3);
            EngineHost.Run(1f, 0.1f);
            Assert.Equal(10f, f);
            Assert.Equal(100, i);
            Assert.Equal(new Vector2(1, 2), v2);
            Assert.Equal(new Vector3(1, 2, 3), v3);
            Assert.Equal(3.0, d);
            Assert.Equal(Color.white, c);
        }

        /// <summary>
        /// skipFirst with onEnable and not onAwake skips the pop of the first enable, and only
        /// that one.
        /// </summary>
        [Fact]
        public void SkipFirstSkipsTheFirstEnable()
        {
            Menu();
            var poppers = new BasePopper[] { Asleep<MovementPopper2>(), Asleep<RotationPopper2>(), Asleep<Rotation2DPopper2>(), Asleep<PositionXPopper2>(), Asleep<ScalePopper2>(), Asleep<Scale3Popper2>(), Asleep<AlphaPopper2>(), Asleep<GradientPopper2>() };
            var sound = Asleep<SFXPopper>();
            sound.fwClips.Add(new AudioClip());

            foreach (BasePopper popper in poppers.Append(sound))
                popper.gameObject.SetActive(true);
            EngineHost.Frame(0.1f);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), source => source.clip == sound.fwClips[0]);
            EngineHost.Run(1f, 0.1f);
            Assert.All(poppers, popper => Assert.Equal(0f, PopTime(popper)));

            foreach (BasePopper popper in poppers.Append(sound))
            {
                popper.gameObject.SetActive(false);
                popper.gameObject.SetActive(true);
            }
            EngineHost.Frame(0.1f);
            Assert.NotNull(Playing(sound.fwClips[0]));
            Assert.All(poppers, popper => Assert.NotEqual(0f, PopTime(popper)));
        }

        /// <summary>
        /// A first sibling with no child delay still waits its forward and reverse delays.
        /// </summary>
        [Fact]
        public void EnablerPopperWaitsItsDelays()
        {
            Menu();
            var popper = new GameObject("Enabler").AddComponent<EnablerPopper2>();
            var shown = new GameObject("Shown");
            shown.transform.SetParent(popper.transform);
            shown.SetActive(false);
            popper.InsertChildren();
            popper.fwDelay = 1f;
            popper.rvDelay = 1f;

            Transition.Pop(popper);
            EngineHost.Run(0.5f, 0.1f);
            Assert.False(shown.activeSelf);
            EngineHost.Run(1f, 0.1f);
            Assert.True(shown.activeSelf);

            Transition.Unpop(popper);
            EngineHost.Run(0.5f, 0.1f);
            Assert.True(shown.activeSelf);
            EngineHost.Run(1f, 0.1f);
            Assert.False(shown.activeSelf);
        }

        /// <summary>
        /// Without random pitch, the pop and unpop sounds play at once at their own volumes.
        /// </summary>
        [Fact]
        public void SFXPopperPlaysAtItsVolumes()
        {
            Menu();
            var popper = new GameObject("Sounds").AddComponent<SFXPopper>();
            popper.fwClips.Add(new AudioClip());
            popper.fwVolume = 0.5f;
            popper.rvClips.Add(new AudioClip());
            popper.rvVolume = 0.25f;

            Transition.Pop(popper);
            EngineHost.Frame(0.1f);
            Assert.Equal(0.5f, Playing(popper.fwClips[0]).volume);
            Transition.Unpop(popper);
            EngineHost.Frame(0.1f);
            Assert.Equal(0.25f, Playing(popper.rvClips[0]).volume);
        }

        /// <summary>
        /// While the pointer rests on it, the engine sends OnMouseEnter once and OnMouseOver every
        /// frame: the sound plays after its delay.
        /// </summary>
        [Fact]
        public void SFXButtonPlaysWhileThePointerRests()
        {
            Menu();
            var button = new GameObject("Hover").AddComponent<SFXButton>();
            button.fwClips.Add(new AudioClip());
            button.fwDelay = 0.2f;

            Send(button, "OnMouseEnter");
            for (int frame = 0; frame < 5; frame++)
            {
                Send(button, "OnMouseOver");
                EngineHost.Frame(0.1f);
            }
            Assert.NotNull(Playing(button.fwClips[0]));
        }

        /// <summary>
        /// A pooled sound object that played for a listener, reused for a pitched sound, tells that
        /// listener nothing of it.
        /// </summary>
        [Fact]
        public void PitchedSoundReachesNoOldListener()
        {
            Menu();
            var listener = new SoundListener();
            AudioClip first = new AudioClip();
            SFXManager.Play(first, listener);
            for (int frame = 0; frame < 50 && listener.ends == 0; frame++)
                EngineHost.Frame(0.1f);
            SFXManager.PlayPitchy(new AudioClip());
            EngineHost.Run(1.5f, 0.1f);

            Assert.NotEmpty(listener.heard);
            Assert.All(listener.heard, clip => Assert.Same(first, clip));
        }
    }
}
