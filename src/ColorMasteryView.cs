/*
 * Forwards values for five colors, red, blue, green, black and white, each to its own gauge
 * component assigned in the Inspector. Each color has three setters: a slider ratio, a tier image
 * index and a ratio text. A setter touches only its own color's gauge, and the class keeps no
 * state beyond these five references.
 */
using UnityEngine;

public class ColorMasteryView : MonoBehaviour
{

	/// <summary>
	/// None of the setters checks its gauge for null, so all five gauges need an Inspector
	/// assignment before any setter runs.
	/// </summary>
	[SerializeField]
	private ColorMasteryJaugeView _redJauge;
	[SerializeField]
	private ColorMasteryJaugeView _blueJauge;
	[SerializeField]
	private ColorMasteryJaugeView _greenJauge;
	[SerializeField]
	private ColorMasteryJaugeView _blackJauge;
	[SerializeField]
	private ColorMasteryJaugeView _whiteJauge;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// The ratio is passed through as given, with no clamping in this class.
	/// </summary>
	public void SetRedRatio(float value)
	{
		_redJauge.SetSliderValue(value);
	}

	public void SetBlueRatio(float value)
	{
		_blueJauge.SetSliderValue(value);
	}

	public void SetGreenRatio(float value)
	{
		_greenJauge.SetSliderValue(value);
	}

	public void SetBlackRatio(float value)
	{
		_blackJauge.SetSliderValue(value);
	}

	public void SetWhiteRatio(float value)
	{
		_whiteJauge.SetSliderValue(value);
	}

	/// <summary>
	/// The tier index is passed through unchecked; any range rule belongs to the gauge.
	/// </summary>
	public void SetRedTierImage(int tierIndex)
	{
		_redJauge.SetTierImage(tierIndex);
	}

	public void SetBlueTierImage(int tierIndex)
	{
		_blueJauge.SetTierImage(tierIndex);
	}

	public void SetGreenTierImage(int tierIndex)
	{
		_greenJauge.SetTierImage(tierIndex);
	}

	public void SetBlackTierImage(int tierIndex)
	{
		_blackJauge.SetTierImage(tierIndex);
	}

	public void SetWhiteTierImage(int tierIndex)
	{
		_whiteJauge.SetTierImage(tierIndex);
	}

	public void SetRedRatioText(string ratioText)
	{
		_redJauge.SetRatioText(ratioText);
	}

	public void SetBlueRatioText(string ratioText)
	{
		_blueJauge.SetRatioText(ratioText);
	}

	public void SetGreenRatioText(string ratioText)
	{
		_greenJauge.SetRatioText(ratioText);
	}

	public void SetBlackRatioText(string ratioText)
	{
		_blackJauge.SetRatioText(ratioText);
	}

	public void SetWhiteRatioText(string ratioText)
	{
		_whiteJauge.SetRatioText(ratioText);
	}
}
