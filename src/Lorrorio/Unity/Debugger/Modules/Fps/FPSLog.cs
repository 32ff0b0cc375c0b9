using UnityEngine;
using System.IO;
using Lorrorio.Unity.Debugger;
using UnityEngine.SceneManagement;

namespace Lorrorio.Unity.Debugger.Modules.Fps
{
	/// <summary>
	/// Stores the FPS sampled by the <see cref="FPS" /> debug module in a text file, so
	/// developers can open this file later on and analize the framerate curve.
	/// </summary>
	[ModuleDependency("FPS")]
	public class FPSLog : Module
	{
		/// <summary>
		/// The FPS module.
		/// </summary>
		[InjectModule]
		private FPS _fps;

		/// <summary>
		/// The stream writer used to log the file.
		/// </summary>
		private StreamWriter _writer;

		/// <summary>
		/// The number of samples passed since the start.
		/// Because a sample is caught every half second, this counter can be used to calculate the
		/// time since the start of the logging.
		/// </summary>
		private int _count;

		/// <summary>
		/// Name of the loaded level.
		/// </summary>
		private string _loadedLevel;

		/// <summary>
		/// Called when the module loads.
		/// It sants up the FPS log to store all the framerates sampled.
		/// </summary>
		public override void OnLoad()
		{
			// The handler is subscribed before the writer exists. OnSample therefore checks for
			// null, and any sample that arrives early only advances the counter.
			_fps.Sample += OnSample;

			// Only one earlier log is kept: any existing log overwrites the ".old" copy and is
			// then deleted before a fresh file is opened.
			string logPath = GetLogPath();
			string oldPath = logPath + ".old";
			if (File.Exists(logPath))
			{
				File.Copy(logPath, oldPath, true);
				File.Delete(logPath);
			}

			_writer = new StreamWriter(logPath);
			_writer.WriteLine(string.Format("Time\tFlags\tDevice: {0}", GetDeviceInfo()));
			// The rate written here is fixed text. It does not come from the FPS module, so it
			// must be updated by hand if the sampling interval changes.
			_writer.WriteLine(string.Format("\t\tSample rate: {0}s", 0.5f)); // hardcoded
		}

		/// <summary>
		/// Called when the module must unload.
		/// It disposes of the FPS log, and stops the sampling on the FPS module.
		/// </summary>
		public override void OnUnload()
		{
			_fps.Sample -= OnSample;

			if (null != _writer)
			{
				// After Close the writer reference is kept, so a later Flag or flush call would
				// reach a closed writer.
				_writer.Close();
				_writer.Dispose();
			}
		}

		/// <summary>
		/// Called when the application is paused or resumed.
		/// This is to flush all the changes made while the app is usually closed or sent to background.
		/// This way, when the user decides to open it again, or if the app crashes on the pause event, the
		/// debugger will still hold most of the log.
		/// </summary>
		/// <param name="paused">If set to <c>true</c> it's been paused. Otherwise, the app was resumed.</param>
		public override void OnApplicationPause(bool paused)
		{
			if (paused && null != _writer)
				_writer.Flush();
		}

		/// <summary>
		/// Called when a new level is loaded.
		/// If loaded, write the name of the loaded level to the log.
		/// </summary>
		public override void OnLoadedLevel()
		{
			if (null != _writer)
				_writer.WriteLine(string.Format("Load: {0}", SceneManager.GetActiveScene().name));
		}

		/// <summary>
		/// On sample collected from the FPS debugger module, this also collects it and writes it into the log.
		/// </summary>
		/// <param name="fps">The last framerate collected.</param>
		private void OnSample(float fps)
		{
			// The counter goes up even when there is no writer, so the time column keeps counting
			// samples rather than written lines.
			_count++;
			if (null != _writer)
				_writer.WriteLine(string.Format("{0}\t{1}", _count, fps.ToString("0.00")));
		}

		/// <summary>
		/// Appends a custom flag to the log.
		/// With this method the developer can track what was happening when the FPS was collected.
		/// For example, it can know if a wave just started or ended.
		/// </summary>
		/// <param name="flag">The flag message.</param>
		public void Flag(string flag)
		{
			if (null != _writer)
				_writer.WriteLine(string.Format("Flag: {0}", flag));
		}

		/// <summary>
		/// Flush the log early and show a message to the user.
		/// </summary>
		[CLICommand("fpslog.flush", "Force the log to be written to disk")]
		private string CommandFlush(string[] argv)
		{
			if (null != _writer)
				_writer.Flush();

			return "Saving FPS log file.";
		}

		/// <summary>
		/// Gets the device info to write it in the log header.
		/// </summary>
		private string GetDeviceInfo()
		{
			return SystemInfo.deviceModel;
		}

		/// <summary>
		/// Gets the log path for this device.
		/// </summary>
		private string GetLogPath()
		{
			// Spaces in the device model are swapped for underscores to keep them out of the file
			// name. Example: "Pixel 7" becomes "Pixel_7_FPSLog.txt".
			return Application.persistentDataPath + string.Format("/{0}_FPSLog.txt", GetDeviceInfo().Replace(' ', '_'));
		}
	}
}
