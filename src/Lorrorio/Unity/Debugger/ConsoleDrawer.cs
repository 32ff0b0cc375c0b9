namespace Lorrorio.Unity.Debugger
{
    using UnityEngine;

    /// <summary>
    /// Draws only the rows that fall in the visible window and stands in blank space for the rest,
    /// so the scroll view keeps its full length.
    /// </summary>
    public static class ConsoleDrawer
    {
        private const float _kPadding = 15f;

        private static readonly GUILayoutOption[] _emptyOptions = new GUILayoutOption[0];

        public static void Draw(IConsole console, GUIStyle style, Vector2 scrollPos, Rect windowRect, out float height)
        {
            // Get the shared line height
            var lineHeight = style.CalcHeight(new GUIContent(string.Empty), 100f);

            var current = Event.current;

            // Ctrl+L clears the console while it is being drawn.
            if (current.control && current.keyCode == KeyCode.L)
            {
                console.Clear();
            }

            var events = console.Events;
            var types = console.EventTypeFilter;

            height = 0f;
            float space = 0f;
            int shown = 0;

            for (int i = 0; i < events.Count; i++)
            {
                var consoleEvent = events[i];
                // Filtered-out events are skipped without adding space. Culling uses the
                // index among shown events only.
                if ((consoleEvent.Type & types) == 0)
                {
                    continue;
                }

                var row = shown++;

                GUI.color = consoleEvent.Type.GetColor();

                // Obtain bounds
                var bounds = new Vector2(scrollPos.y - _kPadding, scrollPos.y + windowRect.height + _kPadding);

                // Cull and dispose anything not within the view
                if ((lineHeight * row < bounds.x) || (lineHeight * (row + 1) > bounds.y))
                {
                    consoleEvent.ShowStackTrace = false;
                    space += lineHeight;
                    continue;
                }

                if (consoleEvent.Type.CanShowStackTrace())
                {
                    // Pending culled space is flushed before the first drawn row so the drawn rows
                    // land at the right offset.
                    if (space > 0)
                    {
                        GUILayout.Space(space);
                        height += space;
                        space = 0f;
                    }

                    var containerPosition = new Rect();

                    // Because we have a button we need to obtain the container bounds like this
                    if (consoleEvent.ShowStackTrace)
                    {
                        // Draw the error / exception / assert with their stack trace
                        GUILayout.Label(string.Format("{0} {1}", consoleEvent.Type.GetPrefix(), consoleEvent.Message), style, _emptyOptions);

                        containerPosition = GUILayoutUtility.GetLastRect();

                        GUILayout.BeginHorizontal(_emptyOptions);
                        GUILayout.Space(20f);
                        GUILayout.Label(consoleEvent.StackTrace, style, _emptyOptions);
                        containerPosition.yMax = GUILayoutUtility.GetLastRect().yMax;
                        GUILayout.EndHorizontal();
                    }
                    else
                    {
                        // Draw just the one line of the error / exception / assert
                        GUILayout.Label(string.Format("{0} {1}", consoleEvent.Type.GetPrefix(), consoleEvent.MessageShort), style, _emptyOptions);
                        containerPosition = GUILayoutUtility.GetLastRect();
                    }

                    // The click area spans the full screen width so a click anywhere on the row
                    // toggles the trace.
                    containerPosition.xMin = 0f;
                    containerPosition.xMax = Screen.width;

                    // Increment our height
                    height += containerPosition.height;

                    // If we have a button then we are able to click
                    if (!string.IsNullOrEmpty(consoleEvent.StackTrace) && GUI.Button(containerPosition, GUIContent.none, GUIStyle.none))
                    {
                        consoleEvent.ShowStackTrace = !consoleEvent.ShowStackTrace;
                    }
                }

                // Normal single line item
                else
                {
                    if (space > 0)
                    {
                        GUILayout.Space(space);
                        height += space;
                        space = 0f;
                    }

                    GUILayout.Label(string.Format("{0} {1}", consoleEvent.Type.GetPrefix(), consoleEvent.MessageShort), style, _emptyOptions);
                    height += lineHeight;
                }
            }

            // Trailing space for rows culled below the view.
            if (space > 0)
            {
                GUILayout.Space(space);
                height += space;
            }

            // Substract the height of the window
            height = Mathf.Max(0f, height - windowRect.height);
            GUI.color = Color.white;
        }
    }
}
