/*
 * Registers a debug console command, also reachable from two preset buttons, that switches the
 * mana style. It does so by rewriting the mutable Constants flags kAutoCast and kUseManaPool and
 * by showing or hiding every ManaController found at that moment.
 */
using Lorrorio.Unity.Debugger;
using PRIDEREN.Controller;
using UnityEngine;

namespace PRIDEREN
{
	public static class ConstantsCommands
	{
        [CommandButton("Gameplay/ManaStyle [Pool]", "manastyle style=pool")]
        [CommandButton("Gameplay/ManaStyle [Fill]", "manastyle style=fill")]
        [CLICommand( "manastyle", "Set the mana style for the game [pool, fill]")]
        public static string SetManaModeCommand(string[] argv)
        {
            ArgumentParser argumentParser = new ArgumentParser();
            argumentParser.AddArgument("style");

            argumentParser.ParseArgs(argv);

            string style = string.Empty;

            // A missing style argument returns an empty string and leaves all flags and
            // controllers as they were.
            if (!argumentParser.TryGetVal("style", out style))
            {
                return string.Empty;
            }

            switch(style)
            {
                case "pool":
                    Constants.kAutoCast = false;
                    Constants.kUseManaPool = true;

                    //show all manacontrollers
                    ManaController[] manaControllersToShow = GameObject.FindObjectsOfType<ManaController>();
                    // FindObjectsOfType returns only loaded, active objects, so controllers
                    // created or enabled after this command keep their own visibility.
                    for (int i = 0; i < manaControllersToShow.Length; ++i)
                    {
                        manaControllersToShow[i].SetVisible(true);
                    }

                    break;
                case "fill":
                    Constants.kAutoCast = true;
                    Constants.kUseManaPool = false;

                    //hide all manacontrollers
                    ManaController[] manaControllersToHide = GameObject.FindObjectsOfType<ManaController>();
                    for (int i = 0; i < manaControllersToHide.Length; ++i)
                    {
                        manaControllersToHide[i].SetVisible(false);
                    }
                    break;
                // Any other value, including case variants such as 'Pool', also returns an empty
                // string without changing anything.
                default:
                    return string.Empty;
            }

            return string.Format("Style set to '{0}'.", style);
        }
    }
}
