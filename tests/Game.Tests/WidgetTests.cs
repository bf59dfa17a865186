/*
 * Builds single widgets from nothing with SceneKit's Build and Child helpers and runs one frame so
 * their start code runs. Each test then sets values directly or moves a simulated mouse to
 * ScreenPoint, the screen point of a world position. The constructor builds a camera for every
 * test, because the collider buttons, the slider and the placement controller all go through the
 * main camera. The asserts read transforms, material properties, UI text and events gathered into
 * lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

/// <summary>
/// The value widgets follow the value given (progress bars, the slider, the progress meter) and the
/// collider buttons turn presses into their events and looks.
/// </summary>
[Collection("Engine")]
public class WidgetTests : IDisposable
{
	public WidgetTests() { EngineHost.Reset(); BuildCamera(); }
	public void Dispose() { EngineHost.Reset(); }

	[Fact]
	public void AProgressBarScalesItsBarToTheValueWithinItsTotal()
	{
		Transform bar = null;
		var progress = Build("ProgressBar", go =>
		{
			bar = Child(go.transform, "Bar").transform;
			// The bar's starting x scale of 2 is its full length. The value 50 halves it to 1, and
			// the later Add shows the total is 100.
			bar.localScale = new Vector3(2f, 1f, 1f);
			go.Add<GameObjectProgressBarController>(p => { p.progressBar = bar; p.initialValue = 50f; });
		}).GetComponent<GameObjectProgressBarController>();

		EngineHost.RunFrame();
		Assert.Equal(1f, bar.localScale.x);
		progress.SetCurrentValue(75f);
		Assert.Equal(1.5f, bar.localScale.x);
		// 75 plus 50 is capped at 100, giving scale 2, and subtracting 200 stops at 0.
		progress.Add(50f);
		Assert.Equal(100f, progress.GetCurrentValue());
		Assert.Equal(2f, bar.localScale.x);
		progress.Substract(200f);
		Assert.Equal(0f, bar.localScale.x);
	}

	[Theory]
	[InlineData(ProgressBarDirection.Horizontal, "_ProgressX")]
	[InlineData(ProgressBarDirection.Vertical, "_ProgressY")]
	public void AMaterialProgressBarShowsItsInitialValueEvenWhenItIsZero(ProgressBarDirection direction, string property)
	{
		var progress = Build("ProgressBar", go =>
		{
			var renderer = go.Add<MeshRenderer>();
			// The material starts at 1, so reading 0 proves the initial value of 0 was written
			// rather than skipped. A value of 1 out of the total of 4 then gives 0.25.
			renderer.material.SetFloat(property, 1f);
			go.Add<MaterialProgressBarController>(p => { p.progressBar = renderer; p.progressBarDirection = direction; p.totalValue = 4f; p.initialValue = 0f; });
		}).GetComponent<MaterialProgressBarController>();
		var material = progress.progressBar.material;

		EngineHost.RunFrame();
		Assert.Equal(0f, material.GetFloat(property));
		progress.SetCurrentValue(1f);
		Assert.Equal(0.25f, material.GetFloat(property));
	}

	[Fact]
	public void TheSliderFollowsTheValueGivenAndADragAlongItsBar()
	{
		Transform fill = null;
		var slider = Build("Slider", go =>
		{
			// The 4-wide bar spans x -2 to 2 for values 0 to 10, so x = -2 + 4 × value / 10. A
			// value of 3 puts the thumb at -0.8 and the fill scale at 0.3.
			var bar = Child(go.transform, "Bar").Add<BoxCollider>(b => b.size = new Vector3(4f, 0.5f, 1f));
			var thumb = Child(go.transform, "Thumb").Add<BoxCollider>(b => b.size = new Vector3(0.5f, 1f, 1f));
			fill = Child(go.transform, "Fill").transform;
			go.Add<SliderControl>(s => { s.sliderBar = bar; s.sliderThumb = thumb; s.progressBar = fill; s.valueMax = 10f; });
		}).GetComponent<SliderControl>();
		var events = new List<string>();
		slider.SliderDragStartedEvent += s => events.Add("started");
		slider.SliderDragEndedEvent += s => events.Add("ended");
		EngineHost.RunFrame();

		slider.selectedValue = 3f;
		Assert.Equal(-0.8f, slider.sliderThumb.transform.position.x, 4);
		Assert.Equal(0.3f, fill.localScale.x, 4);

		// Pressing at x 1 selects (1 + 2) / 4 × 10 = 7.5. Dragging to x 5, past the end and above
		// the bar, clamps the value at 10 and the thumb at 2.
		Input.mousePosition = ScreenPoint(1f, 0f);
		Input.PressMouseButton(0);
		EngineHost.RunFrame();
		Assert.Equal(7.5f, slider.selectedValue, 4);
		Input.mousePosition = ScreenPoint(5f, 3f);
		EngineHost.RunFrame();
		Assert.Equal(10f, slider.selectedValue, 4);
		Assert.Equal(2f, slider.sliderThumb.transform.position.x, 4);
		Input.ReleaseMouseButton(0);
		EngineHost.RunFrame();
		// Moving the mouse after the release changes nothing, and the one drag gives one started
		// event and one ended event.
		Input.mousePosition = ScreenPoint(-2f, 0f);
		EngineHost.RunFrame();

		Assert.Equal(10f, slider.selectedValue, 4);
		Assert.Equal(new[] { "started", "ended" }, events);
	}

	[Fact]
	public void TheProgressMeterShowsAPercentAndFillsItsSlots()
	{
		// The slot prefab is kept inactive. At 0.46 the meter holds ten slots with five filled, so
		// 4.6 slots round to 5.
		var slot = Build("Slot", go => go.Add<ValueMeterSlot>(s => s.image = go.Add<Image>())).GetComponent<ValueMeterSlot>();
		slot.gameObject.SetActive(false);
		var meter = Build("ProgressMeter", go =>
		{
			var text = Child(go.transform, "Text").Add<Text>();
			var valueMeter = Child(go.transform, "Meter").Add<ValueMeter>(m => m.slotPrefab = slot);
			go.Add<ProgressMeter>(p => { p.textProgress = text; p.progressMeter = valueMeter; });
		}).GetComponent<ProgressMeter>();
		EngineHost.RunFrame();

		meter.progress = 0.46f;

		Assert.Equal("46%", meter.textProgress.text);
		var slots = meter.progressMeter.GetComponentsInChildren<ValueMeterSlot>(true);
		Assert.Equal(10, slots.Length);
		Assert.Equal(5, Array.FindAll(slots, s => s.filled).Length);
	}

	[Fact]
	public void TheEnergyIndicatorShowsAgainAfterTheSliderIsHiddenAndShown()
	{
		Image indicator = null;
		var energy = Build("Energy", go =>
		{
			indicator = Child(go.transform, "Indicator").Add<Image>();
			go.Add<EnergySlider>(e => { e.slider = go.Add<Slider>(); e.energyInsufficientIndicator = indicator; });
		}).GetComponent<EnergySlider>();
		// The indicator hides within 60 frames. After the object is turned off and on, a new call
		// must show it again on the next frame.
		energy.DisplayEnergyInsufficientIndicator();
		EngineHost.RunFrames(60);
		Assert.False(indicator.gameObject.activeSelf);

		energy.gameObject.SetActive(false);
		energy.gameObject.SetActive(true);
		energy.DisplayEnergyInsufficientIndicator();
		EngineHost.RunFrame();
		Assert.True(indicator.gameObject.activeSelf);
	}

	[Fact]
	public void AToggleButtonTogglesOnAPressOnItAndShowsItsLooks()
	{
		var selectedColor = new Color(0f, 1f, 0f, 1f);
		var button = Build("Toggle", go =>
		{
			go.Add<BoxCollider>();
			var renderer = go.Add<MeshRenderer>();
			var toggle = go.Add<ColliderToggleButton>();
			go.Add<ButtonScaleModifier>();
			go.Add<ToggleButtonColorModifier>(m => { m.toggleButton = toggle; m.targetRenderer = renderer; m.selectedColor = selectedColor; });
		}).GetComponent<ColliderToggleButton>();
		var events = new List<string>();
		button.ButtonDownEvent += b => events.Add("down");
		// The held event fires on every frame the button stays down, so only its first firing is
		// recorded.
		button.ButtonHeldDownEvent += b => { if (!events.Contains("held")) events.Add("held"); };
		button.ButtonUpEvent += b => events.Add("up");
		button.ButtonToggleEvent += b => events.Add("toggle");
		EngineHost.RunFrame();

		Input.mousePosition = ScreenPoint(0f, 0f);
		Input.PressMouseButton(0);
		// Pressing at the origin hits the default box collider. While the button is held it is
		// already selected, coloured and scaled past 1.1, and 30 frames after the release the
		// scale has eased back under 1.02.
		EngineHost.RunFrames(10);
		Assert.True(button.isSelected);
		Assert.Equal(selectedColor, button.GetComponent<MeshRenderer>().material.color);
		Assert.True(button.transform.localScale.x > 1.1f);
		Input.ReleaseMouseButton(0);
		EngineHost.RunFrames(30);
		Assert.Equal(new[] { "down", "toggle", "held", "up" }, events);
		Assert.True(button.transform.localScale.x < 1.02f);

		// A press made elsewhere neither toggles the button nor fires any event, so the count
		// stays at 4.
		PressAndReleaseElsewhere(3f, 0f, 0f, 0f);
		Assert.True(button.isSelected);
		Assert.Equal(4, events.Count);
	}

	[Fact]
	public void AToggleButtonsColourModifierLeftUnassignedUsesTheButtonAndRendererOnItsObject()
	{
		var selectedColor = new Color(0f, 1f, 0f, 1f);
		var button = Build("Toggle", go =>
		{
			go.Add<BoxCollider>();
			go.Add<MeshRenderer>();
			go.Add<ColliderToggleButton>();
			// No toggleButton or targetRenderer is set, so the modifier must find both on its own
			// object.
			go.Add<ToggleButtonColorModifier>(m => m.selectedColor = selectedColor);
		}).GetComponent<ColliderToggleButton>();
		EngineHost.RunFrame();

		Tap(0f, 0f);
		Assert.True(button.isSelected);
		Assert.Equal(selectedColor, button.GetComponent<MeshRenderer>().material.color);
	}

	[Fact]
	public void ALineRendererRebuildsItsMeshForFewerPointsAndDrawsNothingForOne()
	{
		var errors = new List<string>();
		Action<LogType, string> log = (type, text) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
		Debug.LogMessageReceived += log;
		try
		{
			var line = Build("Line", go => { go.Add<MeshFilter>(); go.Add<MeshRenderer>(); go.Add<CustomLineRenderer>(); }).GetComponent<CustomLineRenderer>();
			var mesh = line.GetComponent<MeshFilter>().sharedMesh;
			// Growing to 5 points and then shrinking to 3 must rebuild the mesh at two vertices a
			// point, giving 6.
			line.SetVertexCount(5);
			line.SetVertexCount(3);
			Assert.Equal(6, mesh.vertices.Length);

			// A single point makes no segment, and the frame after it must log no error or
			// exception.
			line.SetVertexCount(1);
			EngineHost.RunFrame();
			Assert.Empty(errors);
		}
		finally { Debug.LogMessageReceived -= log; }
	}

	[Fact]
	public void AnObjectStretchedAcrossTheScreenFitsBetweenItsMarginsAtItsScalePerMeter()
	{
		var placed = Build("Banner", go => go.Add<ObjectPlacementController>(p =>
		{
			p.renderCamera = Camera.main;
			p.horizontalAlignment = ObjectPlacementController.HorizontalAlignment.Stretch;
			p.margin = new ObjectPlacementController.Margin(1f, 0f, 1f, 0f);
			p.scalePerMeter = 2f;
		}));
		// The visible width at depth 0 is taken from the screen's corner points in world space.
		float width = ObjectPlacementController.GetScreenTopRightWorldPoint(0f, Camera.main).x - ObjectPlacementController.GetScreenBottomLeftWorldPoint(0f, Camera.main).x;

		// Two units a meter across the screen less its two 1 m margins.
		Assert.Equal((width - 2f) * 2f, placed.transform.localScale.x, 3);
	}
}
