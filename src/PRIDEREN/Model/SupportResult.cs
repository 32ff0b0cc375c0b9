/*
 * Immutable pairing of a Support with a Point position. Both are fixed at construction and exposed
 * read-only.
 */
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using UnityEngine;

namespace PRIDEREN.Model
{
    public class SupportResult
    {
        Point _position;
        Support _support;

        public SupportResult(Point position, Support support)
        {
            _position = position;
            _support = support;
        }

        public Point Position
        {
            get { return _position; }
        }

        public Support Support
        {
            get { return _support; }
        }
    }
}
