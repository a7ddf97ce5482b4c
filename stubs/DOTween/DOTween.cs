// Small working replacement of the DOTween members the game calls, not DOTween itself. A tween starts
// from its target's value on its first frame, eases out to the end value, lands on it at the duration
// and then calls OnComplete. Tweens advance every frame from a runner that the replacement puts on a
// hidden object of its own the first time one is needed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		internal UnityEngine.Object target;

		internal float duration;

		internal Func<Action<float>> begin;

		private Action<float> apply;

		private float elapsed;

		private TweenCallback onComplete;

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		/// <summary>
		/// Moves the tween on by dt and tells whether it has ended.
		/// </summary>
		internal bool Advance(float dt)
		{
			apply = apply ?? begin();
			elapsed += dt;
			float progress = Mathf.Clamp01(elapsed / duration + 0.0001f);
			apply(1f - (1f - progress) * (1f - progress));
			if (progress < 1f)
			{
				return false;
			}
			onComplete?.Invoke();
			return true;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOOrthoSize(this Camera target, float endValue, float duration) => DOTweenComponent.Add(target, duration, delegate
		{
			float start = target.orthographicSize;
			return t => target.orthographicSize = Mathf.Lerp(start, endValue, t);
		});

		public static Tween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => DOTweenComponent.Add(target, duration, delegate
		{
			float start = target.position.x;
			return delegate(float t)
			{
				float x = Mathf.Lerp(start, endValue, t);
				target.position = new Vector3(snapping ? Mathf.RoundToInt(x) : x, target.position.y, target.position.z);
			};
		});

		public static Tween DORotate(this Transform target, Vector3 endValue, float duration) => DOTweenComponent.Add(target, duration, delegate
		{
			Vector3 start = target.eulerAngles;
			return t => target.rotation = Quaternion.Euler(Mathf.LerpAngle(start.x, endValue.x, t), Mathf.LerpAngle(start.y, endValue.y, t), Mathf.LerpAngle(start.z, endValue.z, t));
		});
	}

	internal class DOTweenComponent : MonoBehaviour
	{
		private static DOTweenComponent instance;

		private static readonly List<Tween> tweens = new List<Tween>();

		internal static Tween Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			if (!instance)
			{
				tweens.Clear();
				GameObject gameObject = new GameObject("[DOTween]");
				DontDestroyOnLoad(gameObject);
				instance = gameObject.AddComponent<DOTweenComponent>();
			}
			Tween tween = new Tween { target = target, duration = duration, begin = begin };
			tweens.Add(tween);
			return tween;
		}

		/// <summary>
		/// A tween whose target is destroyed is dropped.
		/// </summary>
		private void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.target || tween.Advance(Time.deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}
}
