/*
 * Shows a minutes:seconds.centiseconds countdown that ticks down by game time only while the view
 * is ready and started, stops at zero, and turns the background to the urgent color at or below
 * urgentTime seconds. Every write to countdown redraws the text and color through UpdateTimer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountdownTimer : ViewController
{
	public Image background;
	public Text textTimer;
	public float urgentTime = 10;
	public Color backgroundColorNormal = Color.white;
	public Color backgroundColorUrgent = Color.white;

	public bool started;

	[SerializeField]
	private float _countdown;
	public float countdown
	{
		get { return _countdown; }
		set
		{
			_countdown = value;
			UpdateTimer();
		}
	}

	void Update()
	{
		// Only count down while the view is shown
		if (viewState != ViewState.Ready)
			return;

		if (!started) return;

		countdown -= GameTime.deltaTime;

		// Don't allow to go to minus
		if (countdown < 0)
		{
			countdown = 0;
		}
	}

	public void StartCountdown()
	{
		started = true;
	}

	public void PauseCountdown()
	{
		started = false;
	}

	public void UpdateTimer()
	{
		TimeSpan ts = TimeSpan.FromSeconds(countdown);
		// Centiseconds are milliseconds divided by 10, so 75.456 seconds shows as 01:15.45.
		string timeString = string.Format("{0:00}:{1:00}.{2:00}", ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
		textTimer.text = timeString;

		bool isUrgent = ts.TotalSeconds <= urgentTime;
		background.color = isUrgent ? backgroundColorUrgent : backgroundColorNormal;
	}

	public void Show(float duration)
	{
		countdown = duration;
		started = true;
		Show();
	}

	protected override void DeactivateView()
	{
		base.DeactivateView();
		started = false;
	}
}
