// Stand-in for the HOTween tween library (Holoville.HOTween): tweens move a named property or field
// of their target from its value at their start to the given value over the given time, eased,
// on the player loop (a hidden script); sequences play their tweens one after another.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// This stub has only four ease types, whereas HOTween offers a much larger set of easing
    /// curves.
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseOutQuad,
        EaseInCubic,
        EaseOutSine
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> properties = new List<KeyValuePair<string, object>>();
        internal EaseType easeType = EaseType.EaseOutQuad;

        public TweenParms Prop(string propertyName, object endValue)
        {
            properties.Add(new KeyValuePair<string, object>(propertyName, endValue));
            return this;
        }

        public TweenParms Ease(EaseType ease)
        {
            easeType = ease;
            return this;
        }
    }

    public class SequenceParms
    {
    }

    public static class HOTween
    {
        static Runner _runner;

        /// <summary>
        /// The tween starts at once (at the next frame).
        /// </summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            var tweener = new Tweener(target, duration, parms);
            tweener.Play();
            return tweener;
        }

        internal static void Run(ABSTweenComponent tween)
        {
            if (_runner == null)
                _runner = new GameObject("HOTween").AddComponent<Runner>();
            if (!_runner.tweens.Contains(tween))
                _runner.tweens.Add(tween);
        }

        internal static void Stop(ABSTweenComponent tween)
        {
            if (_runner != null)
                _runner.tweens.Remove(tween);
        }

        sealed class Runner : MonoBehaviour
        {
            internal readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

            void Update()
            {
                foreach (ABSTweenComponent tween in tweens.ToArray())
                    if (tween.Advance(Time.deltaTime))
                        tweens.Remove(tween);
            }
        }
    }

    public class Tweener : ABSTweenComponent
    {
        readonly object _target;
        readonly float _duration;
        readonly TweenParms _parms;
        readonly List<object> _startValues = new List<object>();
        float _elapsed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            _target = target;
            _duration = duration;
            _parms = parms;
        }

        internal override bool Advance(float deltaTime)
        {
            if (_startValues.Count == 0)
                foreach (KeyValuePair<string, object> property in _parms.properties)
                    _startValues.Add(Access(property.Key, null));
            _elapsed = Math.Min(_elapsed + deltaTime, _duration);
            float t = Eased(_duration > 0f ? _elapsed / _duration : 1f);
            for (int i = 0; i < _startValues.Count; i++)
                Access(_parms.properties[i].Key, Between(_startValues[i], _parms.properties[i].Value, t));
            return _elapsed >= _duration;
        }

        float Eased(float t)
        {
            switch (_parms.easeType)
            {
                case EaseType.EaseOutQuad:
                    return t * (2f - t);
                case EaseType.EaseInCubic:
                    return t * t * t;
                case EaseType.EaseOutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                default:
                    return t;
            }
        }

        /// <summary>
        /// This stub interpolates only Vector3 values and values convertible to float, whereas
        /// HOTween also tweens other types, such as colours and quaternions, through its plugins.
        /// </summary>
        static object Between(object from, object to, float t)
        {
            if (from is Vector3)
                return (Vector3)from + ((Vector3)to - (Vector3)from) * t;
            return Convert.ToSingle(from) + (Convert.ToSingle(to) - Convert.ToSingle(from)) * t;
        }

        /// <summary>
        /// Reads the named property or field when value is null, else writes it.
        /// </summary>
        object Access(string name, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo property = _target.GetType().GetProperty(name, flags);
            FieldInfo field = _target.GetType().GetField(name, flags);
            if (value == null)
                return property != null ? property.GetValue(_target, null) : field.GetValue(_target);
            if (property != null)
                property.SetValue(_target, value, null);
            else
                field.SetValue(_target, value);
            return value;
        }
    }

    public class Sequence : ABSTweenComponent
    {
        readonly Queue<ABSTweenComponent> _items = new Queue<ABSTweenComponent>();

        public Sequence(SequenceParms parms)
        {
        }

        /// <summary>
        /// The tween now runs only as part of this sequence, after the ones appended before it.
        /// </summary>
        public void Append(ABSTweenComponent tween)
        {
            HOTween.Stop(tween);
            _items.Enqueue(tween);
        }

        internal override bool Advance(float deltaTime)
        {
            while (_items.Count > 0)
            {
                if (!_items.Peek().Advance(deltaTime))
                    return false;
                _items.Dequeue();
                deltaTime = 0f;
            }
            return true;
        }
    }
}

namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        public void Play()
        {
            global::Holoville.HOTween.HOTween.Run(this);
        }

        /// <summary>
        /// Stops the tween where it is.
        /// </summary>
        public void Kill()
        {
            global::Holoville.HOTween.HOTween.Stop(this);
        }

        internal abstract bool Advance(float deltaTime);
    }
}
