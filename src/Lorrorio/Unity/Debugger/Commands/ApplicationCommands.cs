/*
 * Exposes scene loading, scene reloading and frame-rate control as console commands, each taking
 * argv with the command name at index 0 and returning a message for the console. The attributes
 * bind each method to its command name and, for some, to buttons that issue a preset command line.
 */
using System;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lorrorio.Unity.Debugger.Commands
{
	public static class ApplicationCommands
	{
		[CLICommand("Application.LoadLevel", "Load a specified scene.")]
		private static string LoadScene(string[] argv)
		{
			// Only argv[1] is used as the scene name; extra tokens are ignored.
			if (argv.Length <= 1)
			{
				return "A scene to load is needed";
			}

			var sceneName = argv[1];
			try
			{
				SceneManager.LoadScene(sceneName);
				return string.Format("Loaded scene {0}", sceneName);
			}
			catch (Exception e)
			{
				// Exceptions surface as their message instead of propagating to the caller.
				return e.Message;
			}
		}


		[CLICommand("Application.reloadscene", "Reloads the current scene.")]
		[CommandButton("Application/Reload Scene", "application.reloadscene")]
		private static string ReloadScene(string[] argv)
		{
			var curSceneName = SceneManager.GetActiveScene().name;
			SceneManager.LoadScene(curSceneName);
			return string.Format("Reloaded scene {0}", curSceneName);
		}

		[CLICommand("Application.targetframerate", "Sets the application framerate to the specified value.")]
		[CommandButton("Application/Framerate/Set to 30", "Application.targetframerate 30")]
		[CommandButton("Application/Framerate/Set to 60", "Application.targetframerate 60")]
		[CommandButton("Application/Framerate/Unlock", "Application.targetframerate")]
		private static string SetTargetFramerate(string[] argv)
		{
			if (argv.Length <= 1)
			{
				// The Unlock button sends no value, so it takes this path.
				Application.targetFrameRate = 0;
				return "Set target framerate to 0.";
			}
			else
			{
				var argParser = new ArgumentParser();
				argParser.ParseArgs(argv);

				// The result of ParseArgs is ignored; a non-integer value such as abc converts to
				// 0, so the frame rate is set to 0 and reported as 0.
				return string.Format("Set target framerate to {0}.", Application.targetFrameRate = argParser.GetValAt<int>(1));
			}
		}
	}
}
