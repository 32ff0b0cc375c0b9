/*
 * Collects drawing requests into two lists through static methods and replays them when GLRenderer
 * raises its events: shape objects on draw, as immediate-mode GL primitives, and text labels on
 * gui, through IMGUI. The static constructor subscribes to all three events the first time the
 * class is touched. clearBuffers empties both lists, so callers must queue their requests again
 * after each clear. Each queued object captures its parameters at call time and implements
 * IDrawable. Circles, arcs and the umbrella share one recipe: place points on a unit ring in the
 * XZ plane, rotate it so up maps to the given normal, then scale by the radius and offset by the
 * centre.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Torvavo.Drawing
{
    public static class Drawing
    {
        /// <summary>
        /// Shape requests, replayed in the order they were queued each time GLRenderer raises draw.
        /// </summary>
        static List<IDrawable> _renderQueue = new List<IDrawable>();
        /// <summary>
        /// Label requests are kept apart from shapes because they use GUI calls instead of GL and
        /// are replayed only on the gui event.
        /// </summary>
        static List<IDrawable> _guiQueue = new List<IDrawable>();

        /// <summary>
        /// Runs once, before any Drawing member is first used, so the first queued request is what
        /// attaches these handlers.
        /// </summary>
        static Drawing()
        {
            // Handle callbacks from the GLRenderer
            GLRenderer.draw += OnDraw;
            GLRenderer.gui += OnGUI;
            GLRenderer.clearBuffers += OnClearBuffers;
        }

        #region Public vector drawing methods
        /// <summary>
        /// b is the second endpoint in world space, not an offset from a.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b, Color color)
        {
            _renderQueue.Add(new Line(a, b, color));
        }

        public static void DrawCircle(Vector3 position, Vector3 normal, float radius, bool filled, Color color)
        {
            if (filled)
            {
                _renderQueue.Add(new FilledCircle(position, normal, radius, color));
            }
            else
            {
                _renderQueue.Add(new WireCircle(position, normal, radius, color));
            }
        }

        /// <summary>
        /// The direction of from within the plane of normal fixes where the arc starts. angle is
        /// the sweep in degrees, and a negative value sweeps the other way.
        /// </summary>
        public static void DrawArc(Vector3 position, Vector3 normal, Vector3 from, float angle, float radius, bool filled, Color color)
        {
            if (filled)
            {
                _renderQueue.Add(new FilledArc(position, normal, from, angle, radius, color));
            }
            else
            {
                _renderQueue.Add(new WireArc(position, normal, from, angle, radius, color));
            }
        }

        /// <summary>
        /// Queues three outline circles through the centre, lying in the planes perpendicular to
        /// the x, y and z axes.
        /// </summary>
        public static void DrawSphere(Vector3 position, float radius, bool filled, Color color)
        {
            _renderQueue.Add(new WireSphere(position, radius, color));
        }

        /// <summary>
        /// The umbrella's colours are fixed red and white, so none is passed in.
        /// </summary>
        public static void DrawUmbrella(Vector3 position, Vector3 normal, float radius)
        {
            _renderQueue.Add(new Umbrella(position, normal, radius));
        }

        public static void DrawLabel(Vector3 position, string text, Color color)
        {
            _guiQueue.Add(new Label(position, text, color));
        }
        #endregion

        #region GL commands
        /// <summary>
        /// Each shape opens and closes its own GL primitive block, so shapes with different
        /// primitive types can share one event.
        /// </summary>
        static void OnDraw()
        {
            for (int i = 0; i < _renderQueue.Count; i++)
            {
                _renderQueue[i].Draw();
            }
        }

        static void OnGUI()
        {
            for (int i = 0; i < _guiQueue.Count; i++)
            {
                _guiQueue[i].Draw();
            }
        }

        /// <summary>
        /// After this, only requests queued before the next draw or gui event are rendered then.
        /// </summary>
        static void OnClearBuffers()
        {
            _renderQueue.Clear();
            _guiQueue.Clear();
        }
        #endregion

        class Line : IDrawable
        {
            protected Vector3 _a;
            protected Vector3 _b;
            protected Color _color;
            public Line(Vector3 a, Vector3 b, Color color)
            {
                _a = a;
                _b = b;
                _color = color;
            }

            /// <summary>
            /// One GL.LINES segment. The colour is set before the vertices so both ends take it.
            /// </summary>
            public void Draw()
            {
                GL.Begin(GL.LINES);
                GL.Color(_color);
                GL.Vertex3(_a.x, _a.y, _a.z);
                GL.Vertex3(_b.x, _b.y, _b.z);
                GL.End();
            }
        }

        abstract class CircleBase : IDrawable
        {
            /// <summary>
            /// Number of segments around the ring. The loops visit one extra point to close it.
            /// </summary>
            protected const int kPoints = 50;

            protected Vector3 _position;
            protected Vector3 _normal;
            protected float _radius;
            protected Color _color;

            public CircleBase(Vector3 position, Vector3 normal, float radius, Color color)
            {
                _position = position;
                _normal = normal;
                _radius = radius;
                _color = color;
            }

            public abstract void Draw();
        }

        class WireCircle : CircleBase
        {
            public WireCircle(Vector3 position, Vector3 normal, float radius, Color color) : base(position, normal, radius, color) { }

            public override void Draw()
            {
                GL.Begin(GL.LINES);
                GL.Color(_color);

                // 7.2 degrees between neighbouring ring points.
                const float kAngle = 360f / (float)kPoints;

                Vector3 last = _position;
                float angle = 0f;

                // 51 passes place points at 0, 7.2, ..., 360 degrees, and the last one repeats the
                // first to close the ring. Each pass after the first adds the segment from the
                // previous point, giving 50 segments.
                for (int i = 0; i < kPoints + 1; i++)
                {
                    // Unit circle in the XZ plane, whose normal is up.
                    var vertex = new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), 0f, Mathf.Sin(Mathf.Deg2Rad * angle));
                    // Rotating up onto _normal carries the ring into the plane perpendicular to
                    // the normal; scaling then sets the radius.
                    vertex = Quaternion.FromToRotation(Vector3.up, _normal) * vertex * _radius;
                    vertex = vertex + _position;

                    if (i > 0)
                    {
                        GL.Vertex3(last.x, last.y, last.z);
                        GL.Vertex3(vertex.x, vertex.y, vertex.z);
                    }

                    last = vertex;
                    angle = angle + kAngle;
                }

                GL.End();
            }
        }

        class FilledCircle : CircleBase
        {
            public FilledCircle(Vector3 position, Vector3 normal, float radius, Color color) : base(position, normal, radius, color) { }

            public override void Draw()
            {
                // Vertices alternate rim point and centre, so in the strip each real wedge (rim,
                // centre, next rim) is followed by a zero-area triangle with the centre twice. 51
                // rim points give 102 vertices, 50 wedges and 50 empty triangles.
                GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(_color);

                float angle = 360f / (float)kPoints;
                float current = 0f;

                for (int i = 0; i < kPoints + 1; i++)
                {
                    var vertex = new Vector3(Mathf.Cos(Mathf.Deg2Rad * current), 0f, Mathf.Sin(Mathf.Deg2Rad * current));
                    vertex = Quaternion.FromToRotation(Vector3.up, _normal) * vertex * _radius;
                    vertex = vertex + _position;

                    GL.Vertex3(vertex.x, vertex.y, vertex.z);
                    if (i <= kPoints)
                    {
                        GL.Vertex3(_position.x, _position.y, _position.z);
                    }

                    current = current + angle;
                }

                GL.End();
            }
        }

        abstract class ArcBase : IDrawable
        {
            protected const int kPoints = 50;

            protected Vector3 _position;
            protected Vector3 _normal;
            protected Vector3 _from;
            protected float _angle;
            protected float _radius;
            protected Color _color;

            public ArcBase(Vector3 position, Vector3 normal, Vector3 from, float angle, float radius, Color color)
            {
                _position = position;
                _normal = normal;
                _from = from;
                _angle = angle;
                _radius = radius;
                _color = color;
            }

            public abstract void Draw();
        }

        class WireArc : ArcBase
        {
            public WireArc(Vector3 position, Vector3 normal, Vector3 from, float angle, float radius, Color color) : base(position, normal, from, angle, radius, color) { }

            public override void Draw()
            {
                GL.Begin(GL.LINES);
                GL.Color(_color);

                // Sweep per segment: the example's 45 degrees gives 0.9 degrees over 50 segments.
                float arcAngle = _angle / kPoints;

                Vector3 last = _position;
                // The signed angle about _normal keeps the side of the projected right that _from
                // lies on. It is negated because the ring's angle grows opposite to Unity's
                // rotation sense about the normal. The sweep always runs toward increasing angle
                // from there.
                float angle = -Vector3.SignedAngle(Vector3.ProjectOnPlane(Vector3.right, _normal), Vector3.ProjectOnPlane(_from, _normal), _normal);

                // With normal up and from right, both projections match and the start angle is 0,
                // so the first point sits one radius along x. After 50 steps of 0.9 degrees it
                // reaches 45 degrees, at (0.707, 0, 0.707) times the radius from the centre.
                for (int i = 0; i < kPoints + 1; i++)
                {
                    var vertex = new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), 0f, Mathf.Sin(Mathf.Deg2Rad * angle));
                    vertex = Quaternion.FromToRotation(Vector3.up, _normal) * vertex * _radius;
                    vertex = vertex + _position;

                    if (i > 0)
                    {
                        GL.Vertex3(last.x, last.y, last.z);
                        GL.Vertex3(vertex.x, vertex.y, vertex.z);
                    }

                    last = vertex;
                    angle = angle + arcAngle;
                }

                GL.End();
            }
        }

        class FilledArc : ArcBase
        {
            public FilledArc(Vector3 position, Vector3 normal, Vector3 from, float angle, float radius, Color color) : base(position, normal, from, angle, radius, color) { }

            public override void Draw()
            {
                GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(_color);

                // Same per-step sweep as WireArc; 50 equals kPoints.
                float arcAngle = _angle / 50f;
                // The start angle is found as in WireArc.
                float angle = -Vector3.SignedAngle(Vector3.ProjectOnPlane(Vector3.right, _normal), Vector3.ProjectOnPlane(_from, _normal), _normal);

                for (int i = 0; i < kPoints + 1; i++)
                {
                    var vertex = new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), 0f, Mathf.Sin(Mathf.Deg2Rad * angle));
                    vertex = Quaternion.FromToRotation(Vector3.up, _normal) * vertex * _radius;
                    vertex = vertex + _position;

                    // Rim and centre alternate as in FilledCircle, so the strip fills 50 wedges
                    // between the 51 rim points.
                    GL.Vertex3(vertex.x, vertex.y, vertex.z);
                    if (i <= kPoints)
                    {
                        GL.Vertex3(_position.x, _position.y, _position.z);
                    }

                    angle = angle + arcAngle;
                }

                GL.End();
            }
        }

        class WireSphere : IDrawable
        {
            /// <summary>
            /// One ring per axis plane, all sharing centre, radius and colour.
            /// </summary>
            WireCircle _xAxis;
            WireCircle _yAxis;
            WireCircle _zAxis;

            public WireSphere(Vector3 position, float radius, Color color)
            {
                _xAxis = new WireCircle(position, Vector3.right, radius, color);
                _yAxis = new WireCircle(position, Vector3.up, radius, color);
                _zAxis = new WireCircle(position, Vector3.forward, radius, color);
            }

            public void Draw()
            {
                _xAxis.Draw();
                _yAxis.Draw();
                _zAxis.Draw();
            }
        }

        class Umbrella : IDrawable
        {
            Vector3 _position;
            Vector3 _normal;
            float _radius;

            public Umbrella(Vector3 position, Vector3 normal, float radius)
            {
                _position = position;
                _normal = normal;
                _radius = radius;
            }

            public void Draw()
            {
                // Plain triangles: each wedge sends the centre, the previous rim point and the
                // current rim point, independent of its neighbours.
                GL.Begin(GL.TRIANGLES);

                // 45 degrees per wedge, with the first rim point at half a wedge, 22.5 degrees.
                const float kAngle2 = 90f / 2f;
                Vector3 last = _position;
                float angle = kAngle2 * 0.5f;

                // Nine points at 22.5, 67.5, ..., 382.5 degrees. The last coincides with the
                // first, so eight wedges cover the full circle.
                for (int i = 0; i < 9; i++)
                {
                    var vertex = new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), 0f, Mathf.Sin(Mathf.Deg2Rad * angle));
                    vertex = Quaternion.FromToRotation(Vector3.up, _normal) * vertex * _radius;
                    vertex = vertex + _position;

                    // The colour is set before the wedge's vertices, so the wedges from passes 1
                    // to 8 come out white, red, white, red and so on, four of each.
                    GL.Color((i % 2) == 0 ? Color.red : Color.white);
                    if (i > 0)
                    {
                        GL.Vertex3(_position.x, _position.y, _position.z);
                        GL.Vertex3(last.x, last.y, last.z);
                        GL.Vertex3(vertex.x, vertex.y, vertex.z);
                    }

                    last = vertex;
                    angle = angle + kAngle2;
                }

                GL.End();
            }
        }

        class Label : IDrawable
        {
            Vector3 _position;
            string _text;
            Color _color;

            public Label(Vector3 position, string text, Color color)
            {
                _position = position;
                _text = text;
                _color = color;
            }

            public void Draw()
            {
                // Without a current camera there is no view to project into, so the label is
                // skipped.
                if (null != Camera.current)
                {
                    // Viewport coordinates run 0 to 1 with y up, while GUI y grows downward, hence
                    // 1 - p.y. For example, p = (0.5, 0.25) on a 1920 by 1080 camera puts the
                    // label corner at (960, 810).
                    var p = Camera.current.WorldToViewportPoint(_position);
                    GUI.color = _color;
                    // The box is one font size wide per character and two font sizes tall; for
                    // example, font size 14 and 4 characters give 56 by 28.
                    GUI.Label(new Rect(Camera.current.pixelWidth * p.x, Camera.current.pixelHeight * (1f - p.y), GUI.skin.font.fontSize * _text.Length, GUI.skin.font.fontSize * 2f), _text);
                }
            }
        }

        /// <summary>
        /// Everything queued implements this. Draw issues the object's GL or GUI calls from values
        /// captured when it was built.
        /// </summary>
        interface IDrawable
        {
            void Draw();
        }
    }
}
