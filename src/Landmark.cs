/*
 * A UI label whose instances come from LandmarkFactory through the static Take and go back through
 * Put. Take shows the name, shortened to fit MaxWidth, and stores the data. A click passes the
 * stored Index to the data's ClickEvent. FadeIn and FadeOut tween the alpha of the background
 * Image and of the text with DOTween and can report progress from 0 to 1. FadeOut deactivates the
 * object once the background fade completes.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using DG.Tweening;
using System;

[ExecuteInEditMode]
public class Landmark : MonoBehaviour
{
	public Text _TxtName;

	public struct Data
	{
		public string Name { get; set; }
		public Transform Parent { get; set; }
		public Vector3 LocalPosition { get; set; }

		public Action<int> ClickEvent { get; set; }

		public int Index { get; set; }
	}

	Data _data;

	public int MaxWidth = 240;
	public float FadeInTime = .5f;
	public float FadeOutTime = .5f;

	public static Landmark Take(Data data)
	{
		var name = data.Name;
		Landmark landmark = LandmarkFactory.Instance.Take(data);
		// The text is set after the factory hands out the instance, so a reused landmark shows the
		// new name.
		landmark.SetText(name);
		landmark._data = data;
		return landmark;
	}

	public static void Put(Landmark landmark)
	{
		LandmarkFactory.Instance.Put(landmark);
	}

	public int Index {
		get { return _data.Index; }
	}

	private void SetText(string txt)
	{
		_TxtName.text = txt;
		// Shortening runs only when the full text is too wide. It sums character widths until the
		// scaled total reaches MaxWidth, keeps the characters before that point and appends an
		// ellipsis, whose own width is not counted.
		if (_TxtName.preferredWidth > MaxWidth)
		{
			var chars = _TxtName.cachedTextGeneratorForLayout.characters;
			float width = 0;
			int i;
			for(i = 0; i < chars.Count; i ++)
			{
				var c = chars[i];
				width += c.charWidth;
				if (width / _TxtName.pixelsPerUnit >= MaxWidth)
				{
					break;
				}
			}
			string t = txt.Substring(0, i) + '…';
			_TxtName.text = t;
		}


	}

	public void FadeIn(Action<Landmark, float> onUpdate = null)
	{
		gameObject.SetActive(true);

		var imgBG = GetComponent<Image>();
		// Killing running tweens first stops an unfinished fade-out from completing and
		// deactivating the object after this fade-in.
		imgBG.DOKill();
		imgBG.color = new Color(1, 1, 1, 0);
		imgBG.DOFade(1, FadeInTime);

		_TxtName.DOKill();
		_TxtName.color = Color.clear;
		_TxtName.DOFade(1, FadeInTime);

		if (onUpdate != null)
		{
			DOVirtual.Float(0, 1, FadeInTime, f =>
			{
				onUpdate(this, f);
			});
		}
	}

	public void FadeOut(Action<Landmark> onComplete = null, Action<Landmark, float> onUpdate = null)
	{
		var imgBG = GetComponent<Image>();
		imgBG.DOKill();
		Tweener tweener = imgBG.DOFade(0, FadeOutTime);
		// Only the background tween's completion runs the callback and deactivates the object. The
		// text fade uses the same duration.
		tweener.onComplete = () =>
		{
			if (onComplete != null) { onComplete(this); }
			    
			gameObject.SetActive(false);
		};

		_TxtName.DOKill();
		_TxtName.DOFade(0, FadeOutTime);

		if (onUpdate != null)
		{
			DOVirtual.Float(1, 0, FadeOutTime, f =>
			{
				onUpdate(this, f);
			});
		}
	}

	public void _OnPointerDown(BaseEventData eventData)
	{
		// Pressing grows the landmark to scale 0.03 over half a second. Exit and release both
		// return it to 0.02.
		transform.DOScale(Vector3.one * .03f, .5f);
	}

	public void _OnPointerExit(BaseEventData eventData)
	{
		transform.DOScale(Vector3.one * .02f, .5f);
	}

	public void _OnPointerUp(BaseEventData eventData)
	{
		transform.DOScale(Vector3.one * .02f, .5f);
	}

	public void _OnPointerClick(BaseEventData eventData)
	{
		if (_data.ClickEvent != null)
		{
			_data.ClickEvent(_data.Index);
		}
	}
}
