using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders for the tests: objects are built as a scene loads them (components added and their
/// public fields set while inactive, then woken), and frames are counted until something happens.
/// </summary>
static class SceneKit
{
	public static GameObject Build(string name, Action<GameObject> setup, Transform parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		setup(go);
		go.SetActive(true);
		return go;
	}

	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		var component = go.AddComponent<T>();
		set?.Invoke(component);
		return component;
	}

	public static GameObject Child(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>Runs frames until the condition holds; returns how many ran (fails past the bound).</summary>
	public static int FramesUntil(Func<bool> condition, int maxFrames = 100)
	{
		int frames = 0;
		while (!condition())
		{
			if (frames++ == maxFrames) throw new Exception("the condition did not hold within " + maxFrames + " frames");
			EngineHost.RunFrame();
		}
		return frames;
	}

	/// <summary>A view shown and closed by one kind of transition, and how its view looks at rest.</summary>
	public sealed class View
	{
		public UIViewController controller;
		public Transform view;
		public Func<bool> isOpen, isClosed;
		public ViewController.ViewState state { get { return controller.viewState; } }
	}

	public static View BuildView(string kind, float duration = 0.5f)
	{
		var v = new View();
		Build(kind + "Panel", go =>
		{
			v.view = Child(go.transform, "View").transform;
			v.view.gameObject.SetActive(false);
			switch (kind)
			{
				case "FadeCanvas":
					var group = go.Add<CanvasGroup>();
					go.Add<DoFadeCanvasTransition>(t => t.fadeTarget = group);
					v.isOpen = () => group.alpha == 1f;
					v.isClosed = () => group.alpha == 0f;
					break;
				case "FadeImage":
					var image = v.view.gameObject.Add<Image>(i => i.color = new Color(1f, 0f, 0f, 1f));
					go.Add<DoFadeViewTransition>(t => t.fadeTarget = image);
					v.isOpen = () => image.color == new Color(1f, 0f, 0f, 1f);
					v.isClosed = () => image.color.a == 0f;
					break;
				case "Rotate":
					go.Add<DoRotateViewTransition>(t => { t.viewReadyAnglesOffset = new Vector3(0f, 0f, 90f); t.viewClosedAnglesOffset = new Vector3(0f, 0f, -90f); });
					v.isOpen = () => Quaternion.Angle(v.view.localRotation, Quaternion.identity) < 0.01f;
					v.isClosed = () => Quaternion.Angle(v.view.localRotation, Quaternion.Euler(0f, 0f, -90f)) < 0.01f;
					break;
				case "Scale":
					v.view.localScale = new Vector3(2f, 2f, 2f);
					go.Add<DoScaleViewTransition>();
					v.isOpen = () => v.view.localScale == new Vector3(2f, 2f, 2f);
					v.isClosed = () => v.view.localScale == Vector3.zero;
					break;
				case "Slide":
					v.view.localPosition = new Vector3(10f, 20f, 0f);
					go.Add<DoSlideViewTransition>(t => { t.viewReadyPositionOffset = new Vector3(0f, -500f, 0f); t.viewClosedPositionOffset = new Vector3(500f, 0f, 0f); });
					v.isOpen = () => v.view.localPosition == new Vector3(10f, 20f, 0f);
					v.isClosed = () => v.view.localPosition == new Vector3(510f, 20f, 0f);
					break;
				case "Animation":
					var animation = go.Add<Animation>();
					var open = new AnimationClip { name = "Open", length = duration };
					var close = new AnimationClip { name = "Close", length = duration };
					animation.AddClip(open, open.name);
					animation.AddClip(close, close.name);
					go.Add<AnimationViewTransition>(t => { t.viewAnimation = animation; t.viewReadyClip = open; t.viewClosedClip = close; });
					v.isOpen = v.isClosed = () => !animation.isPlaying;
					break;
				case "Animator":
					var animator = go.Add<Animator>();
					animator.SetStateLength("Open", duration);
					animator.SetStateLength("Close", duration);
					go.Add<AnimatorViewTransition>(t => { t.animator = animator; t.readyStateName = "Open"; t.closeStateName = "Close"; });
					v.isOpen = v.isClosed = () => animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
					break;
			}
			foreach (var t in go.GetComponents<DoTweenViewTransition>())
			{
				t.transitionReadyDuration = t.transitionClosedDuration = duration;
			}
			v.controller = go.Add<UIViewController>(c => c.view = v.view);
		});
		return v;
	}

	/// <summary>The main camera: orthographic, 5 units half-height, at z = -10 looking along +z, so the
	/// screen's centre (640, 360) is the world origin and a world unit is 72 pixels.</summary>
	public static Camera BuildCamera()
	{
		var go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(0f, 0f, -10f);
		var camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		return camera;
	}

	public static Vector3 ScreenPoint(float worldX, float worldY) { return new Vector3(640f + worldX * 72f, 360f + worldY * 72f, 0f); }

	/// <summary>A list as a scene holds it: items with a ListItem and a box collider, a content area
	/// collider behind them that the scrolling controller (dragged the natural way) reads, and the
	/// view controller that takes taps.</summary>
	public sealed class ListScene<T> where T : ItemList
	{
		public T list;
		public ScrollingController scrolling;
		public ItemListViewController viewer;
		public ListItem[] items;
	}

	public static ListScene<T> BuildList<T>(int count, Vector2 itemSize, Vector2 areaSize, Action<T> set = null) where T : ItemList
	{
		BuildCamera();
		var l = new ListScene<T>();
		l.items = new ListItem[count];
		for (int i = 0; i < count; i++)
		{
			var item = new GameObject("Item " + i);
			l.items[i] = item.Add<ListItem>(li => li.size = itemSize);
			item.Add<BoxCollider>(b => b.size = new Vector3(itemSize.x, itemSize.y, 1f));
		}
		Build("List", go =>
		{
			var container = Child(go.transform, "Items").transform;
			var area = Child(go.transform, "ContentArea").Add<BoxCollider>(b => b.size = new Vector3(areaSize.x, areaSize.y, 1f));
			area.transform.localPosition = new Vector3(0f, 0f, 1f);
			l.scrolling = go.Add<ScrollingController>(s => { s.scrollArea = area; s.reverseDragDirection = true; });
			l.list = go.Add<T>(list =>
			{
				list.itemsContainer = container;
				list.contentAreaCollider = area;
				list.scrollingController = l.scrolling;
				list.items = new System.Collections.Generic.List<Transform>();
				foreach (var item in l.items) list.items.Add(item.transform);
				set?.Invoke(list);
			});
			l.viewer = go.Add<ItemListViewController>(v => v.itemList = l.list);
		});
		return l;
	}

	public static void Touch(TouchPhase phase, float worldX, float worldY)
	{
		Input.SetTouches(new Touch { fingerId = 1, phase = phase, position = ScreenPoint(worldX, worldY) });
		EngineHost.RunFrame();
	}

	/// <summary>A mouse press and release at a world point, a frame each, with a frame held between.</summary>
	public static void Tap(float worldX, float worldY)
	{
		Input.mousePosition = ScreenPoint(worldX, worldY);
		Input.PressMouseButton(0);
		EngineHost.RunFrames(2);
		Input.ReleaseMouseButton(0);
		EngineHost.RunFrame();
	}

	/// <summary>A mouse press at one world point and its release at another, a frame each.</summary>
	public static void PressAndReleaseElsewhere(float fromX, float fromY, float toX, float toY)
	{
		Input.mousePosition = ScreenPoint(fromX, fromY);
		Input.PressMouseButton(0);
		EngineHost.RunFrame();
		Input.mousePosition = ScreenPoint(toX, toY);
		EngineHost.RunFrame();
		Input.ReleaseMouseButton(0);
		EngineHost.RunFrame();
	}
}
