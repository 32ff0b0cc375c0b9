/*
 * Draw must run inside OnGUI, because it reads Event.current. It handles a key press first, then
 * draws the named text field and returns its text. The history position and the autocomplete and
 * snap flags belong to the caller and are passed by ref.
 */
using System.Linq;
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// Draws the console's input line: Return runs it, Up and Down walk the history, Tab completes
    /// a command name.
    /// </summary>
    public static class CommandLineDrawer
    {
        private const string _kControlName = "CommandLine";

        public static string Draw(ICommandLine commandLine, string input, ref int historyIndex, ref bool autocomplete, ref bool snapToEndOfInput)
        {
            var current = Event.current;
            if (current.type == EventType.KeyDown)
            {
                var history = commandLine.History;
                switch (current.keyCode)
                {
                    case KeyCode.Return:
                        commandLine.Execute(input);
                        // Count is one past the last entry, which is the position of a fresh,
                        // empty line.
                        historyIndex = history.Count;
                        autocomplete = false;
                        // Use consumes the key so that the text field does not also act on it.
                        current.Use();
                        return string.Empty;
                    case KeyCode.UpArrow:
                        if (history.Count > 0)
                        {
                            // With 3 entries and the index at 3, Up gives 2, then 1, then 0, and
                            // then stays at 0.
                            historyIndex = Mathf.Clamp(historyIndex - 1, 0, history.Count - 1);
                            input = history[historyIndex];
                            snapToEndOfInput = true;
                        }
                        current.Use();
                        break;
                    case KeyCode.DownArrow:
                        if (history.Count > 0)
                        {
                            // Down may reach Count, which clears the line: index 2 of 3 entries
                            // goes to 3 and the text becomes empty.
                            historyIndex = Mathf.Clamp(historyIndex + 1, 0, history.Count);
                            input = historyIndex < history.Count ? history[historyIndex] : string.Empty;
                            snapToEndOfInput = true;
                        }
                        current.Use();
                        break;
                    case KeyCode.Tab:
                        var prefix = input;
                        // Picks the alphabetically first command that starts with the input; an
                        // empty input matches every command.
                        var match = commandLine.Commands.Where(c => c.StartsWith(prefix)).OrderBy(c => c).FirstOrDefault();
                        if (match != null)
                        {
                            input = match;
                            autocomplete = true;
                            // Draw only ever sets snapToEndOfInput to true; resetting it is left
                            // to the caller.
                            snapToEndOfInput = true;
                        }
                        current.Use();
                        break;
                }
            }
            // Naming the field lets Focus target it.
            GUI.SetNextControlName(_kControlName);
            return GUILayout.TextField(input);
        }

        public static void Focus()
        {
            GUI.FocusControl(_kControlName);
        }
    }
}
