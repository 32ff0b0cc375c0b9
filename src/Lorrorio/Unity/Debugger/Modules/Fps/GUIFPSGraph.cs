using UnityEngine;

namespace Lorrorio.Unity.Debugger.Modules.Fps
{
	/// <summary>
	/// Uses the FPS debugger module to show a GUI graphic of the current FPS.
	/// </summary>
	public class GUIFPSGraph : MonoBehaviour
	{
		/// <summary>
		/// The amount of samples needed to construct the graphic.
		/// Needed only for the instantiosation and resizing of the <see cref="_samples" /> array.
		/// </summary>
		private const int kSampleBufferSize = 60;

		/// <summary>
		/// The skin used to paint this control.
		/// If there's no specified skin, it loads "Resources/Skin_Console".
		/// </summary>
		[SerializeField]
		private GUISkin _skin = null;

		/// <summary>
		/// The FPS debugger module injected by the ModuleManager.
		/// </summary>
		private FPS _fps;

		/// <summary>
		/// The texture used to draw the color bars for the different samples.
		/// </summary>
		private Texture2D _texture;

		/// <summary>
		/// The maximum frame for the displayed sample.
		/// This is the vertical scale, it defines which 100% vertically relates to.
		/// </summary>
		private float _maxFrame;

		/// <summary>
		/// The array of FPS samples used to construct the graph.
		/// Each element in this array is a single bar of the graphic.
		/// </summary>
		private float[] _samples = new float[kSampleBufferSize];

		/// <summary>
		/// On start, it can assign the default GUI skin if none is provided.
		/// </summary>
		private void Start()
		{
			if (null == _skin)
				_skin = Resources.Load<GUISkin>("Skin_Console");
		}

		/// <summary>
		/// On enabled, it injects the FPS debugger module and register with it to the sampling event.
		/// </summary>
		private void OnEnable()
		{
			_fps = ModuleManager.GetModule<FPS>();
			_texture = new Texture2D(2, 2);
			// The buffer is recreated so that a re-enabled graph starts empty instead of showing
			// samples from before it was disabled.
			_samples = new float[kSampleBufferSize];

			if (_fps != null)
				_fps.Sample += OnSample;
		}

		/// <summary>
		/// On disabled, it unregister with the FPS debugger module.
		/// If the module is removed while disabled, but not unregistering can trigger errors.
		/// </summary>
		private void OnDisable()
		{
			if (_fps != null)
				_fps.Sample -= OnSample;
		}

		/// <summary>
		/// On GUI, it will render a graph with the latest FPS sampled from the debug module.
		/// </summary>
		private void OnGUI()
		{
			// If all is loaded and ready, otherwise ignore.
			if (_fps == null || !_fps.Loaded)
				return;

			if (_skin)
				GUI.skin = _skin;

			// Lines base rect.
			Rect linesRect = new Rect(0, 10, 400, 100);

			// Draw the lines.
			Rect lineRect = new Rect();
			// Each gridline stands for 15 FPS up to the highest sample; with a peak of 60 that
			// gives lines at 0, 15, 30, 45 and 60. Before any sample arrives the peak is 0, so the
			// loop draws only the 0 line.
			for (int i = 0, k = Mathf.FloorToInt(_maxFrame); i <= k; i += 15) {
				// The bottom of the graph area sits 100 pixels below its top, so v maps 0..peak
				// onto 0..100 pixels. For example, 30 FPS against a peak of 60 is 50 pixels.
				float v = 100f * (i / _maxFrame);
				lineRect.Set(linesRect.x, linesRect.yMax - v, 400f, 1f);
				GUI.DrawTexture(lineRect, _texture);
				// The label is moved up by half the font size so that its text centres on the
				// gridline instead of hanging below it.
				lineRect.Set(linesRect.xMax, linesRect.yMax - v - GUI.skin.font.fontSize * 0.5f, 200, GUI.skin.font.fontSize); // compensating the size of the label.
				GUI.Label(lineRect, string.Format(" {0} FPS", i));
			}

			// Draw the bars.
			Rect barsRect = new Rect();
			for (int i = 0, k = kSampleBufferSize; i < k; i++) {
				// Slots that have not been filled yet still hold 0 and are skipped. This also
				// keeps the bar height from dividing by a zero peak.
				if (_samples[i] <= 0) continue;

				Color barColor;
				if (_samples[i] < 10f)		barColor = Color.red;
				else if (_samples[i] < 20f)	barColor = Color.Lerp(Color.red, Color.yellow, (_samples[i] - 10f) / 10f);
				else						barColor = Color.green;
				barColor.a = 0.5f;
				GUI.color = barColor;

				float height = 100f * (_samples[i] / _maxFrame);
				// 400 pixels divided by 60 slots is about 6.67 pixels per bar, so the bars fill
				// the width of the gridlines. Slot 0, the newest sample, is drawn at the left
				// edge.
				barsRect.Set(linesRect.xMin + i * 6.6666665f, linesRect.yMax - height, 6.6666665f, height);
				GUI.DrawTexture(barsRect, _texture);
			}
			// GUI.color is global IMGUI state, so it is reset here or later GUI calls would pick
			// up the last bar's colour.
			GUI.color = Color.white;
		}

		/// <summary>
		/// On sample, it collects the latest sample and stores it in the sample buffer.
		/// </summary>
		/// <param name="fps">The latest FPS calculations.</param>
		private void OnSample(float fps)
		{
			// The samples shift right by one and the oldest one falls off the end. This costs O(n)
			// per sample, which is cheap for 60 slots.
			for(int i = _samples.Length - 1; i > 0; i--)
				_samples[i] = _samples[i - 1];

			_samples[0] = fps;
			// The vertical scale follows the highest value still in the buffer, so the graph
			// rescales once a spike scrolls out.
			_maxFrame = Mathf.Max(_samples);
		}

		/// <summary>
		/// Command to show or hide this runtime inspector.
		/// </summary>
		[CLICommand("fps.graph", "Enables/Disables the fps graph. [show/hide]")]
		private static string CommandGUI(string[] argv)
		{
			return DebuggerSharedGUI.CommandShowHide<GUIFPSGraph>(argv);
		}
	}
}
